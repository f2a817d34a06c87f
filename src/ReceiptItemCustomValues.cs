/*
 * Holds one custom key and value pair that belongs to a receipt item, identified by its ID, as
 * three string properties filled in by the constructor.
 */
namespace OBLENIA
{
    public class ReceiptItemCustomValues
    {
        public string ReceiptItemID { set { lstrReceiptItemID = value; } get { return lstrReceiptItemID; } }

        private string lstrReceiptItemID = string.Empty;
        public string ReceiptCustomFieldkey { set { lstrReceiptCustomFieldkey = value; } get { return lstrReceiptCustomFieldkey; } }

        private string lstrReceiptCustomFieldkey = string.Empty;
        public string ReceiptCustomFieldValue { set { lstrReceiptCustomFieldValue = value; } get { return lstrReceiptCustomFieldValue; } }

        private string lstrReceiptCustomFieldValue = string.Empty;

        /// <summary>
        /// The arguments go through the setters unchecked, so any value passed, null included,
        /// replaces the string.Empty defaults of the backing fields.
        /// </summary>
        public ReceiptItemCustomValues(string ItemID, string CustomKey,string CustomValue)
        {
            ReceiptItemID = ItemID;
            ReceiptCustomFieldkey = CustomKey;
            ReceiptCustomFieldValue = CustomValue;
        }
    }
}

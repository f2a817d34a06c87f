namespace OBLENIA
{
    /// <summary>
    /// One entry of the template header, template and custom field lists: an id or key with its
    /// name. Lists read from a custom field file hold the element's text as ItemFieldName.
    /// </summary>
    public class QuickBooksField
    {
        public int ItemFieldId { get; set; }

        public string ItemFieldName { get; set; }

        public QuickBooksField(int itemFieldId, string itemFieldName)
        {
            ItemFieldId = itemFieldId;
            ItemFieldName = itemFieldName;
        }

        /// <summary>
        /// The key is the element name the value was read from; nothing reads it back.
        /// </summary>
        public QuickBooksField(string itemFieldKey, string itemFieldName)
        {
            ItemFieldName = itemFieldName;
        }

        public QuickBooksField(string itemFieldKey, string itemFieldName, string itemFieldType)
            : this(itemFieldKey, itemFieldName)
        {
        }
    }
}

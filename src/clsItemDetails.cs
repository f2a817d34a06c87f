namespace OBLENIA
{
    /// <summary>
    /// The item row type whose property names the label and invoice code looks up; values it has
    /// no property for come from LineItem.CustomItem.
    /// </summary>
    public class clsItemDetails
    {
    }
}

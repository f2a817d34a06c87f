using System.Collections.Generic;

namespace SageLC
{
    /// <summary>
    /// One item row of the item label jobs. Values the row has no property for are looked up in
    /// CustomItem by upper-case name.
    /// </summary>
    public class LineItem
    {
        public Dictionary<string, string> CustomItem { get; set; } = new Dictionary<string, string>();
    }
}

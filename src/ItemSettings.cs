using System.Collections.Generic;

namespace Product_Support_Tool
{
    public class ItemSettings
    {
        public uint uPageID { get; set; }
        public uint uGroupID { get; set; }
        public uint uItemIndex { get; set; }
        public string strItemText { get; set; }
        public string strItemValue { get; set; }
        public string strItemModifiedValue { get; set; }
        public uint uDirtyBit { get; set; }
    }

    public class GlobalItemSettings
    {
        public static List<ItemSettings> itemsettings = new List<ItemSettings>();

        /// <summary>
        /// Returns the shared static list itself, so edits made through it stay across pages.
        /// </summary>
        public List<ItemSettings> Get_ItemSettings()
        {
            return itemsettings;
        }
    }
}

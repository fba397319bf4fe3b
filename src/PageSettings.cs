/*
 * Plain page records holding text, id, type and a flag, gathered in one static list shared by
 * every caller.
 */
using System.Collections.Generic;

namespace Product_Support_Tool
{
    public class PageSettings
    {
        public string strPageText { get; set; }
        public uint uPageID { get; set; }
        public uint uPageType { get; set; }
        public bool bPassSPC { get; set; }
    }

    public class GlobalPageSettings
    {
        public static List<PageSettings> pagesettings = new List<PageSettings>();

        /// <summary>
        /// Returns the shared list itself, so a caller's edits change it for everyone.
        /// </summary>
        public List<PageSettings> Get_PageSettings()
        {
            return pagesettings;
        }
    }
}

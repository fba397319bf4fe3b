/*
 * Carries page-to-page navigation data: one static NavigationSettings of strings that a page
 * fills, saves under the isolated-storage key "NavigationData" and the next page reads back.
 */
using System.IO.IsolatedStorage;

namespace Product_Support_Tool
{
    public class NavigationSettings
    {
        public string strPageName { get; set; }
        public string strPageID { get; set; }
        public string strPageType { get; set; }
        public string strGroupName { get; set; }
        public string strGroupID { get; set; }
        public string strItemIndex { get; set; }
        public string strItemName { get; set; }
        public string strItemValue { get; set; }
        public string strItemType { get; set; }
        public string strItemAttr { get; set; }
        public string strItemOptionCount { get; set; }
        public string strEditable { get; set; }
    }

    public class NavigationData
    {
        public static NavigationSettings navigationdata = new NavigationSettings();

        /// <summary>
        /// Returns the current static object, so edits made through any NavigationData instance
        /// land in NavigationData.navigationdata.
        /// </summary>
        public NavigationSettings Get_NavigationSettings()
        {
            return navigationdata;
        }

        /// <summary>
        /// Starts a fresh, empty navigationdata and removes the stored "NavigationData" entry, which
        /// every caller then adds again.
        /// </summary>
        public void Reset_NavigationSettings()
        {
            navigationdata = new NavigationSettings();

            if (IsolatedStorageSettings.ApplicationSettings.Contains("NavigationData") == true)
            {
                // Removing the entry first lets a following ApplicationSettings.Add with the same
                // key succeed, since Add throws when the key is already present.
                IsolatedStorageSettings.ApplicationSettings.Remove("NavigationData");
            }
        }
    }
}

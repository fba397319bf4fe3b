/*
 * The app's half of ServiceSettings: the instance shared by every page (imd), the debug message
 * buffer, the global item collection, the navigation data, and the query and update structures
 * that the pages hand to the device. The device calls themselves live in the device's half.
 */
using System;

namespace Product_Support_Tool
{
    public partial class ServiceSettings
    {
        public static ServiceSettings imd = null;
        public static string strDebugMsg = "";
        public static GlobalItemSettings m_GlobalSettings = new GlobalItemSettings();
        public static NavigationData m_NavigateData = new NavigationData();

        public struct Struct_SERVICE_ITEM_QUERY
        {
            public UInt32 dwPageID;
            public UInt32 dwGroupID;
            public UInt32 dwItemID;
            public string strItemTitle;
            public string strItemVal;
            public UInt32 dwItemType;
            public UInt32 dwItemAttr;
            public UInt32 dwItemOptionCount;
        }

        public struct Struct_SERVICE_ITEM_OPTION_QUERY
        {
            public UInt32 dwGroupID;
            public UInt32 dwItemID;
            public UInt32 dwOptionIndex;
            public string strItemOption;
        }

        public struct Struct_SERVICE_ITEM_UPDATE
        {
            public UInt32 dwPageID;
            public UInt32 dwGroupID;
            public UInt32 dwItemID;
            public string strItemVal;
        }

        // ======================================================================================================================
        // FUNCTION: DebugLog
        // DESCRIPTION: Write one line to the debug output
        // PARAMETERS: 
        // __in strMsg: the line
        // RETURNS: N/A
        // ======================================================================================================================
        public void DebugLog(string strMsg)
        {
            System.Diagnostics.Debug.WriteLine(strMsg);
        }
    }
}

/*
 * Stand-in for the device: the device half of ServiceSettings. Its pages, groups, items and SPC
 * are read from device.txt (embedded in the app) when a ServiceSettings is constructed, so a new
 * instance is a fresh device. Result 0 is success, 1 an unknown page, group, item or option.
 * A write-only item (attribute 2) reports an empty value. Detail and option queries are answered for the page of the last GetGroupCount or GetItemCount.
 * SetItemDetail stores a value; group 901 records a reboot; group 902 checks the SPC in strItemVal
 * and, when it matches, restores every item to its value in the data file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Product_Support_Tool
{
    public partial class ServiceSettings
    {
        private class DeviceItem
        {
            public string strTitle, strValue, strDefault;
            public UInt32 dwType, dwAttr;
            public string[] strOptions;
        }

        private readonly SortedDictionary<UInt32, SortedDictionary<UInt32, List<DeviceItem>>> m_Pages = new SortedDictionary<UInt32, SortedDictionary<UInt32, List<DeviceItem>>>();
        private string m_strSPC = "";
        private UInt32 m_dwCurrentPage = 0;

        // Reboot requests received (group 901).
        public UInt32 dwRebootCount = 0;

        public ServiceSettings()
        {
            SortedDictionary<UInt32, List<DeviceItem>> groups = null;
            List<DeviceItem> items = null;

            using (StreamReader reader = new StreamReader(typeof(ServiceSettings).Assembly.GetManifestResourceStream("device.txt")))
            {
                string strLine;
                while ((strLine = reader.ReadLine()) != null)
                {
                    string[] fields = strLine.Split('|');
                    if (fields[0] == "spc")
                    {
                        m_strSPC = fields[1];
                    }
                    else if (fields[0] == "page")
                    {
                        groups = new SortedDictionary<UInt32, List<DeviceItem>>();
                        m_Pages[UInt32.Parse(fields[1])] = groups;
                    }
                    else if (fields[0] == "group")
                    {
                        items = new List<DeviceItem>();
                        groups[UInt32.Parse(fields[1])] = items;
                    }
                    else if (fields[0] == "item")
                    {
                        items.Add(new DeviceItem() { strTitle = fields[1], strValue = fields[2], strDefault = fields[2], dwType = UInt32.Parse(fields[3]), dwAttr = UInt32.Parse(fields[4]), strOptions = fields[5].Split(';', StringSplitOptions.RemoveEmptyEntries) });
                    }
                }
            }
        }

        private DeviceItem FindItem(UInt32 dwPageID, UInt32 dwGroupID, UInt32 dwItemID)
        {
            SortedDictionary<UInt32, List<DeviceItem>> groups;
            List<DeviceItem> items;

            if (m_Pages.TryGetValue(dwPageID, out groups) && groups.TryGetValue(dwGroupID, out items) && dwItemID < items.Count)
            {
                return items[(int)dwItemID];
            }
            return null;
        }

        public void GetGroupCount(UInt32 dwPageID, ref UInt32 dwCount, ref UInt32 dwResult)
        {
            m_dwCurrentPage = dwPageID;
            dwResult = 1;
            if (m_Pages.ContainsKey(dwPageID))
            {
                dwCount = (UInt32)m_Pages[dwPageID].Count;
                dwResult = 0;
            }
        }

        public void GetItemCount(UInt32 dwPageID, UInt32 dwGroupID, ref UInt32 dwCount, ref UInt32 dwResult)
        {
            m_dwCurrentPage = dwPageID;
            dwResult = 1;
            if (m_Pages.ContainsKey(dwPageID) && m_Pages[dwPageID].ContainsKey(dwGroupID))
            {
                dwCount = (UInt32)m_Pages[dwPageID][dwGroupID].Count;
                dwResult = 0;
            }
        }

        public void GetItemDetail(ref Struct_SERVICE_ITEM_QUERY pQuery, ref UInt32 dwResult)
        {
            DeviceItem item = FindItem(m_dwCurrentPage, pQuery.dwGroupID, pQuery.dwItemID);
            dwResult = 1;
            if (item != null)
            {
                pQuery.strItemTitle = item.strTitle;
                pQuery.strItemVal = item.dwAttr == 2u ? "" : item.strValue;
                pQuery.dwItemType = item.dwType;
                pQuery.dwItemAttr = item.dwAttr;
                pQuery.dwItemOptionCount = (UInt32)item.strOptions.Length;
                dwResult = 0;
            }
        }

        public void GetItemOptions(ref Struct_SERVICE_ITEM_OPTION_QUERY pQuery, ref UInt32 dwResult)
        {
            DeviceItem item = FindItem(m_dwCurrentPage, pQuery.dwGroupID, pQuery.dwItemID);
            dwResult = 1;
            if (item != null && pQuery.dwOptionIndex < item.strOptions.Length)
            {
                pQuery.strItemOption = item.strOptions[pQuery.dwOptionIndex];
                dwResult = 0;
            }
        }

        public void SetItemDetail(ref Struct_SERVICE_ITEM_UPDATE pUpdate, ref UInt32 dwResult)
        {
            dwResult = 1;
            if (pUpdate.dwGroupID == 901u)
            {
                dwRebootCount++;
                DebugLog("[Device]: Reboot requested.");
                dwResult = 0;
            }
            else if (pUpdate.dwGroupID == 902u)
            {
                if (!string.IsNullOrEmpty(pUpdate.strItemVal) && pUpdate.strItemVal == m_strSPC)
                {
                    foreach (SortedDictionary<UInt32, List<DeviceItem>> groups in m_Pages.Values)
                    {
                        foreach (List<DeviceItem> items in groups.Values)
                        {
                            items.ForEach(i => i.strValue = i.strDefault);
                        }
                    }
                    DebugLog("[Device]: Factory reset.");
                    dwResult = 0;
                }
            }
            else
            {
                DeviceItem item = FindItem(pUpdate.dwPageID, pUpdate.dwGroupID, pUpdate.dwItemID);
                if (item != null)
                {
                    item.strValue = pUpdate.strItemVal;
                    dwResult = 0;
                }
            }
        }
    }
}

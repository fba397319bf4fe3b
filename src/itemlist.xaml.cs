/*
 * Shows the items of one settings group on one service page, lets the user open writable items for
 * editing, and writes pending edits to the device before requesting a reboot. OnNavigatedTo reads
 * page and group identifiers from the NavigationData entry in isolated storage. ShowItemsForGroup
 * then queries the device item by item, fills the static ItemModel.DetailItems list, and records
 * each item in the global ItemSettings collection that GetCollectionItemIndex searches. After
 * ItemModify, ProcessModifiedItem takes the ModifiedIndex and ModifiedValue keys and marks the
 * matching collection entry dirty. btnAction_Click either writes the dirty entries for this page
 * and sends a reboot request, or, on page type 3, confirms and moves on to CheckSPC.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Collections.Generic;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

namespace Product_Support_Tool
{
    public partial class ItemList : PhoneApplicationPage
    {
        /// <summary>
        /// Page and group names come from the navigation data. They only feed the titles and the
        /// data handed to the next page, and an empty name blanks its title.
        /// </summary>
        private string m_strPageName = "";
        /// <summary>
        /// The identifiers stay in string form until OnNavigatedTo parses them. An empty value
        /// means the navigation data was missing or incomplete, and loading stops before any parse.
        /// </summary>
        private string m_strPageID = "";
        private string m_strPageType = "";
        private string m_strGroupName = "";
        private string m_strGroupID = "";
        /// <summary>
        /// Kept as text and parsed with bool.Parse at each use. The default "false" parses cleanly
        /// and leaves the page read-only until navigation data says otherwise.
        /// </summary>
        private string m_strEditable = "false";
        /// <summary>
        /// Numeric copies parsed once in OnNavigatedTo. They stay zero if that method returns
        /// early, and both TuneButtonPosition and btnAction_Click compare m_uPageType with 3 to
        /// choose the reset behaviour.
        /// </summary>
        private UInt32 m_uPageID, m_uPageType, m_uGroupID;

        // ======================================================================================================================
        // FUNCTION: Initialization
        // DESCRIPTION: Service Tools - Item list page of a settings group
        // PARAMETERS: N/A
        // RETURNS: N/A
        // ======================================================================================================================
        public ItemList()
        {
            // InitializeComponent must run first so the named controls exist before OnNavigatedTo
            // or any handler touches them.
            InitializeComponent();

            // The ServiceSettings instance is static and shared across pages. Whichever page runs
            // first creates it, and every DebugLog and device call in this page depends on it.
            if (ServiceSettings.imd == null)
            {
                ServiceSettings.imd = new ServiceSettings();
            }

            ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Initialization.";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);            
            // The list box binds ItemsSource to DetailItems through this DataContext. The rows
            // themselves live in the static ItemModel.DetailItems, which this page adds to
            // directly.
            DataContext = new ItemModel(); 
        }

        // ======================================================================================================================
        // FUNCTION: OnNavigatedTo
        // DESCRIPTION: Detecting that the current page is the active page of the NavigationService
        // PARAMETERS: 
        // __in 
        //      NavigationEventArgs: the type of navigating operation, the uri of NavigationService
        // RETURNS: N/A
        // ======================================================================================================================
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Any exception while loading is logged, and the page steps back if the back stack
            // allows. Examples are non-numeric IDs rejected by UInt32.Parse and an Editable value
            // that bool.Parse rejects.
            try
            {
                // DetailItems is static, so it still holds rows when this page is reached again,
                // for instance after returning from ItemModify. In that case the navigation data
                // is not re-read, the list is not rebuilt, and only the pending edit and button
                // layout are applied below.
                if (ItemModel.DetailItems.Count == 0)
                {
                    // The entry is read here but not removed. Other handlers in this page add the
                    // same key again before navigating away.
                    if (IsolatedStorageSettings.ApplicationSettings.Contains("NavigationData") == true)
                    {
                        // The loaded settings are cached in the static
                        // NavigationData.navigationdata as well as copied into this page's fields.
                        NavigationData.navigationdata = IsolatedStorageSettings.ApplicationSettings["NavigationData"] as NavigationSettings;

                        m_strPageID = NavigationData.navigationdata.strPageID;
                        m_strPageType = NavigationData.navigationdata.strPageType;
                        m_strPageName = NavigationData.navigationdata.strPageName;
                        m_strGroupID = NavigationData.navigationdata.strGroupID;
                        m_strGroupName = NavigationData.navigationdata.strGroupName;
                        m_strEditable = NavigationData.navigationdata.strEditable;
                    }
                    else
                    {
                        // Without the key the identifier fields keep their empty defaults, so the
                        // check below logs and returns.
                        ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] No NAVIGATION_DATA.";
                        ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                    }

                    // Page, group and page type are all required. If one is missing, the method
                    // returns before ProcessModifiedItem and TuneButtonPosition run, so the action
                    // button keeps its collapsed XAML state.
                    if ((string.IsNullOrEmpty(m_strPageID) == true) || (string.IsNullOrEmpty(m_strGroupID) == true) || (string.IsNullOrEmpty(m_strPageType) == true))
                    {
                        ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] Nagivated Data NULL, PageID=[" + m_strPageID + "], GroupID=[" + m_strGroupID + "], PageType=[" + m_strPageType + "].";
                        ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                        return;
                    }
                    else
                    {
                        // UInt32.Parse throws on empty, non-numeric or out-of-range text. That
                        // exception reaches the catch below, which logs it and goes back.
                        m_uPageID = UInt32.Parse(m_strPageID);
                        m_uPageType = UInt32.Parse(m_strPageType);
                        m_uGroupID = UInt32.Parse(m_strGroupID);

                        // An empty name clears the title instead of showing the "Service tools - "
                        // prefix alone.
                        if (string.IsNullOrEmpty(m_strPageName) == true)
                        {
                            ApplicationTitle.Text = "";
                        }
                        else
                        {
                            ApplicationTitle.Text = "Service tools - " + m_strPageName;
                        }

                        if (string.IsNullOrEmpty(m_strGroupName) == true)
                        {
                            PageTitle.Text = "";
                        }
                        else
                        {
                            PageTitle.Text = m_strGroupName;
                        }

                        // The tap hint is shown only when Editable parses to true. An empty value
                        // counts as not editable, here and at every later bool.Parse.
                        if (string.IsNullOrEmpty(m_strEditable) == true)
                        {
                            m_strEditable = "false";
                            textBlock_ItemEdit.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            if (bool.Parse(m_strEditable) == true)
                            {
                                textBlock_ItemEdit.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                textBlock_ItemEdit.Visibility = Visibility.Collapsed;
                            }
                        }

                        ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Navigated Information, PageID=[" + m_strPageID + "], PageName=[" + m_strPageName + "], PageType=[" + m_strPageType + "], GroupID=[" + m_strGroupID + "], GroupName=[" + m_strGroupName + "], Editable=[" + m_strEditable + "].";
                        ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                        // Runs only on a load that found an empty list, so rows are never added
                        // twice for the same visit.
                        ShowItemsForGroup();
                    }
                }

                // Runs on every arrival that gets this far, after the list holds rows. It indexes
                // DetailItems by the stored row number, so it must follow ShowItemsForGroup.
                ProcessModifiedItem();
                TuneButtonPosition();
            }
            catch (Exception ex)
            {
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] OnNavigatedTo() Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                // GoBack is attempted only when there is a page to return to. Otherwise the page
                // stays showing whatever loaded before the exception.
                if (NavigationService.CanGoBack == true)
                {
                    NavigationService.GoBack();
                }
            }
        }

        // ======================================================================================================================
        // FUNCTION: ShowItemsForGroup
        // DESCRIPTION: Show item titles and values for  each group.
        // PARAMETERS: N/A
        // RETURNS: N/A
        // ======================================================================================================================
        private void ShowItemsForGroup()
        {
            // Builds the rows by asking the device for the group's item count and then for each
            // item's detail by ID, from 0 up to count minus 1. The global ItemSettings collection
            // keeps each item's original and edited values across visits. Example: a count of 3
            // queries items 0, 1 and 2 and adds up to three rows in that order. A failed detail
            // query is logged and adds no row.
            UInt32 dwResult = 0;
            UInt32 dwGroupCount = 0;
            UInt32 dwItemCount = 0;

            // These strings feed the Visibility bindings of the two value TextBlocks in the item
            // template. The accent-coloured one is for editable rows and the subtle one for the
            // rest.
            string strItemEditableVisible = "Collapsed";
            string strItemUnEditableVisible = "Visible";

            // One query struct serves every item. Its ID fields are reassigned on each pass and
            // GetItemDetail fills its output fields.
            ServiceSettings.Struct_SERVICE_ITEM_QUERY pSERVICE_ITEM_QUERY = new ServiceSettings.Struct_SERVICE_ITEM_QUERY();
            // dwResult is shared by both calls, so the test below sees whatever GetItemCount
            // leaves in it.
            ServiceSettings.imd.GetGroupCount(m_uPageID, ref dwGroupCount, ref dwResult);
            ServiceSettings.imd.GetItemCount(m_uPageID, m_uGroupID, ref dwItemCount, ref dwResult);

            ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Get Item Count, Result=[" + dwResult + "], PageID=[" + m_uPageID + "], GroupID=[" + m_uGroupID + "], Count=[" + dwItemCount + "].";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

            // Throughout this file a result of zero is treated as success. A nonzero count result
            // skips the whole group with one log line and leaves the list empty.
            if (dwResult == 0)
            {
                for (UInt32 dwIndex = 0; dwIndex < dwItemCount; dwIndex++)
                {
                    pSERVICE_ITEM_QUERY.dwPageID = m_uPageID;
                    pSERVICE_ITEM_QUERY.dwGroupID = m_uGroupID;
                    pSERVICE_ITEM_QUERY.dwItemID = dwIndex;
                    ServiceSettings.imd.GetItemDetail(ref pSERVICE_ITEM_QUERY, ref dwResult);

                    ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Get Item Detail, ItemID=[" + dwIndex + "], ItemTitle=[" + pSERVICE_ITEM_QUERY.strItemTitle + "], ItemValue=[" + pSERVICE_ITEM_QUERY.strItemVal + "], ItemType=[" + pSERVICE_ITEM_QUERY.dwItemType + "](0:Edit Type, 1:List Type), ItemAttr=[" + pSERVICE_ITEM_QUERY.dwItemAttr + "](0:RW, 1:RO, 2:WO).";
                    ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                    // The flags are reset for each item because the attribute-1 branches force
                    // them to the non-editable style. Without this reset, one such item would
                    // carry that style into every later row.
                    if (bool.Parse(m_strEditable) == true)
                    {
                        strItemEditableVisible = "Visible";
                        strItemUnEditableVisible = "Collapsed";
                    }
                    else
                    {
                        strItemEditableVisible = "Collapsed";
                        strItemUnEditableVisible = "Visible";
                    }

                    if (dwResult == 0)
                    {
                        int collectIdx = -1;

                        // A match means this item was recorded on an earlier visit. Its stored
                        // values are shown instead of the fresh device value, so edits not yet
                        // saved are still there after leaving the group and returning.
                        collectIdx = GetCollectionItemIndex(m_uPageID, m_uGroupID, dwIndex, pSERVICE_ITEM_QUERY.strItemTitle);

                        if (collectIdx != -1)
                        {
                            // Attribute 2, logged as WO: in editable mode the pending value is
                            // shown, otherwise the row's value is blank.
                            if (pSERVICE_ITEM_QUERY.dwItemAttr == 2u)
                            {
                                if (bool.Parse(m_strEditable) == true)
                                {
                                    ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[collectIdx].strItemModifiedValue, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                                }
                                else
                                {
                                    ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = "", uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                                }
                            }
                            else if (pSERVICE_ITEM_QUERY.dwItemAttr == 1u)
                            {
                                // Attribute 1, logged as RO, always uses the non-editable style,
                                // even on an editable page. Which stored value is shown still
                                // depends on Editable.
                                strItemEditableVisible = "Collapsed";
                                strItemUnEditableVisible = "Visible";

                                if (bool.Parse(m_strEditable) == true)
                                {
                                    ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[collectIdx].strItemModifiedValue, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                                }
                                else
                                {
                                    ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[collectIdx].strItemValue, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                                }
                            }
                            else
                            {
                                // Every other attribute value, including 0, shows the modified
                                // value in editable mode and the original stored value otherwise.
                                // Unsaved edits are therefore visible only on the editable page.
                                if (bool.Parse(m_strEditable) == true)
                                {
                                    ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[collectIdx].strItemModifiedValue, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                                }
                                else
                                {
                                    ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[collectIdx].strItemValue, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                                }
                            }
                        }
                        else
                        {
                            // First sighting of the item: both stored values are set to the device
                            // value and the dirty bit is 0. The save loop ignores this entry until
                            // ProcessModifiedItem marks it. The device value is stored even for
                            // attribute-2 items whose row shows none.
                            ServiceSettings.m_GlobalSettings.Get_ItemSettings().Add(new ItemSettings() { uPageID = m_uPageID, uGroupID = m_uGroupID, uItemIndex = dwIndex, strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = pSERVICE_ITEM_QUERY.strItemVal, strItemModifiedValue = pSERVICE_ITEM_QUERY.strItemVal, uDirtyBit = 0 });

                            if (pSERVICE_ITEM_QUERY.dwItemAttr == 1u)
                            {
                                strItemEditableVisible = "Collapsed";
                                strItemUnEditableVisible = "Visible";

                                // The row takes the device value directly, because the collection
                                // entry was created in the same step with identical values.
                                ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = pSERVICE_ITEM_QUERY.strItemVal, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                            }
                            else if (pSERVICE_ITEM_QUERY.dwItemAttr == 2u)
                            {
                                // No strItemValue is assigned, so an attribute-2 row shows
                                // whatever ItemViewModel holds by default.
                                ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                            }
                            else
                            {
                                ItemModel.DetailItems.Add(new ItemViewModel() { strItemText = pSERVICE_ITEM_QUERY.strItemTitle, strItemValue = pSERVICE_ITEM_QUERY.strItemVal, uItemType = pSERVICE_ITEM_QUERY.dwItemType, uItemAttr = pSERVICE_ITEM_QUERY.dwItemAttr, uItemOptionCount = pSERVICE_ITEM_QUERY.dwItemOptionCount, strEditableVisible = strItemEditableVisible, strUnEditableVisible = strItemUnEditableVisible });
                            }
                        }
                    }
                    else
                    {
                        // Only this item is skipped and the loop continues, so later rows no
                        // longer sit at the position equal to their item ID.
                        ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] Get Item Detail Failed.";
                        ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                    }
                }
            }
            else
            {
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] Get Group Item Count Failed.";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }
        }

        // ======================================================================================================================
        // FUNCTION: ProcessModifiedItem
        // DESCRIPTION: access isolated storage and modified item to display on list box
        // PARAMETERS: N/A
        // RETURNS: N/A
        // ======================================================================================================================
        private void ProcessModifiedItem()
        {
            // Applies at most one edit passed through isolated storage: ModifiedIndex holds a row
            // position as text and ModifiedValue holds the new text. Both keys are removed as soon
            // as they are read, so an edit is applied once and not again on later arrivals.
            string modifyValuebyIdx = "";
            // Falls back to row 0 when a value is present but no index was stored.
            string modifyIdx = "0";

            if (IsolatedStorageSettings.ApplicationSettings.Contains("ModifiedIndex") == true)
            {
                modifyIdx = IsolatedStorageSettings.ApplicationSettings["ModifiedIndex"] as string;
                IsolatedStorageSettings.ApplicationSettings.Remove("ModifiedIndex");
            }

            if (IsolatedStorageSettings.ApplicationSettings.Contains("ModifiedValue") == true)
            {
                modifyValuebyIdx = IsolatedStorageSettings.ApplicationSettings["ModifiedValue"] as string;
                IsolatedStorageSettings.ApplicationSettings.Remove("ModifiedValue");
            }

            // An empty value is treated as no edit, so changing an item to an empty string is not
            // applied. Example: with index "2" and value "5", row 2 shows "5", and its collection
            // entry gets modified value "5" and dirty bit 1.
            if (!string.IsNullOrEmpty(modifyValuebyIdx))
            {
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Item Modified, ItemIndex=[" + modifyIdx + "], ItemValue=[" + modifyValuebyIdx + "], ItemAttr=[" + ItemModel.DetailItems[int.Parse(modifyIdx)].uItemAttr + "].";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                // Update the displayed value and the ModifiedValue of ItemSettings in the collection
                ItemModel.DetailItems[int.Parse(modifyIdx)].strItemValue = modifyValuebyIdx;

                int CollectIndex = -1;
                // The lookup uses the row position as the item ID, together with the row's title.
                // It relies on ShowItemsForGroup having added exactly one row per item ID, in
                // ascending order.
                CollectIndex = GetCollectionItemIndex(m_uPageID, UInt32.Parse(m_strGroupID), UInt32.Parse(modifyIdx), ItemModel.DetailItems[int.Parse(modifyIdx)].strItemText);
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Update Item Data on Collection, Collection Index=[" + CollectIndex + "].";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                // When no entry matches, the row still shows the new value but nothing is marked
                // for saving, so the edit is not written.
                if (CollectIndex >= 0)
                {
                    ServiceSettings.m_GlobalSettings.Get_ItemSettings()[CollectIndex].uItemIndex = UInt32.Parse(modifyIdx);
                    ServiceSettings.m_GlobalSettings.Get_ItemSettings()[CollectIndex].strItemModifiedValue = modifyValuebyIdx;
                    // btnAction_Click writes an entry only if this bit is 1 and the modified value
                    // differs from the original.
                    ServiceSettings.m_GlobalSettings.Get_ItemSettings()[CollectIndex].uDirtyBit = 1;
                }
                else
                {
                    ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] Error Collection Index.";
                    ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                }
            }
        }

        // ======================================================================================================================
        // FUNCTION: TuneButtonPosition
        // DESCRIPTION: Tune show buttom postion under each group page..
        // PARAMETERS: N/A
        // RETURNS: N/A
        // ======================================================================================================================
        private void TuneButtonPosition()
        {
            // Page type 3 always gets a visible Reset button, whatever Editable says. A bottom
            // margin of 80 keeps the list clear of the 72-pixel, bottom-aligned button. The margin
            // of 27 used when the button is hidden matches the XAML default.
            if (m_uPageType == 3u) 
            {
                btnAction.Content = "Reset";
                Thickness btnmargin = new Thickness(24, 46, 12, 80);
                ItemDetailsListBox.Margin = btnmargin;
                btnAction.Visibility = Visibility.Visible;
            }
            else
            {
                btnAction.Content = "Save";

                // On other page types, Save appears only in editable mode, because without editing
                // there is nothing to write.
                if (bool.Parse(m_strEditable) == true)
                {
                    Thickness btnmargin = new Thickness(24, 46, 12, 80);
                    ItemDetailsListBox.Margin = btnmargin;
                    btnAction.Visibility = Visibility.Visible;
                }
                else
                {
                    Thickness btnmargin = new Thickness(24, 46, 12, 27);
                    ItemDetailsListBox.Margin = btnmargin;
                    btnAction.Visibility = Visibility.Collapsed;
                }
            }
        }

        // ======================================================================================================================
        // FUNCTION: GetCollectionItemIndex
        // DESCRIPTION: Get item index in the ItemSettings Collection.
        // PARAMETERS: 
        // __in uPageID: Page ID
        // __in uGroupID: Group ID
        // __in uItemIndex: Item Index
        // __in strItemName: Item Name
        // RETURNS: index in the collection, or -1 if not found
        // ======================================================================================================================
        public int GetCollectionItemIndex(uint uPageID, uint uGroupID, uint uItemIndex, string strItemName)
        {
            // Linear search for the first entry whose page, group, item index and title all match;
            // later duplicates are never returned. Returns -1 for an empty collection or when
            // nothing matches. Titles are compared with string equality, so a title reported
            // differently by the device makes a known item look new.
            for (int i = 0; i < ServiceSettings.m_GlobalSettings.Get_ItemSettings().Count; i++)
            {
                if ((uPageID == ServiceSettings.m_GlobalSettings.Get_ItemSettings()[i].uPageID) && (uGroupID == ServiceSettings.m_GlobalSettings.Get_ItemSettings()[i].uGroupID) && (uItemIndex == ServiceSettings.m_GlobalSettings.Get_ItemSettings()[i].uItemIndex) && (strItemName == ServiceSettings.m_GlobalSettings.Get_ItemSettings()[i].strItemText))
                {
                    return i;
                }
            }

            return -1;
        }

        // ======================================================================================================================
        // FUNCTION: btnAction_Click
        // DESCRIPTION: Action button pressed handler. Call Set API to update value and then call RIL Command (FUNC_REBOOT Function).
        // PARAMETERS: 
        // __in 
        //      sender: button pressed sender
        // __in_opt 
        //      e: click event argument
        // RETURNS: 
        // void
        // ======================================================================================================================
        private void btnAction_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Page type 3 confirms, then hands off to CheckSPC without writing anything to the
                // device. Every other type writes pending edits and then requests the reboot.
                MessageBoxResult OKCancelResult = MessageBoxResult.None;

                if (m_uPageType == 3u)
                {
                    OKCancelResult = MessageBox.Show("Resetting your device to factory defaults. All data will be lost.", "Service tools", MessageBoxButton.OKCancel);

                    if (OKCancelResult == MessageBoxResult.OK)
                    {
                        // Store navigation data in isolated storage
                        ServiceSettings.m_NavigateData.Reset_NavigationSettings();
                        // Only page fields are filled. Group and item fields stay as
                        // Reset_NavigationSettings leaves them, and Editable is forced to "false"
                        // for the next page.
                        ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageName = m_strPageName;
                        ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageID = m_strPageID;
                        ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageType = m_strPageType;
                        ServiceSettings.m_NavigateData.Get_NavigationSettings().strEditable = "false";
                        // ApplicationSettings.Add throws ArgumentException when the key is already
                        // present. The catch at the end of this method then logs it, and the
                        // navigation below does not happen.
                        IsolatedStorageSettings.ApplicationSettings.Add("NavigationData", NavigationData.navigationdata);
                        // Saved before navigating, so the data is in storage when the next page
                        // reads it.
                        IsolatedStorageSettings.ApplicationSettings.Save();

                        // Go to CheckSPC page
                        string pageName = "/ProductSupportTool;component/CheckSPC.xaml";
                        this.NavigationService.Navigate(new Uri(pageName, UriKind.RelativeOrAbsolute));
                    }
                }
                else
                {
                    OKCancelResult = MessageBox.Show("Device will reset, press OK to proceed.", "Service tools", MessageBoxButton.OKCancel);

                    if (OKCancelResult == MessageBoxResult.OK)
                    {
                        UInt32 dwResult = 0;
                        ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Click OK button, PageID=[" + m_uPageID + "], GroupID=[" + m_uGroupID + "].";
                        ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                        // Scans the whole global collection, not just this group. Dirty entries
                        // from other groups of the same page, edited on earlier visits, are
                        // written in the same pass.
                        for (int index = 0; index < ServiceSettings.m_GlobalSettings.Get_ItemSettings().Count; index++)
                        {
                            // Equal values are skipped even when the dirty bit is set. For
                            // example, an item edited and then set back to its original value is
                            // not written.
                            if (ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemValue == ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemModifiedValue)
                            {
                                ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] ModifiedItemValue is the same as ItemValue, No need to update this Item, PageID=[" + m_uPageID + "], GroupID=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uGroupID + "], ItemText=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemText + "], ItemIndex=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uItemIndex + "], ItemValue=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemValue + "], ItemModifiedValue=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemModifiedValue + "].";
                                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                            }
                            else if ((ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uPageID == m_uPageID) && (ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uDirtyBit == 1))
                            {
                                ServiceSettings.Struct_SERVICE_ITEM_UPDATE pSERVICE_ITEM_UPDATE = new ServiceSettings.Struct_SERVICE_ITEM_UPDATE();
                                pSERVICE_ITEM_UPDATE.dwPageID = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uPageID;
                                pSERVICE_ITEM_UPDATE.dwGroupID = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uGroupID;
                                pSERVICE_ITEM_UPDATE.dwItemID = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uItemIndex;
                                pSERVICE_ITEM_UPDATE.strItemVal = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemModifiedValue;

                                ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] ModifiedItemValue is different from ItemValue, Update this Item, PageID=[" + m_uPageID + "], GroupID=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uGroupID + "], ItemText=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemText + "], ItemIndex=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].uItemIndex + "], ItemValue=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemValue + "], ItemModifiedValue=[" + ServiceSettings.m_GlobalSettings.Get_ItemSettings()[index].strItemModifiedValue + "].";
                                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                                ServiceSettings.imd.SetItemDetail(ref pSERVICE_ITEM_UPDATE, ref dwResult);
                                ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Update Item Detail, Result=[" + dwResult + "].";
                                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                                // A failed write is only logged. The loop goes on to the other
                                // entries, and the reboot request below is still sent.
                                if (dwResult != 0)
                                {
                                    ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] Set Item Detail Failed.";
                                    ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                                }
                            }
                        }

                        // This is a separate update with only the group ID set, leaving the other
                        // fields at their defaults. The log text around this call names it the
                        // reboot command.
                        ServiceSettings.Struct_SERVICE_ITEM_UPDATE pSERVICE_ITEM_UPDATE2 = new ServiceSettings.Struct_SERVICE_ITEM_UPDATE();
                        pSERVICE_ITEM_UPDATE2.dwGroupID = 901u;

                        ServiceSettings.imd.SetItemDetail(ref pSERVICE_ITEM_UPDATE2, ref dwResult);

                        // On failure the user is told to power cycle by hand and the page stays.
                        // On success the app moves to ResetWait.
                        if (dwResult != 0)
                        {
                            ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] Set RIL Command(FUNC_REBOOT) Function Failed.";
                            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                            MessageBox.Show("Reset funtion failed; Please power cycle device manually", "Service tools", MessageBoxButton.OK);
                        }
                        else
                        {
                            ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Set RIL Command(FUNC_REBOOT) Function Success.";
                            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                            string pageName = "/ProductSupportTool;component/ResetWait.xaml";
                            this.NavigationService.Navigate(new Uri(pageName, UriKind.RelativeOrAbsolute));
                        }
                    }
                    else
                    {
                        ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Click Cancel button.";
                        ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] btnAction_Click() Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }
        }

        // ======================================================================================================================
        // FUNCTION: ItemDetailsListBox_SelectionChanged
        // DESCRIPTION: Detecting sender listbox selection has changed event occurrence
        // PARAMETERS:
        // __in 
        //      sender: list box selection sender
        // __in_opt 
        //      e: list box related event argument
        // RETURNS: 
        // void
        // ======================================================================================================================
        private void ItemDetailsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 below raises SelectionChanged again. This guard ends
            // that second call at once.
            if (ItemDetailsListBox.SelectedIndex == -1)
            {
                return;
            }
            
            // On a read-only page a tap only clears the selection, so the same row can be tapped
            // again.
            if (bool.Parse(m_strEditable) == false)
            {
                ItemDetailsListBox.SelectedIndex = -1;
                return;
            }

            // Exceptions such as an out-of-range row are logged. Execution then falls through to
            // the final line, which clears the selection.
            try
            {
                int index = ItemDetailsListBox.SelectedIndex;
                string itemName = ItemModel.DetailItems[ItemDetailsListBox.SelectedIndex].strItemText;
                string itemValue = ItemModel.DetailItems[ItemDetailsListBox.SelectedIndex].strItemValue;
                UInt32 itemType = ItemModel.DetailItems[ItemDetailsListBox.SelectedIndex].uItemType;
                UInt32 itemAttr = ItemModel.DetailItems[ItemDetailsListBox.SelectedIndex].uItemAttr;
                UInt32 itemOptionCount = ItemModel.DetailItems[ItemDetailsListBox.SelectedIndex].uItemOptionCount;

                // clear for new value in isolated storage
                if (IsolatedStorageSettings.ApplicationSettings.Contains("ModifiedIndex") == true)
                {
                    IsolatedStorageSettings.ApplicationSettings.Remove("ModifiedIndex");
                }
                if (IsolatedStorageSettings.ApplicationSettings.Contains("ModifiedValue") == true)
                {
                    IsolatedStorageSettings.ApplicationSettings.Remove("ModifiedValue");
                }

                // Attribute-1 rows are not opened. The result keys have already been cleared, so
                // nothing stale is applied afterwards.
                if (itemAttr == 1u)
                {       
                    ItemDetailsListBox.SelectedIndex = -1;
                    return;
                }

                ServiceSettings.strDebugMsg = "[ServiceTools]: [ItemList] Navigate to ItemModify, PageName=[" + m_strPageName + "], PageID=[" + m_strPageID + "], PageType=[" + m_strPageType + "], GroupName=[" + m_strGroupName + "], GroupID=[" + m_strGroupID + "], ItemIndex=[" + index.ToString() + "], ItemName=[" + itemName + "], ItemValue=[" + itemValue + "], ItemType=[" + itemType.ToString() + "], ItemAttr=[" + itemAttr.ToString() + "], ItemOptionCount=[" + itemOptionCount.ToString() + "], Editable=[" + m_strEditable + "].";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                // The navigation settings are reset and then filled with page, group and this
                // row's details. The item index is the row position, the same numbering that
                // ProcessModifiedItem parses from ModifiedIndex.
                ServiceSettings.m_NavigateData.Reset_NavigationSettings();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageName = m_strPageName;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageID = m_strPageID;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageType = m_strPageType;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strGroupName = m_strGroupName;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strGroupID = m_strGroupID;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strItemIndex = index.ToString();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strItemName = itemName;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strItemValue = itemValue;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strItemType = itemType.ToString();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strItemAttr = itemAttr.ToString();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strItemOptionCount = itemOptionCount.ToString();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strEditable = m_strEditable;

                // As in btnAction_Click, Add throws if the key is already present. The catch below
                // logs it and no navigation happens.
                IsolatedStorageSettings.ApplicationSettings.Add("NavigationData", NavigationData.navigationdata);
                IsolatedStorageSettings.ApplicationSettings.Save();

                string pageName = "/ProductSupportTool;component/ItemModify.xaml";
                this.NavigationService.Navigate(new Uri(pageName, UriKind.RelativeOrAbsolute));
            }
            catch (ArgumentOutOfRangeException exArg)
            {
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] ArgumentOutOfRangeException: " + exArg.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }
            catch (Exception ex)
            {
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][ItemList] ItemDetailsListBox_SelectionChanged() Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }

            // Clears the selection after navigation or an exception. SelectionChanged fires only
            // when the selection changes, so without this the same row could not be tapped again.
            ItemDetailsListBox.SelectedIndex = -1;
        }
    }
}

/*
 * Lets the user change one setting of a device group. On arrival the page reads the page, group
 * and item identifiers and the item's current details from the "NavigationData" entry in the
 * application's isolated storage settings, fills the titles and text box, and records the item
 * index under "ModifiedIndex". It then asks the shared ServiceSettings.imd instance for the item's
 * detail and shows either a free-text editor with OK and Cancel or a list of options. Picking an
 * option or pressing OK writes the new text under "ModifiedValue" and goes back, while Cancel goes
 * back without writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

namespace Product_Support_Tool
{
    public partial class ItemModify : PhoneApplicationPage
    {
        /// <summary>
        /// These fields hold copies of the navigation data. They start empty and stay empty when
        /// OnNavigatedTo finds no NavigationData entry.
        /// </summary>
        string m_strPageName = "";
        string m_strPageID = "";
        string m_strGroupName = "";
        string m_strGroupID = "";
        string m_strItemIndex = "";
        string m_strItemName = "";
        string m_strItemValue = "";
        /// <summary>
        /// The type, attribute and option count strings are only written to the debug log. The list
        /// mode is chosen from the dwItemType and dwItemOptionCount returned by the device query.
        /// </summary>
        string m_strItemType = "";
        string m_strItemAttr = "";
        string m_strItemOptionCount = "";     

        public ItemModify()
        {
            InitializeComponent();

            // The shared instance is created if missing. Every later method calls
            // ServiceSettings.imd without a null check and relies on this.
            if (ServiceSettings.imd == null)
            {
                ServiceSettings.imd = new ServiceSettings();
            }

            ServiceSettings.strDebugMsg = @"[ServiceTools]: [ItemModify] Initialization.";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

            // Gives the list box's OptionItems binding a source object.
            DataContext = new OptionModel();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {             
            base.OnNavigatedTo(e);
                     
            uint uGroupID = 0, uItemIndex = 0;

            // This first read takes only the identifiers that the check below needs.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("NavigationData"))
            {
                NavigationData.navigationdata = IsolatedStorageSettings.ApplicationSettings["NavigationData"] as NavigationSettings;

                m_strPageID = NavigationData.navigationdata.strPageID;
                m_strPageName = NavigationData.navigationdata.strPageName;
                m_strGroupID = NavigationData.navigationdata.strGroupID;
                m_strGroupName = NavigationData.navigationdata.strGroupName;
                m_strItemIndex = NavigationData.navigationdata.strItemIndex;
            }
            else
            {
                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] No NAVIGATION_DATA.";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }

            // If the page, group or item identifier is missing, the page keeps its XAML defaults.
            // No ModifiedIndex is written and the device is not queried.
            if (string.IsNullOrEmpty(m_strPageID) || string.IsNullOrEmpty(m_strGroupID) || string.IsNullOrEmpty(m_strItemIndex))
            {
                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] Nagivated Data NULL, PageID=[" + m_strPageID + @"], GroupID=[" + m_strGroupID + @"], ItemIndex=[" + m_strItemIndex + @"].";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                return;
            }

            try
            {
                // A non-numeric string throws FormatException. A negative value or one above
                // uint.MaxValue throws OverflowException, which falls to the general catch. Either
                // way the method stops before ModifiedIndex is written.
                uGroupID = uint.Parse(m_strGroupID);
                uItemIndex = uint.Parse(m_strItemIndex);

                // The same entry is read again to get the item's display details.
                if (IsolatedStorageSettings.ApplicationSettings.Contains("NavigationData"))
                {
                    NavigationData.navigationdata = IsolatedStorageSettings.ApplicationSettings["NavigationData"] as NavigationSettings;

                    m_strItemName = NavigationData.navigationdata.strItemName;
                    m_strItemValue = NavigationData.navigationdata.strItemValue;
                    m_strItemType = NavigationData.navigationdata.strItemType;
                    m_strItemAttr = NavigationData.navigationdata.strItemAttr;
                    m_strItemOptionCount = NavigationData.navigationdata.strItemOptionCount;
                }
                else
                {
                    ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] No NAVIGATION_DATA.";
                    ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                }

                // For example, a page name of "Audio" gives the title "Service tools - Audio". An
                // empty name blanks the title.
                if (string.IsNullOrEmpty(m_strPageName))
                {
                    ApplicationTitle.Text = "";
                }
                else
                {               
                    ApplicationTitle.Text = "Service tools - " + m_strPageName;
                }

                if (string.IsNullOrEmpty(m_strGroupName))
                {
                    PageTitle.Text = "";
                }
                else
                {
                    PageTitle.Text = m_strGroupName;
                }

                if (string.IsNullOrEmpty(m_strItemName))
                {
                    textBlock_ItemName.Text = "";
                }
                else
                {
                    textBlock_ItemName.Text = m_strItemName;
                }

                // The text box is preloaded with the current value, so pressing OK without editing
                // writes that same value back.
                if (string.IsNullOrEmpty(m_strItemValue))
                {
                    textBox.Text = "";
                }
                else
                {
                    textBox.Text = m_strItemValue;
                }

                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ItemModify] Navigated Information, PageID=[" + m_strPageID + @"], GroupID=[" + m_strGroupID + @"], ItemIndex=[" + m_strItemIndex + @"], ItemName=[" + m_strItemName + @"], ItemValue=[" + m_strItemValue + @"], ItemType=[" + m_strItemType + @"], ItemAttr=[" + m_strItemAttr + @"], ItemOptionCount=[" + m_strItemOptionCount + @"].";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                // Add throws ArgumentException when the key already exists, so an old entry is
                // removed first. Save persists the change. This runs before the device query, so
                // the index is recorded even if the query later fails.
                if (IsolatedStorageSettings.ApplicationSettings.Contains("ModifiedIndex"))
                {
                    IsolatedStorageSettings.ApplicationSettings.Remove("ModifiedIndex");
                }

                IsolatedStorageSettings.ApplicationSettings.Add("ModifiedIndex", uItemIndex.ToString());
                IsolatedStorageSettings.ApplicationSettings.Save();

                ShowModifiyingItemForGroup(uGroupID, uItemIndex);
            }
            catch (System.FormatException ex)
            {
                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] Parse String Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

            }
            catch (Exception ex)
            {
                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] OnNavigatedTo() Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }
        }

        /// <summary>
        /// Fetches the item's detail from the device and switches the page into list or edit mode.
        /// The uResult variable is reused by each call, so the check below sees whatever it holds
        /// after GetItemDetail. A zero result is treated as success, and any exception, including a
        /// bad page ID in uint.Parse, is only logged.
        /// </summary>
        private void ShowModifiyingItemForGroup(uint uGroupID, uint uItemIndex)
        {
            uint uResult = 0;
            uint uGroupCounter = 0;
            uint uItemCounter = 0;

            try
            {
                ServiceSettings.Struct_SERVICE_ITEM_QUERY Struct_ItemQuery = new ServiceSettings.Struct_SERVICE_ITEM_QUERY();
                ServiceSettings.Struct_SERVICE_ITEM_OPTION_QUERY Struct_ItemOptionQuery = new ServiceSettings.Struct_SERVICE_ITEM_OPTION_QUERY();

                Struct_ItemQuery.dwGroupID = uGroupID;
                Struct_ItemQuery.dwItemID = uItemIndex;
                ServiceSettings.imd.GetGroupCount(uint.Parse(m_strPageID), ref uGroupCounter, ref uResult);
                ServiceSettings.imd.GetItemCount(uint.Parse(m_strPageID), uGroupID, ref uItemCounter, ref uResult);
                ServiceSettings.imd.GetItemDetail(ref Struct_ItemQuery, ref uResult);

                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ItemModify] Get Item Detail, PageID=[" + m_strPageID + @"], GroupID=[" + uGroupID + @"], ItemIndex=[" + uItemIndex + @"], Result=[" + uResult + @"], ItemType=[" + Struct_ItemQuery.dwItemType + @"](0:Edit Type, 1:List Type).";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                if (uResult == 0)
                {
                    // According to the log text above, type 1 is the list type. Any other value,
                    // not only 0, takes the edit branch.
                    if (Struct_ItemQuery.dwItemType == 1)
                    {
                        textBlock_Desc.Text = "Select one of the following options:";
                        // In list mode, tapping an option commits it at once, so the text box and
                        // both buttons are hidden.
                        textBox.Visibility = System.Windows.Visibility.Collapsed;
                        btn_OK.Visibility = System.Windows.Visibility.Collapsed;
                        btn_Cancel.Visibility = System.Windows.Visibility.Collapsed;
                        OptionListBox.Visibility = System.Windows.Visibility.Visible;
                        
                        // Show option list items
                        OptionModel.OptionItems.Clear();
                        // A count of zero leaves an empty list. The one query struct is reused,
                        // and its group, item and option index are set again before each call. An
                        // option whose query fails is skipped. For example, if option 1 of 3
                        // fails, the list shows options 0 and 2 at positions 0 and 1.
                        for (uint i = 0; i < Struct_ItemQuery.dwItemOptionCount; i++)
                        {
                            Struct_ItemOptionQuery.dwGroupID = uGroupID;
                            Struct_ItemOptionQuery.dwItemID = uItemIndex;
                            Struct_ItemOptionQuery.dwOptionIndex = i;

                            ServiceSettings.imd.GetItemOptions(ref Struct_ItemOptionQuery, ref uResult);

                            if (uResult == 0)
                            {
                                OptionModel.OptionItems.Add(new OptionViewModel()
                                    { 
                                        strOptionText = Struct_ItemOptionQuery.strItemOption
                                    }
                                    );
                            }
                            else
                            {
                                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] Get Item Options Failed.";
                                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                            }
                        }                    
                    }
                    else
                    {
                        // Edit mode leaves the OK and Cancel buttons at their XAML default, which
                        // is visible.
                        textBlock_Desc.Text = "Please input value:";
                        textBox.Visibility = System.Windows.Visibility.Visible;
                        OptionListBox.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
                else
                {
                    ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] Get Item Detail Failed.";
                    ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
                }
            }
            catch (Exception ex)
            {
                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][ItemModify] ShowModifiyingItemForGroup() Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }
        }

        /// <summary>
        /// The option's text is stored, not its index, so skipped options do not shift the stored
        /// value.
        /// </summary>
        private void OptionListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedIndex to -1 at the end of this handler raises SelectionChanged
            // again. This guard ignores that second event.
            if (OptionListBox.SelectedIndex == -1)
                return;
           
            // As with ModifiedIndex, the key is removed before Add so that Add does not throw.
            if (IsolatedStorageSettings.ApplicationSettings.Contains("ModifiedValue"))
            {
                IsolatedStorageSettings.ApplicationSettings.Remove("ModifiedValue");
            }

            IsolatedStorageSettings.ApplicationSettings.Add("ModifiedValue", OptionModel.OptionItems[OptionListBox.SelectedIndex].strOptionText);
            IsolatedStorageSettings.ApplicationSettings.Save();

            ServiceSettings.strDebugMsg = @"[ServiceTools]: [ItemModify] Choose new Item Value, OptionIndex=[" + m_strItemIndex +@"], Value=[" + OptionModel.OptionItems[OptionListBox.SelectedIndex].strOptionText + @"].";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

            // If there is no page to return to, the value is still saved but the page stays open.
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }

            // Clearing the selection lets the same option raise a change again if this page
            // instance is shown again.
            OptionListBox.SelectedIndex = -1;
        }

        /// <summary>
        /// The text box content is stored exactly as typed, with no parsing or length check, and an
        /// empty string is accepted.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            if (IsolatedStorageSettings.ApplicationSettings.Contains("ModifiedValue"))
            {
                IsolatedStorageSettings.ApplicationSettings.Remove("ModifiedValue");
            }

            IsolatedStorageSettings.ApplicationSettings.Add("ModifiedValue", textBox.Text);
            IsolatedStorageSettings.ApplicationSettings.Save();

            ServiceSettings.strDebugMsg = @"[ServiceTools]: [ItemModify] Modify new Item Value, Value=[" + textBox.Text + @"].";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        /// <summary>
        /// Nothing is written, so the settings keep whatever ModifiedValue held before this page
        /// opened.
        /// </summary>
        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
    }

}

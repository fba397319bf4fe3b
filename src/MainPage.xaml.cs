/*
 * Lists the service pages and, for the tapped page, its settings groups. The pages and groups come
 * from ServicePages.txt: the pages fill the global PageSettings collection and each page's groups
 * become GroupViewModel rows. Tapping a group stores the page and group in the NavigationData entry
 * of isolated storage, with Editable taken from the page's PassSPC, and opens ItemList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

namespace Product_Support_Tool
{
    public partial class MainPage : PhoneApplicationPage
    {
        private GlobalPageSettings m_PageSettings = new GlobalPageSettings();
        /// <summary>
        /// The group rows of each page, by page ID.
        /// </summary>
        private Dictionary<uint, List<GroupViewModel>> m_GroupItems = new Dictionary<uint, List<GroupViewModel>>();
        /// <summary>
        /// The page whose groups are shown, as its index in the page collection; -1 before a tap.
        /// </summary>
        private int m_nPageIndex = -1;

        // ======================================================================================================================
        // FUNCTION: Initialization
        // DESCRIPTION: Service Tools - Main page of service pages
        // PARAMETERS: N/A
        // RETURNS: N/A
        // ======================================================================================================================
        public MainPage()
        {
            InitializeComponent();

            if (ServiceSettings.imd == null)
            {
                ServiceSettings.imd = new ServiceSettings();
            }

            ServiceSettings.strDebugMsg = "[ServiceTools]: [MainPage] Initialization.";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

            LoadServicePages();
            PageListBox.ItemsSource = m_PageSettings.Get_PageSettings();
        }

        // ======================================================================================================================
        // FUNCTION: LoadServicePages
        // DESCRIPTION: Read the service pages and their groups from ServicePages.txt
        // PARAMETERS: N/A
        // RETURNS: N/A
        // ======================================================================================================================
        private void LoadServicePages()
        {
            List<GroupViewModel> groups = null;

            m_PageSettings.Get_PageSettings().Clear();
            using (StreamReader reader = new StreamReader(typeof(MainPage).Assembly.GetManifestResourceStream("ServicePages.txt")))
            {
                string strLine;
                while ((strLine = reader.ReadLine()) != null)
                {
                    string[] fields = strLine.Split('|');
                    if (fields[0] == "page")
                    {
                        PageSettings page = new PageSettings() { strPageText = fields[1], uPageID = uint.Parse(fields[2]), uPageType = uint.Parse(fields[3]), bPassSPC = bool.Parse(fields[4]) };
                        m_PageSettings.Get_PageSettings().Add(page);
                        groups = new List<GroupViewModel>();
                        m_GroupItems[page.uPageID] = groups;
                    }
                    else if (fields[0] == "group")
                    {
                        groups.Add(new GroupViewModel() { strGroupID = fields[1], strGroupText = fields[2] });
                    }
                }
            }

            ServiceSettings.strDebugMsg = "[ServiceTools]: [MainPage] Load Service Pages, Count=[" + m_PageSettings.Get_PageSettings().Count + "].";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
        }

        // ======================================================================================================================
        // FUNCTION: PageListBox_SelectionChanged
        // DESCRIPTION: Show the groups of the tapped service page
        // PARAMETERS:
        // __in 
        //      sender: list box selection sender
        // __in_opt 
        //      e: list box related event argument
        // RETURNS: 
        // void
        // ======================================================================================================================
        private void PageListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PageListBox.SelectedIndex == -1)
            {
                return;
            }

            m_nPageIndex = PageListBox.SelectedIndex;
            PageSettings page = m_PageSettings.Get_PageSettings()[m_nPageIndex];

            ServiceSettings.strDebugMsg = "[ServiceTools]: [MainPage] Show Groups, PageID=[" + page.uPageID + "], PageName=[" + page.strPageText + "], PageType=[" + page.uPageType + "], PassSPC=[" + page.bPassSPC + "].";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

            PageTitle.Text = page.strPageText;
            GroupListBox.ItemsSource = m_GroupItems[page.uPageID];
            textBlock_Groups.Visibility = Visibility.Visible;
            GroupListBox.Visibility = Visibility.Visible;

            PageListBox.SelectedIndex = -1;
        }

        // ======================================================================================================================
        // FUNCTION: GroupListBox_SelectionChanged
        // DESCRIPTION: Store the navigation data of the tapped group and navigate to ItemList
        // PARAMETERS:
        // __in 
        //      sender: list box selection sender
        // __in_opt 
        //      e: list box related event argument
        // RETURNS: 
        // void
        // ======================================================================================================================
        private void GroupListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (GroupListBox.SelectedIndex == -1)
            {
                return;
            }

            try
            {
                PageSettings page = m_PageSettings.Get_PageSettings()[m_nPageIndex];
                GroupViewModel group = m_GroupItems[page.uPageID][GroupListBox.SelectedIndex];

                ServiceSettings.strDebugMsg = "[ServiceTools]: [MainPage] Navigate to ItemList, PageID=[" + page.uPageID + "], GroupID=[" + group.strGroupID + "], GroupName=[" + group.strGroupText + "].";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                // Editable follows the page's PassSPC, in the "true"/"false" form that ItemList
                // parses with bool.Parse.
                ServiceSettings.m_NavigateData.Reset_NavigationSettings();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageName = page.strPageText;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageID = page.uPageID.ToString();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strPageType = page.uPageType.ToString();
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strGroupName = group.strGroupText;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strGroupID = group.strGroupID;
                ServiceSettings.m_NavigateData.Get_NavigationSettings().strEditable = page.bPassSPC.ToString().ToLower();

                IsolatedStorageSettings.ApplicationSettings.Add("NavigationData", NavigationData.navigationdata);
                IsolatedStorageSettings.ApplicationSettings.Save();

                string pageName = "/ProductSupportTool;component/itemlist.xaml";
                this.NavigationService.Navigate(new Uri(pageName, UriKind.RelativeOrAbsolute));
            }
            catch (Exception ex)
            {
                ServiceSettings.strDebugMsg = "[ServiceTools]: [ERR][MainPage] GroupListBox_SelectionChanged() Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }

            GroupListBox.SelectedIndex = -1;
        }
    }
}

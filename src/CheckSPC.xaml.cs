/*
 * Asks for the device's SPC before a factory reset. On arrival the page reads the page name, ID
 * and type that ItemList stored in the "NavigationData" entry of isolated storage. OK sends the
 * factory reset command (group 902) with the typed SPC for that page: when the device accepts it
 * the app moves to ResetWait, otherwise a message says the SPC was not accepted and the page
 * stays. Cancel goes back without sending anything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;

namespace Product_Support_Tool
{
    public partial class CheckSPC : PhoneApplicationPage
    {
        string m_strPageName = "";
        string m_strPageID = "";
        string m_strPageType = "";

        public CheckSPC()
        {
            InitializeComponent();

            if (ServiceSettings.imd == null)
            {
                ServiceSettings.imd = new ServiceSettings();
            }

            ServiceSettings.strDebugMsg = @"[ServiceTools]: [CheckSPC] Initialization.";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            if (IsolatedStorageSettings.ApplicationSettings.Contains("NavigationData"))
            {
                NavigationData.navigationdata = IsolatedStorageSettings.ApplicationSettings["NavigationData"] as NavigationSettings;

                m_strPageName = NavigationData.navigationdata.strPageName;
                m_strPageID = NavigationData.navigationdata.strPageID;
                m_strPageType = NavigationData.navigationdata.strPageType;
            }
            else
            {
                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][CheckSPC] No NAVIGATION_DATA.";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }

            if (string.IsNullOrEmpty(m_strPageName))
            {
                ApplicationTitle.Text = "";
            }
            else
            {
                ApplicationTitle.Text = "Service tools - " + m_strPageName;
            }

            ServiceSettings.strDebugMsg = @"[ServiceTools]: [CheckSPC] Navigated Information, PageID=[" + m_strPageID + @"], PageName=[" + m_strPageName + @"], PageType=[" + m_strPageType + @"].";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
        }

        /// <summary>
        /// Sends the factory reset command with the typed SPC. A page ID that does not parse is
        /// logged and nothing is sent.
        /// </summary>
        private void btn_OK_Click(object sender, RoutedEventArgs e)
        {
            uint uResult = 0;

            try
            {
                ServiceSettings.Struct_SERVICE_ITEM_UPDATE Struct_ItemUpdate = new ServiceSettings.Struct_SERVICE_ITEM_UPDATE();
                Struct_ItemUpdate.dwPageID = uint.Parse(m_strPageID);
                Struct_ItemUpdate.dwGroupID = 902u;
                Struct_ItemUpdate.strItemVal = textBox.Text;

                ServiceSettings.imd.SetItemDetail(ref Struct_ItemUpdate, ref uResult);

                ServiceSettings.strDebugMsg = @"[ServiceTools]: [CheckSPC] Set RIL Command(FUNC_FACTORY_RESET), PageID=[" + m_strPageID + @"], Result=[" + uResult + @"].";
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);

                if (uResult == 0)
                {
                    string pageName = "/ProductSupportTool;component/ResetWait.xaml";
                    this.NavigationService.Navigate(new Uri(pageName, UriKind.RelativeOrAbsolute));
                }
                else
                {
                    MessageBox.Show("SPC was not accepted.", "Service tools", MessageBoxButton.OK);
                }
            }
            catch (Exception ex)
            {
                ServiceSettings.strDebugMsg = @"[ServiceTools]: [ERR][CheckSPC] btn_OK_Click() Exception: " + ex.ToString();
                ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
            }
        }

        private void btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }
    }
}

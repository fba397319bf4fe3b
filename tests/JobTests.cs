using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using PhoneHost;
using Product_Support_Tool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProductSupportTool.Tests
{
    // Each job driven through the pages as the frame joins them, started as the phone host starts
    // the app, on a fresh device and an empty item collection.
    public class JobTests
    {
        /// <summary>
        /// The app that Program.Start built; its RootFrame holds the back stack that every helper
        /// reads.
        /// </summary>
        private readonly App m_App;

        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test. The
        /// store is reset before Start, so the first page is built against the fresh store.
        /// </summary>
        public JobTests()
        {
            // The store and the item list are static, and the helpers swap the process-wide
            // Console streams, which is why the assembly turns off parallel test runs.
            ServiceSettings.imd = new ServiceSettings();
            ServiceSettings.m_GlobalSettings.Get_ItemSettings().Clear();
            m_App = Program.Start();
        }

        /// <summary>
        /// The top of the frame's back stack, read again on each access so it follows every
        /// navigation.
        /// </summary>
        private PhoneApplicationPage Current
        {
            get { return (PhoneApplicationPage)m_App.RootFrame.Content; }
        }

        /// <summary>
        /// A missing name comes back as null and fails at its first use, while a control of another
        /// type throws InvalidCastException here.
        /// </summary>
        private T Find<T>(string strName)
        {
            return (T)Current.FindName(strName);
        }

        private void Select(string strList, int nRow)
        {
            Find<ListBox>(strList).SelectedIndex = nRow;
        }

        private void Click(string strButton, string strAnswers = "")
        {
            // An OK/Cancel message box reads its answer from Console.In, so each click replaces
            // it. With the default empty reader, ReadLine returns null, which the box treats as
            // Cancel; OK-only boxes read nothing.
            System.Console.SetIn(new StringReader(strAnswers));
            Find<Button>(strButton).PerformClick();
        }

        /// <summary>
        /// Rows are 0-based, while the device store's IDs are not: OpenGroup(0, 0) shows the Host
        /// name item that DeviceValue(1, 1, 0) reads.
        /// </summary>
        private void OpenGroup(int nPage, int nGroup)
        {
            Select("PageListBox", nPage);
            Select("GroupListBox", nGroup);
        }

        private void EditRow(int nRow, string strValue)
        {
            // Selecting an editable row opens ItemModify, whose textBox and btn_OK the next two
            // lines reach through Current.
            Select("ItemDetailsListBox", nRow);
            Find<TextBox>("textBox").Text = strValue;
            Click("btn_OK");
        }

        private List<string> Rows(string strList = "ItemDetailsListBox")
        {
            return Find<ListBox>(strList).RowTexts();
        }

        /// <summary>
        /// Reads a value straight from the device store, bypassing the pages. The query is given
        /// only group and item IDs; the page ID goes to the GetItemCount call made before it, and
        /// neither the count nor the result codes are checked.
        /// </summary>
        private static string DeviceValue(uint uPageID, uint uGroupID, uint uItemID)
        {
            uint uCount = 0, uResult = 0;
            ServiceSettings.Struct_SERVICE_ITEM_QUERY query = new ServiceSettings.Struct_SERVICE_ITEM_QUERY() { dwGroupID = uGroupID, dwItemID = uItemID };
            ServiceSettings.imd.GetItemCount(uPageID, uGroupID, ref uCount, ref uResult);
            ServiceSettings.imd.GetItemDetail(ref query, ref uResult);
            return query.strItemVal;
        }

        [Fact]
        public void Start_OpensMainPageWithTheServicePages()
        {
            Assert.IsType<MainPage>(Current);
            Assert.Equal(new[] { "Device settings", "Device information", "Factory reset" }, Rows("PageListBox"));
        }

        [Fact]
        public void OpenGroup_ShowsTitlesAndTheDeviceItems_WithHintAndSaveOnAnEditablePage()
        {
            OpenGroup(0, 0);

            Assert.IsType<ItemList>(Current);
            Assert.Equal("Service tools - Device settings", Find<TextBlock>("ApplicationTitle").Text);
            Assert.Equal("Network", Find<TextBlock>("PageTitle").Text);
            // Each row reads "name | value"; the access code row has an empty value.
            Assert.Equal(new[] { "Host name | phone-01", "Network mode | LTE", "Serial number | SN0001", "Access code | " }, Rows());
            Assert.Equal(Visibility.Visible, Find<TextBlock>("textBlock_ItemEdit").Visibility);
            Assert.Equal(Visibility.Visible, Find<Button>("btnAction").Visibility);
            Assert.Equal("Save", Find<Button>("btnAction").Content);
        }

        [Fact]
        public void EditFreeText_ShowsTheValueAndMarksItDirty_AndAnEmptyValueIsNotApplied()
        {
            OpenGroup(0, 0);
            Select("ItemDetailsListBox", 0);

            Assert.IsType<ItemModify>(Current);
            Assert.Equal("Host name", Find<TextBlock>("textBlock_ItemName").Text);
            Assert.Equal("Please input value:", Find<TextBlock>("textBlock_Desc").Text);
            Assert.Equal("phone-01", Find<TextBox>("textBox").Text);
            Find<TextBox>("textBox").Text = "router-7";
            Click("btn_OK");

            Assert.IsType<ItemList>(Current);
            Assert.Equal("Host name | router-7", Rows()[0]);
            ItemSettings item = ServiceSettings.m_GlobalSettings.Get_ItemSettings()[0];
            // The edit lands in the shared item settings, not on the device; the unsaved-edit test
            // checks that the device still holds phone-01.
            Assert.Equal(1u, item.uDirtyBit);
            Assert.Equal("router-7", item.strItemModifiedValue);

            // Empty text changes neither the row nor the modified value.
            EditRow(0, "");
            Assert.Equal("Host name | router-7", Rows()[0]);
            Assert.Equal("router-7", item.strItemModifiedValue);
        }

        [Fact]
        public void CancelEdit_KeepsTheValue()
        {
            OpenGroup(0, 0);
            Select("ItemDetailsListBox", 0);
            Find<TextBox>("textBox").Text = "router-7";
            Click("btn_Cancel");

            Assert.IsType<ItemList>(Current);
            Assert.Equal("Host name | phone-01", Rows()[0]);
            Assert.Equal(0u, ServiceSettings.m_GlobalSettings.Get_ItemSettings()[0].uDirtyBit);
        }

        [Fact]
        public void PickOption_ListsTheDeviceOptions_AndReturnsThePickedText()
        {
            OpenGroup(0, 0);
            Select("ItemDetailsListBox", 1);

            Assert.Equal(new[] { "GSM", "WCDMA", "LTE" }, Rows("OptionListBox"));
            // btn_OK is collapsed for an option item, so picking a row is all it takes to return
            // to the list.
            Assert.Equal(Visibility.Collapsed, Find<Button>("btn_OK").Visibility);
            Select("OptionListBox", 1);

            Assert.IsType<ItemList>(Current);
            Assert.Equal("Network mode | WCDMA", Rows()[1]);
        }

        [Fact]
        public void ReadOnlyRow_AndAnyRowOfAReadOnlyPage_DoNotOpen()
        {
            OpenGroup(0, 0);
            Select("ItemDetailsListBox", 2);
            Assert.IsType<ItemList>(Current);

            // Pops the ItemList so MainPage is current again, and OnNavigatedTo runs on that same
            // instance.
            m_App.RootFrame.GoBack();
            OpenGroup(1, 0);
            Select("ItemDetailsListBox", 1);

            Assert.IsType<ItemList>(Current);
            Assert.Equal(Visibility.Collapsed, Find<TextBlock>("textBlock_ItemEdit").Visibility);
            Assert.Equal(Visibility.Collapsed, Find<Button>("btnAction").Visibility);
        }

        [Fact]
        public void Save_WritesTheDirtyItemsOfThePageAndReboots_AndCancelWritesNothing()
        {
            // The edits go into two groups of the same service page, each through its own ItemList
            // instance. The OK below writes both, so Save is not limited to the group that is
            // open.
            OpenGroup(0, 1);
            EditRow(0, "80");
            m_App.RootFrame.GoBack();
            OpenGroup(0, 0);
            EditRow(0, "router-7");

            // With the answer Cancel, nothing is written, there is no reboot, and the list stays
            // current.
            Click("btnAction", "Cancel\n");
            Assert.IsType<ItemList>(Current);
            Assert.Equal("phone-01", DeviceValue(1, 1, 0));
            Assert.Equal(0u, ServiceSettings.imd.dwRebootCount);

            Click("btnAction", "OK\n");
            Assert.IsType<ResetWait>(Current);
            Assert.Equal("router-7", DeviceValue(1, 1, 0));
            Assert.Equal("80", DeviceValue(1, 2, 0));
            // The untouched Network mode item keeps its value.
            Assert.Equal("LTE", DeviceValue(1, 1, 1));
            Assert.Equal(1u, ServiceSettings.imd.dwRebootCount);
        }

        [Fact]
        public void FactoryReset_WithTheRightSPC_RestoresTheDeviceDefaults()
        {
            uint uResult = 0;
            // Changes the device value directly, so the reset has something to restore.
            ServiceSettings.Struct_SERVICE_ITEM_UPDATE update = new ServiceSettings.Struct_SERVICE_ITEM_UPDATE() { dwPageID = 1, dwGroupID = 1, dwItemID = 0, strItemVal = "router-7" };
            ServiceSettings.imd.SetItemDetail(ref update, ref uResult);
            OpenGroup(2, 0);
            Assert.Equal("Reset", Find<Button>("btnAction").Content);

            Click("btnAction", "OK\n");
            Assert.IsType<CheckSPC>(Current);
            Assert.Equal("Service tools - Factory reset", Find<TextBlock>("ApplicationTitle").Text);
            Find<TextBox>("textBox").Text = "246810";
            Click("btn_OK");

            Assert.IsType<ResetWait>(Current);
            Assert.Equal("phone-01", DeviceValue(1, 1, 0));
        }

        [Fact]
        public void FactoryReset_WithAWrongOrEmptySPC_ShowsTheMessageAndStays()
        {
            OpenGroup(2, 0);
            Click("btnAction", "OK\n");
            // Standard output is swapped for a buffer to count the OK-only message boxes, which
            // print their text but read no answer. It is put back before the asserts.
            TextWriter console = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);

            Find<TextBox>("textBox").Text = "111";
            Click("btn_OK");
            Find<TextBox>("textBox").Text = "";
            Click("btn_OK");

            System.Console.SetOut(console);
            Assert.IsType<CheckSPC>(Current);
            // One message for each rejected SPC: once for "111" and once for the empty text.
            Assert.Equal(2, output.ToString().Split('\n').Count(l => l.Contains("SPC was not accepted.")));
        }

        [Fact]
        public void UnsavedEdit_IsStillShownAfterLeavingAndReopeningTheGroup()
        {
            OpenGroup(0, 0);
            EditRow(0, "router-7");
            m_App.RootFrame.GoBack();
            // Navigate creates a new ItemList instance, yet it shows the edit, while the device
            // still holds phone-01.
            OpenGroup(0, 0);

            Assert.IsType<ItemList>(Current);
            Assert.Equal("Host name | router-7", Rows()[0]);
            Assert.Equal("phone-01", DeviceValue(1, 1, 0));
        }
    }
}

// Stand-in for the phone SDK's XAML build step: what it makes from ItemModify.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Support_Tool
{
    public partial class ItemModify
    {
        internal Grid LayoutRoot;
        internal StackPanel TitlePanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid ContentGrid;
        internal TextBlock textBlock_ItemName;
        internal TextBlock textBlock_Desc;
        internal TextBox textBox;
        internal Button btn_OK;
        internal Button btn_Cancel;
        internal ListBox OptionListBox;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ProductSupportTool;component/ItemModify.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            TitlePanel = (StackPanel)FindName("TitlePanel");
            ApplicationTitle = (TextBlock)FindName("ApplicationTitle");
            PageTitle = (TextBlock)FindName("PageTitle");
            ContentGrid = (Grid)FindName("ContentGrid");
            textBlock_ItemName = (TextBlock)FindName("textBlock_ItemName");
            textBlock_Desc = (TextBlock)FindName("textBlock_Desc");
            textBox = (TextBox)FindName("textBox");
            btn_OK = (Button)FindName("btn_OK");
            btn_Cancel = (Button)FindName("btn_Cancel");
            OptionListBox = (ListBox)FindName("OptionListBox");
        }
    }
}

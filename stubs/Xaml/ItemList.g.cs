// Stand-in for the phone SDK's XAML build step: what it makes from itemlist.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Support_Tool
{
    public partial class ItemList
    {
        internal Grid LayoutRoot;
        internal StackPanel TitlePanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid ContentGrid;
        internal StackPanel stackPanel1;
        internal TextBlock textBlock_ItemEdit;
        internal ListBox ItemDetailsListBox;
        internal Button btnAction;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ProductSupportTool;component/itemlist.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            TitlePanel = (StackPanel)FindName("TitlePanel");
            ApplicationTitle = (TextBlock)FindName("ApplicationTitle");
            PageTitle = (TextBlock)FindName("PageTitle");
            ContentGrid = (Grid)FindName("ContentGrid");
            stackPanel1 = (StackPanel)FindName("stackPanel1");
            textBlock_ItemEdit = (TextBlock)FindName("textBlock_ItemEdit");
            ItemDetailsListBox = (ListBox)FindName("ItemDetailsListBox");
            btnAction = (Button)FindName("btnAction");
        }
    }
}

// Stand-in for the phone SDK's XAML build step: what it makes from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Support_Tool
{
    public partial class MainPage
    {
        internal Grid LayoutRoot;
        internal StackPanel TitlePanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid ContentGrid;
        internal ListBox PageListBox;
        internal TextBlock textBlock_Groups;
        internal ListBox GroupListBox;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ProductSupportTool;component/MainPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            TitlePanel = (StackPanel)FindName("TitlePanel");
            ApplicationTitle = (TextBlock)FindName("ApplicationTitle");
            PageTitle = (TextBlock)FindName("PageTitle");
            ContentGrid = (Grid)FindName("ContentGrid");
            PageListBox = (ListBox)FindName("PageListBox");
            textBlock_Groups = (TextBlock)FindName("textBlock_Groups");
            GroupListBox = (ListBox)FindName("GroupListBox");
        }
    }
}

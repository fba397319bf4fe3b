// Stand-in for the phone SDK's XAML build step: what it makes from ResetWait.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Product_Support_Tool
{
    public partial class ResetWait
    {
        internal Grid LayoutRoot;
        internal StackPanel TitlePanel;
        internal TextBlock ApplicationTitle;
        internal TextBlock PageTitle;
        internal Grid ContentGrid;
        internal TextBlock textBlock_Desc;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ProductSupportTool;component/ResetWait.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            TitlePanel = (StackPanel)FindName("TitlePanel");
            ApplicationTitle = (TextBlock)FindName("ApplicationTitle");
            PageTitle = (TextBlock)FindName("PageTitle");
            ContentGrid = (Grid)FindName("ContentGrid");
            textBlock_Desc = (TextBlock)FindName("textBlock_Desc");
        }
    }
}

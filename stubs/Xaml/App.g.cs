// Stand-in for the phone SDK's XAML build step: what it makes from App.xaml.
using System;
using System.Windows;

namespace Product_Support_Tool
{
    public partial class App
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/ProductSupportTool;component/App.xaml", UriKind.Relative));
        }
    }
}

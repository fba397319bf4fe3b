using System.Windows;
using Microsoft.Phone.Controls;

namespace Product_Support_Tool
{
    public partial class App : Application
    {
        /// <summary>
        /// The frame that hosts every page of the app.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
        }
    }
}

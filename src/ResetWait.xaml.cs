/*
 * Shown after the device has accepted a reboot or factory reset command: tells the user that the
 * device is resetting. It has nothing to do but wait.
 */
using Microsoft.Phone.Controls;

namespace Product_Support_Tool
{
    public partial class ResetWait : PhoneApplicationPage
    {
        public ResetWait()
        {
            InitializeComponent();

            if (ServiceSettings.imd == null)
            {
                ServiceSettings.imd = new ServiceSettings();
            }

            ServiceSettings.strDebugMsg = @"[ServiceTools]: [ResetWait] Initialization.";
            ServiceSettings.imd.DebugLog(ServiceSettings.strDebugMsg);
        }
    }
}

/*
 * Keeps a shared observable list of option view models; every OptionModel constructor recreates
 * the static list, so a new instance discards the previous list for all users, and it is null
 * before any instance exists.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Product_Support_Tool
{
    public class OptionModel : INotifyPropertyChanged
    {
        public OptionModel()
        {
            OptionItems = new ObservableCollection<OptionViewModel>();
        }

        public static ObservableCollection<OptionViewModel> OptionItems { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

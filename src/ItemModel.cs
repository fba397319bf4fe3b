/*
 * Keeps a shared observable list of item view models; the list is static but is created in the
 * constructor, so each new ItemModel replaces the list every user sees, and it is null until the
 * first instance is built.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Product_Support_Tool
{
    public class ItemModel : INotifyPropertyChanged
    {
        public ItemModel()
        {
            DetailItems = new ObservableCollection<ItemViewModel>();
        }

        public static ObservableCollection<ItemViewModel> DetailItems { get; private set; }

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

/*
 * Holds one group's identifier and display text and tells bound listeners through PropertyChanged
 * when the text changes; the identifier is a plain public field and raises no notification.
 */
using System.ComponentModel;

namespace Product_Support_Tool
{
    public class GroupViewModel : INotifyPropertyChanged
    {
        public string strGroupID;
        private string strgrouptext;

        public string strGroupText
        {
            get
            {
                return this.strgrouptext;
            }
            set
            {
                // Strings compare by value, so assigning equal text, or null over null, raises no
                // event.
                if (value != this.strgrouptext)
                {
                    this.strgrouptext = value;
                    NotifyPropertyChanged("strGroupText");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // The local copy means a subscriber detaching between the null check and the call
            // cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

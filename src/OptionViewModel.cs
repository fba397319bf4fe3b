/*
 * Wraps a single option's display text so bound views refresh when it changes.
 */
using System.ComponentModel;

namespace Product_Support_Tool
{
    public class OptionViewModel : INotifyPropertyChanged
    {
        private string stroptiontext;
        public string strOptionText
        {
            get
            {
                return this.stroptiontext;
            }
            set
            {
                // Only a different string value triggers the event; assigning the same text does
                // nothing.
                if (value != this.stroptiontext)
                {
                    this.stroptiontext = value;
                    NotifyPropertyChanged("strOptionText");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // The local copy keeps a subscriber that detaches after the null check from causing a
            // null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

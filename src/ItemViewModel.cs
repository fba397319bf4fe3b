/*
 * Describes one detail item with numeric type, attribute and option-count values, plus text, value
 * and two visibility strings. Only the four string properties raise PropertyChanged when they
 * change; the three uint properties are auto-properties and change silently.
 */
using System.ComponentModel;

namespace Product_Support_Tool
{
    public class ItemViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Setting these uint properties never raises PropertyChanged, so a bound view is not told
        /// when they change.
        /// </summary>
        public uint uItemType { get; set; }
        public uint uItemAttr { get; set; }
        public uint uItemOptionCount { get; set; }

        private string stritemtext;
        public string strItemText
        {
            get
            {
                return this.stritemtext;
            }
            set
            {
                // Equal strings, including null replaced by null, skip the notification; each
                // string setter below follows the same rule.
                if (value != this.stritemtext)
                {
                    this.stritemtext = value;
                    NotifyPropertyChanged("strItemText");
                }
            }
        }

        private string stritemvalue;
        public string strItemValue
        {
            get
            {
                return this.stritemvalue;
            }
            set
            {
                if (value != this.stritemvalue)
                {
                    this.stritemvalue = value;
                    NotifyPropertyChanged("strItemValue");
                }
            }
        }

        /// <summary>
        /// The two visibility settings are stored as strings and set independently; nothing here
        /// keeps them consistent with each other.
        /// </summary>
        private string streditablevisible;
        public string strEditableVisible
        {
            get
            {
                return this.streditablevisible;
            }
            set
            {
                if (value != this.streditablevisible)
                {
                    this.streditablevisible = value;
                    NotifyPropertyChanged("strEditableVisible");
                }
            }
        }

        private string struneditablevisible;
        public string strUnEditableVisible
        {
            get
            {
                return this.struneditablevisible;
            }
            set
            {
                if (value != this.struneditablevisible)
                {
                    this.struneditablevisible = value;
                    NotifyPropertyChanged("strUnEditableVisible");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // Reading the delegate into a local first prevents a null call if the last subscriber
            // detaches after the check.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

/*
 * Stand-in for the phone runtime: pages, the frame and navigation. The frame keeps the page
 * instances on a back stack: Navigate creates the page that the XAML's x:Class names and calls its
 * OnNavigatedTo; GoBack drops the current page and calls OnNavigatedTo on the same instance below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationService
    {
        private readonly Microsoft.Phone.Controls.PhoneApplicationFrame m_Frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            m_Frame = frame;
        }

        public bool CanGoBack
        {
            get { return m_Frame.CanGoBack; }
        }

        public bool Navigate(Uri source)
        {
            return m_Frame.Navigate(source);
        }

        public void GoBack()
        {
            m_Frame.GoBack();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        private object m_DataContext;

        // The named controls in XAML order, as LoadComponent created them.
        public List<FrameworkElement> Elements { get; } = new List<FrameworkElement>();

        public NavigationService NavigationService { get; internal set; }

        public object FindName(string name)
        {
            return Elements.FirstOrDefault(e => e.Name == name);
        }

        // Setting the DataContext binds each ListBox's ItemsSource path on it.
        public object DataContext
        {
            get
            {
                return m_DataContext;
            }
            set
            {
                m_DataContext = value;
                foreach (ListBox listBox in Elements.OfType<ListBox>().Where(l => l.ItemsSourcePath != null))
                {
                    PropertyInfo property = value.GetType().GetProperty(listBox.ItemsSourcePath, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                    listBox.ItemsSource = property == null ? null : (System.Collections.IEnumerable)property.GetValue(value);
                }
            }
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly List<PhoneApplicationPage> m_BackStack = new List<PhoneApplicationPage>();

        public object Content
        {
            get { return m_BackStack.LastOrDefault(); }
        }

        public bool CanGoBack
        {
            get { return m_BackStack.Count > 1; }
        }

        public bool Navigate(Uri source)
        {
            Type type = Application.XamlClass(Application.LoadXaml(source));
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(type);
            page.NavigationService = new NavigationService(this);
            m_BackStack.Add(page);
            page.NavigatedTo(new NavigationEventArgs());
            return true;
        }

        public void GoBack()
        {
            m_BackStack.RemoveAt(m_BackStack.Count - 1);
            PhoneApplicationPage page = m_BackStack[m_BackStack.Count - 1];
            page.NavigatedTo(new NavigationEventArgs());
        }
    }
}

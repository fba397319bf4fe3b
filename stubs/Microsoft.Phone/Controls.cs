/*
 * Stand-in for the phone runtime: the controls named in the app's XAML. A ListBox keeps the
 * binding path of its ItemsSource and the bindings of its item template, so that a host can show
 * each row by the values that the template binds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace System.Windows.Controls
{
    public class Grid : FrameworkElement
    {
    }

    public class StackPanel : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        // A tap on the button.
        public void PerformClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ListBox : FrameworkElement
    {
        private int m_nSelectedIndex = -1;

        public IEnumerable ItemsSource { get; set; }

        // The path of ItemsSource="{Binding X}", bound when the page's DataContext is set.
        public string ItemsSourcePath { get; set; }

        // Per TextBlock of the item template: the Text path and the Visibility path (or null).
        public List<string[]> RowBindings { get; } = new List<string[]>();

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get
            {
                return m_nSelectedIndex;
            }
            set
            {
                if (value != m_nSelectedIndex)
                {
                    m_nSelectedIndex = value;
                    if (SelectionChanged != null)
                    {
                        SelectionChanged(this, new SelectionChangedEventArgs());
                    }
                }
            }
        }

        // The rows as the template shows them: the visible bound texts of each item.
        public List<string> RowTexts()
        {
            List<string> rows = new List<string>();
            if (ItemsSource == null)
            {
                return rows;
            }
            foreach (object item in ItemsSource)
            {
                List<string> texts = new List<string>();
                foreach (string[] binding in RowBindings)
                {
                    if (binding[1] != null && !"Visible".Equals(BoundValue(item, binding[1])))
                    {
                        continue;
                    }
                    texts.Add(BoundValue(item, binding[0]) ?? "");
                }
                rows.Add(string.Join(" | ", texts));
            }
            return rows;
        }

        private static string BoundValue(object item, string strPath)
        {
            object value = item.GetType().GetProperty(strPath)?.GetValue(item);
            return value == null ? null : value.ToString();
        }
    }
}

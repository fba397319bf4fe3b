/*
 * Stand-in for the phone runtime: the System.Windows types that the app uses. MessageBox prints
 * its text and, for OK and Cancel, reads the answer from standard input.
 */
using System;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum MessageBoxButton { OK, OKCancel }

    public enum MessageBoxResult { None, OK, Cancel }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        // XAML form, as the app's XAML writes it: four comma-separated values.
        public static Thickness Parse(string strValue)
        {
            double[] values = Array.ConvertAll(strValue.Split(','), s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
            return new Thickness(values[0], values[1], values[2], values[3]);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class FrameworkElement
    {
        public string Name { get; set; }
        public Visibility Visibility { get; set; }
        public Thickness Margin { get; set; }
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[MessageBox] " + caption + ": " + messageBoxText + (button == MessageBoxButton.OKCancel ? " (OK/Cancel)" : " (OK)"));
            if (button == MessageBoxButton.OK)
            {
                return MessageBoxResult.OK;
            }

            string strAnswer = Console.In.ReadLine();
            Console.WriteLine("> " + strAnswer);
            return string.Equals((strAnswer ?? "").Trim(), "OK", StringComparison.OrdinalIgnoreCase) ? MessageBoxResult.OK : MessageBoxResult.Cancel;
        }
    }
}

// Namespaces that the app names in a using directive and takes nothing from.
namespace System.Windows.Documents { internal static class NamespaceMarker { } }
namespace System.Windows.Ink { internal static class NamespaceMarker { } }
namespace System.Windows.Media.Animation { internal static class NamespaceMarker { } }

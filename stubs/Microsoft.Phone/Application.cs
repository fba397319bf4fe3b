/*
 * Stand-in for the phone runtime: Application and its XAML loader. LoadComponent reads a XAML file
 * embedded in the application's assembly, creates each named control with its XAML values (Text,
 * Content, Visibility, Margin), hooks the handlers named in its events and, on a page, registers
 * the controls for FindName. Styles, resources and layout are ignored.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows
{
    public class Application
    {
        private static readonly XNamespace m_xNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static Application Current { get; private set; }

        public Application()
        {
            Current = this;
        }

        // Opens "/Assembly;component/X.xaml" or "/X.xaml" among the application's resources,
        // whose names are the file names; the match ignores case.
        internal static XDocument LoadXaml(Uri uri)
        {
            string strFile = uri.OriginalString.Substring(uri.OriginalString.LastIndexOf('/') + 1);
            Assembly assembly = Current.GetType().Assembly;
            string strResource = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, strFile, StringComparison.OrdinalIgnoreCase));
            if (strResource == null)
            {
                throw new InvalidOperationException("No XAML resource for " + uri.OriginalString);
            }
            using (Stream stream = assembly.GetManifestResourceStream(strResource))
            {
                return XDocument.Load(stream);
            }
        }

        internal static Type XamlClass(XDocument document)
        {
            return Current.GetType().Assembly.GetType((string)document.Root.Attribute(m_xNamespace + "Class"));
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XDocument document = LoadXaml(resourceLocator);
            PhoneApplicationPage page = component as PhoneApplicationPage;

            foreach (XElement element in document.Root.Descendants())
            {
                string strName = (string)element.Attribute(m_xNamespace + "Name");
                Type type = typeof(TextBlock).Assembly.GetType("System.Windows.Controls." + element.Name.LocalName);
                // Unlike Silverlight's LoadComponent, which builds the whole element tree, this
                // stub makes a control only for an element that has an x:Name, whose type it
                // defines, and that lies outside any DataTemplate, and only when the component is
                // a page; unnamed panels and all other elements are skipped.
                if (strName == null || type == null || page == null || element.Ancestors().Any(a => a.Name.LocalName == "DataTemplate"))
                {
                    continue;
                }

                FrameworkElement control = (FrameworkElement)Activator.CreateInstance(type);
                control.Name = strName;
                foreach (XAttribute attribute in element.Attributes())
                {
                    SetAttribute(component, control, attribute.Name.LocalName, attribute.Value);
                }

                ListBox listBox = control as ListBox;
                if (listBox != null)
                {
                    foreach (XElement textBlock in element.Descendants().Where(d => d.Name.LocalName == "TextBlock"))
                    {
                        listBox.RowBindings.Add(new string[] { BindingPath((string)textBlock.Attribute("Text")), BindingPath((string)textBlock.Attribute("Visibility")) });
                    }
                }
                page.Elements.Add(control);
            }
        }

        private static void SetAttribute(object component, FrameworkElement control, string strAttribute, string strValue)
        {
            EventInfo eventInfo = control.GetType().GetEvent(strAttribute);
            if (eventInfo != null)
            {
                MethodInfo handler = component.GetType().GetMethod(strValue, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                eventInfo.AddEventHandler(control, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                return;
            }

            if (strAttribute == "ItemsSource" && control is ListBox)
            {
                ((ListBox)control).ItemsSourcePath = BindingPath(strValue);
                return;
            }

            PropertyInfo property = control.GetType().GetProperty(strAttribute);
            // A value starting with a brace, such as a Binding or StaticResource markup extension,
            // is dropped here rather than evaluated as XAML would do; only a ListBox ItemsSource
            // binding is kept, above.
            if (property == null || strAttribute == "Name" || strValue.StartsWith("{"))
            {
                return;
            }
            if (property.PropertyType == typeof(Visibility))
            {
                property.SetValue(control, Enum.Parse(typeof(Visibility), strValue));
            }
            else if (property.PropertyType == typeof(Thickness))
            {
                property.SetValue(control, Thickness.Parse(strValue));
            }
            else
            {
                property.SetValue(control, strValue);
            }
        }

        // "{Binding X}" gives X; anything else gives null.
        private static string BindingPath(string strValue)
        {
            if (strValue == null || !strValue.StartsWith("{Binding "))
            {
                return null;
            }
            return strValue.Substring(9).TrimEnd('}').Trim();
        }
    }
}

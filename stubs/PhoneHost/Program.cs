/*
 * Stand-in for the phone: starts App, navigates its RootFrame to the manifest's default page and
 * shows the current page as text after each command read from standard input, one a line:
 *   select LIST N   tap row N of a list      click BUTTON   tap a button
 *   type TEXT       set the visible text box  back           the back key (leaves on the first page)
 *   quit
 * A message box prints its text and reads OK or Cancel from the next line. Debug log lines go to
 * the output too. The host ends at end of input.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Product_Support_Tool;

namespace PhoneHost
{
    public static class Program
    {
        public static App Start()
        {
            App app = new App();
            XDocument manifest = XDocument.Load(typeof(App).Assembly.GetManifestResourceStream("WMAppManifest.xml"));
            string strPage = manifest.Descendants().First(d => d.Name.LocalName == "DefaultTask").Attribute("NavigationPage").Value;
            app.RootFrame.Navigate(new Uri("/" + strPage, UriKind.Relative));
            return app;
        }

        public static void Main()
        {
            Trace.Listeners.Add(new TextWriterTraceListener(Console.Out));
            App app = Start();
            Show((PhoneApplicationPage)app.RootFrame.Content);

            string strLine;
            while ((strLine = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + strLine);
                string[] words = strLine.Trim().Split(' ', 3);
                PhoneApplicationPage page = (PhoneApplicationPage)app.RootFrame.Content;
                if (words[0] == "quit")
                {
                    return;
                }
                else if (words[0] == "back")
                {
                    if (!app.RootFrame.CanGoBack)
                    {
                        return;
                    }
                    app.RootFrame.GoBack();
                }
                else if (words[0] == "type")
                {
                    TextBox textBox = page.Elements.OfType<TextBox>().FirstOrDefault(t => t.Visibility == Visibility.Visible);
                    if (textBox != null)
                    {
                        textBox.Text = strLine.Trim().Length > 4 ? strLine.Trim().Substring(5) : "";
                    }
                }
                else if (words[0] == "click" && words.Length > 1 && page.FindName(words[1]) is Button button && button.Visibility == Visibility.Visible)
                {
                    button.PerformClick();
                }
                else if (words[0] == "select" && words.Length > 2 && page.FindName(words[1]) is ListBox listBox && listBox.Visibility == Visibility.Visible
                    && int.TryParse(words[2], out int nRow) && nRow >= 0 && nRow < listBox.RowTexts().Count)
                {
                    listBox.SelectedIndex = nRow;
                }
                else
                {
                    Console.WriteLine("Unknown command or control: " + strLine);
                }
                Show((PhoneApplicationPage)app.RootFrame.Content);
            }
        }

        private static void Show(PhoneApplicationPage page)
        {
            Console.WriteLine("==== " + page.GetType().Name + " ====");
            foreach (FrameworkElement element in page.Elements.Where(e => e.Visibility == Visibility.Visible))
            {
                if (element is TextBlock textBlock && !string.IsNullOrEmpty(textBlock.Text))
                {
                    Console.WriteLine(textBlock.Text);
                }
                else if (element is TextBox textBox)
                {
                    Console.WriteLine(textBox.Name + ": [" + textBox.Text + "]");
                }
                else if (element is Button button)
                {
                    Console.WriteLine("(" + button.Name + ": " + button.Content + ")");
                }
                else if (element is ListBox listBox)
                {
                    Console.WriteLine(listBox.Name + ":");
                    int nRow = 0;
                    foreach (string strRow in listBox.RowTexts())
                    {
                        Console.WriteLine("  " + nRow++ + ". " + strRow);
                    }
                }
            }
        }
    }
}

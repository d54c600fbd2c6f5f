/*
 * Stands in for the phone that hosts ProgramManager, as a console program:
 *   dotnet run --project stubs/PhoneHost -- FOLDER
 * FOLDER stands for the phone's file system (PHONE_ROOT), and the app's isolated storage lies in
 * the app's data folder there. The phone starts the app on the page that its WMAppManifest.xml
 * names; then each line of standard input is a touch: "tap NAME N" taps item N of the list named
 * NAME, "tap TEXT" taps the app-bar button with that text, and "back" presses Back, which on the
 * first page closes the app. After each line the screen is printed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using ProgramManager;

namespace PhoneHost
{
    public static class Phone
    {
        public static int Main(string[] args)
        {
            App app = Start(args[0]);
            Print(app);
            for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
            {
                try
                {
                    if (!Touch(app, line))
                        return 0;
                }
                catch (Exception ex)
                {
                    // The phone closes an app that leaves an exception unhandled.
                    app.RaiseUnhandledException();
                    Console.WriteLine("The app closed: " + ex.GetBaseException().Message);
                    return 1;
                }
                Print(app);
            }
            PhoneApplicationService.Current.RaiseClosing();
            return 0;
        }

        /// <summary>Points the phone at the folder, starts the app and opens its first page.</summary>
        public static App Start(string folder)
        {
            XElement manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "WMAppManifest.xml")).Root.Element("App");
            string root = Path.GetFullPath(folder);
            Environment.SetEnvironmentVariable("PHONE_ROOT", root);
            // .NET keeps isolated storage under XDG_DATA_HOME.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "Applications", "Data", (string)manifest.Attribute("ProductID"), "Data"));
            App app = new App();
            PhoneApplicationService.Current.RaiseLaunching();
            app.RootFrame.Navigate(new Uri("/" + (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage"), UriKind.Relative));
            return app;
        }

        /// <summary>Carries out one line of input; false when it closes the app.</summary>
        public static bool Touch(App app, string line)
        {
            PhoneApplicationFrame frame = (PhoneApplicationFrame)app.RootVisual;
            PhoneApplicationPage page = (PhoneApplicationPage)frame.Content;
            string command = line.Trim();
            string[] words = command.Split(' ');
            int index;
            if (command == "back" && !frame.CanGoBack)
            {
                PhoneApplicationService.Current.RaiseClosing();
                return false;
            }
            if (command == "back")
                frame.GoBack();
            else if (words[0] == "tap" && words.Length == 3 && page.FindName(words[1]) is ListBox && int.TryParse(words[2], out index))
                ((ListBox)page.FindName(words[1])).SelectedIndex = index;
            else if (words[0] == "tap" && page.ApplicationBar != null && page.ApplicationBar.IsVisible && page.ApplicationBar.Buttons.Any(b => "tap " + b.Text == command))
                page.ApplicationBar.Buttons.First(b => "tap " + b.Text == command).RaiseClick();
            else
                Console.WriteLine("Nothing to touch there. Try: tap LIST N, tap BUTTON, back");
            return true;
        }

        /// <summary>Prints the screen: its texts and lists, the app bar and the tray indicator.</summary>
        public static void Print(App app)
        {
            PhoneApplicationPage page = (PhoneApplicationPage)((PhoneApplicationFrame)app.RootVisual).Content;
            Console.WriteLine("--------");
            foreach (string text in Texts(page))
                Console.WriteLine(text);
            if (page.ApplicationBar != null && page.ApplicationBar.IsVisible)
                Console.WriteLine(string.Join(" ", page.ApplicationBar.Buttons.Select(b => "[" + b.Text + "]")));
            ProgressIndicator tray = SystemTray.GetProgressIndicator(page);
            if (tray != null && tray.IsVisible)
                Console.WriteLine("(" + tray.Text + ")");
        }

        /// <summary>Every TextBlock's text in order; a list shows each item through its template.</summary>
        private static IEnumerable<string> Texts(object element)
        {
            IEnumerable<object> children = new object[0];
            if (element is TextBlock)
                yield return ((TextBlock)element).Text;
            else if (element is ContentControl)
                children = new[] { ((ContentControl)element).Content };
            else if (element is Panel)
                children = ((Panel)element).Children;
            else if (element is ListBox)
            {
                ListBox list = (ListBox)element;
                yield return list.Name + ":";
                int index = 0;
                foreach (object item in list.ItemsSource ?? new object[0])
                {
                    FrameworkElement content = (FrameworkElement)list.ItemTemplate.LoadContent();
                    content.DataContext = item;
                    yield return "  " + index++ + ": " + string.Join("  ", Texts(content));
                }
            }
            foreach (object child in children)
                foreach (string text in Texts(child))
                    yield return text;
        }
    }
}

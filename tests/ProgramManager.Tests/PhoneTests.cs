/*
 * Each test drives the phone app end to end on its own copy of the device tree. The constructor
 * copies the device folder into a fresh temporary root, clears App's static view model and empties
 * isolated storage. The test then starts the app on that root, sends touch commands such as "tap
 * AppList 0" and checks the page shown, the view model and the files under the root. Local maps
 * the phone's backslash paths into the copy, and Output captures what one touch writes to the
 * console.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using PhoneHost;
using Xunit;

// App.ViewModel and Native are process-wide, as on the phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProgramManager.Tests
{
    public class PhoneTests : IDisposable
    {
        /// <summary>
        /// Product IDs in braces, as they appear in folder names under Applications\Install and
        /// Applications\Data; the model's product ID fields are compared with the braces trimmed.
        /// </summary>
        private const string NotePad = "{3F2A8C1E-5B7D-4E9A-A1C3-2D4E6F8A0B1C}";
        private const string UnitConverter = "{7C9E1B42-0D3F-4A6B-8E2C-5F1A9D7B3E60}";
        /// <summary>
        /// A random name under the temporary folder, so each test instance gets its own root;
        /// Dispose deletes it with everything in it.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>A fresh copy of stubs/device, no view model and an empty store, as in a new process.</summary>
        public PhoneTests()
        {
            string device = Path.Combine(AppContext.BaseDirectory, "device");
            foreach (string file in Directory.GetFiles(device, "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to the device folder, so the copy has the same
                // layout under the root.
                string copy = Path.Combine(this.root, Path.GetRelativePath(device, file));
                // File.Copy does not create missing folders, so each file's folder is made first.
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Sets the private static viewModel field to null through reflection, so items added
            // by an earlier test do not remain in it.
            typeof(App).GetField("viewModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // .NET keeps the first isolated storage folder for the process: here, one under the
            // tests' own folder, emptied for each test.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", AppContext.BaseDirectory);
            // Removes the store's contents, so backups written by an earlier test cannot satisfy
            // or break the checks on the Backup folder.
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
        }

        public void Dispose()
        {
            Directory.Delete(this.root, true);
        }

        private string Local(string phonePath)
        {
            // For example, \Applications\Install\X becomes root/Applications/Install/X; the
            // leading separator is trimmed because Path.Combine would drop root before a rooted
            // second path.
            return Path.Combine(this.root, phonePath.Replace('\\', '/').TrimStart('/'));
        }

        private static PhoneApplicationPage Page(App app)
        {
            return (PhoneApplicationPage)((PhoneApplicationFrame)app.RootVisual).Content;
        }

        private static string Output(App app, string line)
        {
            // The console writer is put back in finally, even if the touch throws, so later output
            // does not go into a discarded StringWriter.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Phone.Touch(app, line);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void DetailsPage_ShowsTheIndexedItemWithItsTileAndActions()
        {
            // This test builds App directly rather than through Phone.Start, so the root is given
            // by the environment variable before the constructor runs.
            Environment.SetEnvironmentVariable("PHONE_ROOT", this.root);
            App app = new App();
            string path = @"\Applications\Install\" + NotePad + @"\Install";
            // Its path keeps a literal {0} instead of a product ID, and the second navigation
            // below expects this item to have no tile path and no tile.
            App.ViewModel.AppItems.Add(new AppModel { AppTitle = "No Manifest", Path = @"\Applications\Install\{0}\Install" });
            App.ViewModel.AppItems.Add(new AppModel { AppTitle = "Note Pad", Type = 3, Path = path });

            app.RootFrame.Navigate(new Uri("/DetailsPage.xaml?Index=1", UriKind.Relative));

            PhoneApplicationPage page = Page(app);
            Assert.Same(App.ViewModel.AppItems[1], page.DataContext);
            // Type 3 is expected to appear as the text "3".
            Assert.Equal(new[] { "Note Pad", "3", path }, new[] { "AppTitleText", "TypeContentText", "PathContentText" }.Select(name => ((TextBlock)page.FindName(name)).Text));
            Assert.Equal(path + @"\Background.png", App.ViewModel.AppItems[1].TilePath);
            Assert.Equal(new[] { "Launch", "Backup", "Pack", "Remove" }, page.ApplicationBar.Buttons.Select(button => button.Text));

            app.RootFrame.Navigate(new Uri("/DetailsPage.xaml?Index=0", UriKind.Relative));

            Assert.Equal("No Manifest", ((TextBlock)Page(app).FindName("AppTitleText")).Text);
            Assert.Null(App.ViewModel.AppItems[0].TilePath);
            Assert.Null(App.ViewModel.AppItems[0].Tile);
        }

        [Fact]
        public void Start_ListsTheInstalledAppsInTheDatabaseOrder()
        {
            File.Delete(Local(@"\Applications\Install\" + NotePad + @"\Install\ApplicationIcon.png"));
            App app = Phone.Start(this.root);

            Assert.IsType<MainPage>(Page(app));
            Assert.Same(App.ViewModel.AppItems, ((ListBox)Page(app).FindName("AppList")).ItemsSource);
            Assert.Equal(new[] { "Note Pad", "Unit Converter", "Weather Board" }, App.ViewModel.AppItems.Select(item => item.AppTitle));
            AppModel app1 = App.ViewModel.AppItems[1];
            string path = @"\Applications\Install\" + UnitConverter + @"\Install";
            // The last value expects InstallDate to be the install folder's last write time,
            // formatted by ToString in the current culture.
            Assert.Equal(
                new object[] { 2UL, UnitConverter.Trim('{', '}'), "Chen Tools", "Chen Tools Ltd.", "2.0.1.0", "Converts lengths, weights and temperatures.", "_default", path, path + @"\Background.png", Directory.GetLastWriteTime(Local(@"\Applications\Install\" + UnitConverter)).ToString() },
                new object[] { app1.AppID, app1.strProductID, app1.Author, app1.Publisher, app1.Version, app1.Description, app1.DefaultTask, app1.Path, app1.TilePath, app1.InstallDate });
            Assert.Equal(new[] { false, true, true }, App.ViewModel.AppItems.Select(item => item.Icon != null));
            Assert.Empty(App.ViewModel.DataItems);
        }

        [Fact]
        public void Launch_StartsTheAppByItsUri()
        {
            App app = Phone.Start(this.root);
            // AppList's items are App.ViewModel.AppItems in database order, so index 0 is Note
            // Pad, 1 is Unit Converter and 2 is Weather Board.
            Phone.Touch(app, "tap AppList 0");

            Assert.Contains("Launching app://" + NotePad + "/_default: Note Pad", Output(app, "tap Launch"));
        }

        [Fact]
        public void Backup_CopiesTheAppDataAndListsTheBackup()
        {
            App app = Phone.Start(this.root);
            Phone.Touch(app, "tap AppList 0");
            Phone.Touch(app, "tap Backup");
            Phone.Touch(app, "back");

            DataModel backup = Assert.Single(App.ViewModel.DataItems);
            Assert.StartsWith("Note Pad_", backup.Name);
            Assert.Equal(NotePad.Trim('{', '}'), backup.ProductID);
            Assert.False(string.IsNullOrEmpty(backup.Date));
            // The backup's phone path is mapped into the root; the copy should hold exactly the
            // two data files, compared in sorted order.
            Assert.Equal(new[] { "notes.txt", "settings.xml" }, Directory.GetFiles(Local(backup.Path)).Select(Path.GetFileName).OrderBy(name => name));
        }

        [Fact]
        public void Backup_OfAnAppWithoutData_FailsAndWritesNoDescription()
        {
            App app = Phone.Start(this.root);
            // Weather Board is the app this test treats as having no data folder to back up.
            Phone.Touch(app, "tap AppList 2");

            Assert.Contains("Backup Failed!", Output(app, "tap Backup"));
            // The failed backup must leave no Backup folder in isolated storage, which the
            // constructor's Remove had emptied.
            Assert.False(IsolatedStorageFile.GetUserStoreForApplication().DirectoryExists("Backup"));
        }

        [Fact]
        public void Pack_CopiesTheInstalledFiles()
        {
            App app = Phone.Start(this.root);
            Phone.Touch(app, "tap AppList 1");
            Phone.Touch(app, "tap Pack");

            // Compares the sorted file names of the install folder with those of the package
            // folder named after the app's title.
            Assert.Equal(
                Directory.GetFiles(Local(@"\Applications\Install\" + UnitConverter + @"\Install")).Select(Path.GetFileName).OrderBy(name => name),
                Directory.GetFiles(Local(@"\My Documents\ProgramManager\Package\Unit Converter")).Select(Path.GetFileName).OrderBy(name => name));
        }

        /// <summary>Also the start's rebuild of the list, without the app, once its folder is gone.</summary>
        [Fact]
        public void Remove_UninstallsTheAppAndTheListIsRebuiltWithoutIt()
        {
            App app = Phone.Start(this.root);
            Phone.Touch(app, "tap AppList 0");
            Phone.Touch(app, "tap Remove");

            // Both the install folder and the data folder of the removed app must be gone from the
            // root.
            Assert.False(Directory.Exists(Local(@"\Applications\Install\" + NotePad)));
            Assert.False(Directory.Exists(Local(@"\Applications\Data\" + NotePad)));
            Assert.IsType<MainPage>(Page(app));
            Assert.Equal(new[] { "Unit Converter", "Weather Board" }, App.ViewModel.AppItems.Select(item => item.AppTitle));
        }
    }
}

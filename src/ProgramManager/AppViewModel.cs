/*
 * Holds the app-wide lists of installed applications and backup entries that the pages bind to. It
 * also holds flags that tell pages whether each list must be rebuilt. Both Reload flags start
 * true, so the first visit loads data, and DetailsPage sets them true again after a backup or
 * removal.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml.Linq;
using NativeLib;

namespace ProgramManager
{
    public class AppViewModel:INotifyPropertyChanged
    {
        public AppViewModel()
        {
            this.AppItems = new ObservableCollection<AppModel>();
            this.DataItems = new ObservableCollection<DataModel>();

            this.AppItemsReload = true;
            this.DataItemsReload = true;
        }

        public ObservableCollection<AppModel> AppItems { get; private set; }
        public ObservableCollection<DataModel> DataItems { get; private set; }

        public bool AppItemsReload;
        public bool DataItemsReload;

        /// <summary>
        /// The AppModel and DataModel constructors read these flags once, so a change affects only
        /// items created afterward.
        /// </summary>
        public bool IsMultiAppViewMode = false;
        public bool IsMultiDataViewMode = false;

        /// <summary>
        /// Rebuilds AppItems from the phone's database of installed applications. The native
        /// GetEDBApplication call fails past the last record, which ends the loop; Path is set
        /// last, since its setter reads the app's manifest for TilePath.
        /// </summary>
        public void LoadAppItems()
        {
            INativeInterface INative = Native.CallInterface();
            this.AppItems.Clear();
            INative.OpenEDBApplication();
            try
            {
                while (true)
                {
                    EDBApplication Application = new EDBApplication();
                    INative.GetEDBApplication(ref Application);
                    this.AppItems.Add(new AppModel()
                    {
                        AppID = Application.AppID,
                        ProductID = Application.ProductID,
                        Type = Application.Type,
                        Flags = Application.Flags,
                        ftInstallDate = Application.InstallDate,
                        AppTitle = Application.AppTitle,
                        Publisher = Application.Publisher,
                        Author = Application.Author,
                        Version = Application.Version,
                        DefaultTask = Application.DefaultTask,
                        IconPath = Application.IconPath,
                        Description = Application.Description,
                        Path = Application.Path
                    });
                }
            }
            catch (COMException)
            {
            }
            finally
            {
                INative.CloseEDBApplication();
            }
        }

        /// <summary>
        /// Rebuilds DataItems from the backup descriptions, Backup\NAME.xml in the app's isolated
        /// storage, that ProgramIO.Backup writes.
        /// </summary>
        public void LoadDataItems()
        {
            this.DataItems.Clear();
            using (IsolatedStorageFile Store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!Store.DirectoryExists("Backup"))
                    return;
                foreach (string FileName in Store.GetFileNames(Path.Combine("Backup", "*.xml")))
                {
                    string DescPath = Path.Combine("Backup", FileName);
                    using (IsolatedStorageFileStream Stream = Store.OpenFile(DescPath, FileMode.Open))
                    {
                        XElement Desc = XElement.Load(Stream);
                        this.DataItems.Add(new DataModel()
                        {
                            Name = (string)Desc.Element("Name"),
                            ProductID = (string)Desc.Element("ProductID"),
                            Date = (string)Desc.Element("Date"),
                            Path = (string)Desc.Element("Path"),
                            DescPath = DescPath
                        });
                    }
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

/*
 * Holds the app-wide lists of installed applications and backup entries that the pages bind to. It
 * also holds flags that tell pages whether each list must be rebuilt. Both Reload flags start
 * true, so the first visit loads data, and DetailsPage sets them true again after a backup or
 * removal.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.IO.IsolatedStorage;
using System.Windows;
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
        public bool IsMultiAppViemMode = false;
        public bool IsMultiDataViemMode = false;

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

/*
 * Bindable model for one backup entry, holding its name, file path, description path, product ID
 * and date as strings for list binding. Every setter raises PropertyChanged only when the new
 * value differs. Checkbox visibility is fixed from the view model's multi-select flag when the
 * item is built.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace ProgramManager
{
    public class DataModel : INotifyPropertyChanged
    {
        public DataModel()
        {
            // Reading App.ViewModel creates the shared view model if nothing has touched it yet;
            // items built before the flag changes keep their old visibility.
            if (App.ViewModel.IsMultiDataViewMode)
                this._IsCheckBoxVisibility = Visibility.Visible;
            else
                this._IsCheckBoxVisibility = Visibility.Collapsed;

            // New entries always start unchecked, so selection is not carried over when the list
            // is rebuilt with new objects.
            this._IsChecked = false;
        }

        #region IsMultiDataViewMode
        private Visibility _IsCheckBoxVisibility;
        public Visibility IsCheckBoxVisibility
        {
            get
            {
                return this._IsCheckBoxVisibility;
            }
            set
            {
                if (value != this._IsCheckBoxVisibility)
                {
                    this._IsCheckBoxVisibility = value;
                    NotifyPropertyChanged("IsCheckBoxVisibility");
                }
            }
        }
        private bool _IsChecked;
        public bool IsChecked
        {
            get
            {
                return this._IsChecked;
            }
            set
            {
                if (value != this._IsChecked)
                {
                    this._IsChecked = value;
                    NotifyPropertyChanged("IsChecked");
                }
            }
        }
        #endregion

        private string _Name;
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // The comparison is ordinal string equality, so setting the same name again raises
                // no event.
                if (value != this._Name)
                {
                    this._Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }
        
        private string _Path;
        public string Path
        {
            get
            {
                return this._Path;
            }
            set
            {
                if (value != this._Path)
                {
                    this._Path = value;
                    NotifyPropertyChanged("Path");
                }
            }
        }

        private string _DescPath;
        public string DescPath
        {
            get
            {
                return this._DescPath;
            }
            set
            {
                if (value != this._DescPath)
                {
                    this._DescPath = value;
                    NotifyPropertyChanged("DescPath");
                }
            }
        }

        /// <summary>
        /// Kept as text, unlike AppModel, which stores a Guid and formats it through strProductID.
        /// </summary>
        string _ProductID;
        public string ProductID
        {
            get
            {
                return _ProductID;
            }
            set
            {
                if (value != _ProductID)
                {
                    _ProductID = value;
                    NotifyPropertyChanged("ProductID");
                }
            }
        }

        /// <summary>
        /// Stored as ready-made text, so any date formatting must happen before assignment.
        /// </summary>
        private string _Date;
        public string Date
        {
            get
            {
                return this._Date;
            }
            set
            {
                if (value != this._Date)
                {
                    this._Date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // 建立 [NotifyPropertyChanged] 提供可在值變更時更新控制項。
        private void NotifyPropertyChanged(String propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }            
}

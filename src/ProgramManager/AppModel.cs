/*
 * Bindable model for one installed application, holding its manifest fields, identifiers and
 * images for the list and details pages. Setting Path reads the folder's WMAppManifest.xml through
 * the native interface in two passes, first for the size and then for the bytes. It then scans the
 * manifest for BackgroundImageURI to fill TilePath. Icon and Tile are decoded through application
 * resources on first read and then cached. Each instance fetches the shared native interface in
 * its constructor, so the COM library is registered when the first item is built.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using NativeLib;
using System.Windows;
using System.IO;
using System.Xml;

namespace ProgramManager
{
    public class AppModel : INotifyPropertyChanged
    {
        INativeInterface INative;

        public AppModel()
        {
            this.INative = Native.CallInterface();

            #region IsMultiAppViewMode
            // Checkbox visibility follows the view model's multi-select flag at creation; later
            // switches must be pushed through IsCheckBoxVisibility.
            if (App.ViewModel.IsMultiAppViewMode)
                this._IsCheckBoxVisibility = Visibility.Visible;
            else
                this._IsCheckBoxVisibility = Visibility.Collapsed;
            this._IsChecked = false;
            #endregion
        }

        #region IsMultiAppViewMode
        private Visibility _IsCheckBoxVisibility;
        public Visibility IsCheckBoxVisibility
        {
            get
            {
                return this._IsCheckBoxVisibility;
            }
            set
            {
                // Like the other setters, this raises PropertyChanged only on an actual change, so
                // assigning the same value again refreshes no binding.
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

        private string _AppTitle;
        public string AppTitle
        {
            get
            {
                return this._AppTitle;
            }
            set
            {
                if (value != this._AppTitle)
                {
                    this._AppTitle = value;
                    NotifyPropertyChanged("AppTitle");
                }
            }
        }

        private string _Publisher;
        public string Publisher
        {
            get
            {
                return this._Publisher;
            }
            set
            {
                if (value != this._Publisher)
                {
                    this._Publisher = value;
                    NotifyPropertyChanged("Publisher");
                }
            }
        }

        private string _Author;
        public string Author
        {
            get
            {
                return this._Author;
            }
            set
            {
                if (value != this._Author)
                {
                    this._Author = value;
                    NotifyPropertyChanged("Author");
                }
            }
        }

        private string _Version;
        public string Version
        {
            get
            {
                return this._Version;
            }
            set
            {
                if (value != this._Version)
                {
                    this._Version = value;
                    NotifyPropertyChanged("Version");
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
                // The manifest is read again only when Path changes; assigning the same path
                // leaves TilePath as it was.
                if (value != this._Path)
                {
                    this._Path = value;
                    NotifyPropertyChanged("Path");

                    // The first call passes a null buffer so the native read reports the manifest
                    // length in size; the second fills a buffer of exactly that length.
                    uint size = 0;
                    try
                    {
                        this.INative.W32ReadFile(_Path + @"\WMAppManifest.xml", null, ref size);//get file size
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        // On a read failure the message is written and the setter returns with
                        // Path already set and notified, but TilePath unchanged.
                        return;
                    }
                    byte[] temp = new byte[size];
                    try
                    {
                        this.INative.W32ReadFile(_Path + @"\WMAppManifest.xml", temp, ref size);//get file content
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        return;
                    }
               
                    Stream stream_temp = new MemoryStream(temp);
                    XmlReader reader = XmlReader.Create(stream_temp);
                    // Each BackgroundImageURI element overwrites TilePath, so the last one wins;
                    // its inner text is appended to the folder, so Path Apps\X and Background.png
                    // give Apps\X\Background.png.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (reader.Name.Equals("BackgroundImageURI"))
                            {
                                TilePath = _Path + "\\" + reader.ReadInnerXml();
                            }                                
                        }
                    }

                    stream_temp.Close();
                }
            }
        }

        private string _Description;
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if (value != this._Description)
                {
                    this._Description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }
        
        /// <summary>
        /// Plain fields with no change notification; values derived from them, such as strProductID
        /// and InstallDate, are not refreshed in bindings when these change.
        /// </summary>
        public ulong AppID;
        public uint Flags;
        public UInt16 Type { get; set; }
        public string DefaultTask;
        public Guid ProductID;
        /// <summary>
        /// Uses the Guid's default hyphenated text in upper case, so a value printed as
        /// 0a1b2c3d-... appears as 0A1B2C3D-....
        /// </summary>
        public string strProductID
        {
            get
            {
                return this.ProductID.ToString().ToUpper();
            }
        }
        /// <summary>
        /// A Windows file time in 100-nanosecond intervals, which InstallDate converts to local
        /// time and formats with the current culture.
        /// </summary>
        public long ftInstallDate;

        public string InstallDate
        {
            get
            {
                return DateTime.FromFileTime(this.ftInstallDate).ToString();
            }
        }

        private string _IconPath;
        public string IconPath
        {
            get
            {
                return this._IconPath;
            }
            set
            {
                if (this._IconPath != value)
                {
                    this._IconPath = value.StartsWith("file://") ? value.Substring("file://".Length) : value;
                }
            }
        }
        private BitmapImage _Icon;
        public BitmapImage Icon
        {
            get
            {
                // Decoded once on first read; a later IconPath change does not replace the cached
                // image.
                if (this._Icon == null)
                {
                    this._Icon = LoadBitmap(this._IconPath);
                }
                return _Icon;
            }
        }

        /// <summary>
        /// Filled by the Path setter from the manifest; it stays null when no BackgroundImageURI
        /// element is found.
        /// </summary>
        public string TilePath;
        private BitmapImage _Tile;
        public BitmapImage Tile
        {
            get
            {
                if (this._Tile == null)
                {
                    this._Tile = LoadBitmap(this.TilePath);
                }
                return _Tile;
            }
        }
        #region Function
        /// <summary>
        /// Resolves the path as a relative URI through Application.GetResourceStream and decodes
        /// the image synchronously from that stream with SetSource, then closes the stream. No
        /// image (null) where there is no path or no such resource.
        /// </summary>
        public BitmapImage LoadBitmap(string BitmapFilePath)
        {
            if (BitmapFilePath == null)
            {
                return null;
            }
            System.Windows.Resources.StreamResourceInfo sr = App.GetResourceStream(new Uri(BitmapFilePath, UriKind.Relative));
            if (sr == null)
            {
                return null;
            }
            BitmapImage BIM = new BitmapImage();
            using (Stream stream = sr.Stream)
            {
                BIM.SetSource(stream);
            }

            return BIM;
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        // 建立 [NotifyPropertyChanged] 提供可在值變更時更新控制項。
        private void NotifyPropertyChanged(String propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }            
}

/*
 * Carries out DetailsPage's actions on one installed application through the native interface:
 * launching it, copying its data into a backup folder under My Documents, copying its installed
 * files into a package folder, and uninstalling it. A backup's description is kept in this app's
 * isolated storage as Backup\NAME.xml, which AppViewModel reads into DataItems. A failing native
 * call is caught, its message written, and reported as false.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Linq;
using NativeLib;

namespace ProgramManager
{
    public class ProgramIO
    {
        INativeInterface INative;

        public ProgramIO()
        {
            this.INative = Native.CallInterface();
        }

        public bool Launch(AppModel AppItem)
        {
            return Call(() => this.INative.W32LaunchSessionByUri("app://{" + AppItem.strProductID + "}/" + AppItem.DefaultTask));
        }

        /// <summary>
        /// The backup is named after the app's title and the time, TITLE_yyyyMMddHHmmss; its
        /// description is written only once the copy has succeeded.
        /// </summary>
        public bool Backup(AppModel AppItem)
        {
            DateTime Now = DateTime.Now;
            string Name = AppItem.AppTitle + "_" + Now.ToString("yyyyMMddHHmmss");
            string BackupPath = @"\My Documents\ProgramManager\Backup\" + Name;
            return Call(() =>
            {
                this.INative.W32CopyDirectory(@"\Applications\Data\{" + AppItem.strProductID + @"}\Data\IsolatedStore", BackupPath);

                using (IsolatedStorageFile Store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    Store.CreateDirectory("Backup");
                    using (IsolatedStorageFileStream Stream = Store.CreateFile(Path.Combine("Backup", Name + ".xml")))
                    {
                        new XElement("Backup",
                            new XElement("Name", Name),
                            new XElement("ProductID", AppItem.strProductID),
                            new XElement("Date", Now.ToString()),
                            new XElement("Path", BackupPath)).Save(Stream);
                    }
                }
            });
        }

        public bool Package(AppModel AppItem)
        {
            return Call(() => this.INative.W32CopyDirectory(AppItem.Path, @"\My Documents\ProgramManager\Package\" + AppItem.AppTitle));
        }

        public bool Remove(AppModel AppItem)
        {
            return Call(() => this.INative.AppBeginUninstall(AppItem.ProductID));
        }

        /// <summary>
        /// Runs the work; a failing call is caught, its message written, and reported as false.
        /// </summary>
        private static bool Call(Action Work)
        {
            try
            {
                Work();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
            return true;
        }
    }
}

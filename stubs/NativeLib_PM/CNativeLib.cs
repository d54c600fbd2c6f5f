/*
 * Stands in for the native COM library NativeLib_PM.dll, compiled into NativeLib in place of the
 * COM class. It acts on the folder that the environment variable PHONE_ROOT names, which stands
 * for the phone's file system: \Applications\Install\{GUID}\Install is that path under the folder.
 * The database of installed apps is read from their WMAppManifest.xml files. A failing call
 * throws, as the failing native call does; members that no code calls throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;

namespace NativeLib
{
    public class CNativeLib : INativeInterface
    {
        private List<EDBApplication> applications;
        private int next;

        /// <summary>The folder under PHONE_ROOT that a phone path such as \My Documents\x names.</summary>
        private static string Local(string phonePath)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("PHONE_ROOT"), phonePath.Replace('\\', '/').TrimStart('/'));
        }

        private static XElement Manifest(string folder)
        {
            return XDocument.Load(Path.Combine(Local(@"\Applications\Install"), folder, "Install", "WMAppManifest.xml")).Root.Element("App");
        }

        /// <summary>One record per installed app's manifest, in the order of the folder names.</summary>
        public void OpenEDBApplication()
        {
            this.applications = new List<EDBApplication>();
            this.next = 0;
            foreach (string folder in Directory.GetDirectories(Local(@"\Applications\Install")).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (!File.Exists(Path.Combine(Local(@"\Applications\Install"), folder, "Install", "WMAppManifest.xml")))
                    continue;
                XElement app = Manifest(folder);
                this.applications.Add(new EDBApplication
                {
                    AppID = (ulong)this.applications.Count + 1,
                    ProductID = new Guid((string)app.Attribute("ProductID")),
                    InstallDate = Directory.GetLastWriteTimeUtc(Local(@"\Applications\Install\" + folder)).ToFileTimeUtc(),
                    AppTitle = (string)app.Attribute("Title"),
                    Publisher = (string)app.Attribute("Publisher"),
                    Author = (string)app.Attribute("Author"),
                    Version = (string)app.Attribute("Version"),
                    DefaultTask = (string)app.Descendants("DefaultTask").First().Attribute("Name"),
                    Path = @"\Applications\Install\" + folder + @"\Install",
                    IconPath = "file:///Applications/Install/" + folder + "/Install/" + (string)app.Element("IconPath"),
                    Description = (string)app.Attribute("Description"),
                });
            }
        }

        public void GetEDBApplication(ref EDBApplication Application)
        {
            if (this.next >= this.applications.Count)
                throw new COMException("No more applications.");
            Application = this.applications[this.next++];
        }

        public void CloseEDBApplication()
        {
            this.applications = null;
        }

        /// <summary>With a null buffer, Length is set to the file's size; else the buffer is filled.</summary>
        public void W32ReadFile(string FilePath, byte[] Data, ref UInt32 Length)
        {
            byte[] content = File.ReadAllBytes(Local(FilePath));
            if (Data != null)
                Array.Copy(content, Data, Math.Min(Data.Length, content.Length));
            Length = (UInt32)content.Length;
        }

        /// <summary>Copies the folder with its subfolders, overwriting what is there.</summary>
        public void W32CopyDirectory(string SrcPath, string DstPath)
        {
            string source = Local(SrcPath), target = Local(DstPath);
            if (!Directory.Exists(source))
                throw new DirectoryNotFoundException("No such folder: " + SrcPath);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
            Directory.CreateDirectory(target);
        }

        /// <summary>Starts app://{GUID}/TASK: prints the URI and the title of the app it starts.</summary>
        public void W32LaunchSessionByUri(string Uri)
        {
            Guid product = new Guid(Uri.Substring("app://".Length).Split('/')[0]);
            Console.WriteLine("Launching " + Uri + ": " + (string)Manifest("{" + product.ToString().ToUpper() + "}").Attribute("Title"));
        }

        /// <summary>Deletes the app's install and data folders, so that it leaves the database.</summary>
        public void AppBeginUninstall(Guid ProductId)
        {
            string folder = "{" + ProductId.ToString().ToUpper() + "}";
            Directory.Delete(Local(@"\Applications\Install\" + folder), true);
            if (Directory.Exists(Local(@"\Applications\Data\" + folder)))
                Directory.Delete(Local(@"\Applications\Data\" + folder), true);
        }

        public void LoadResString(string dllPath, UInt32 resId, StringBuilder resString, Int32 length) { throw new NotSupportedException(); }
        public void RegGetDWORD(HKEY hKey, string lpSubKey, string lpValueName, out UInt32 Value) { throw new NotSupportedException(); }
        public void RegSetDWORD(HKEY hKey, string lpSubKey, string lpValueName, UInt32 Value) { throw new NotSupportedException(); }
        public void RegGetString(HKEY hKey, string lpSubKey, string lpValueName, StringBuilder Value) { throw new NotSupportedException(); }
        public void RegSetString(HKEY hKey, string lpSubKey, string lpValueName, string Value) { throw new NotSupportedException(); }
        public void W32CopyFile(string SrcFile, string DstFile) { throw new NotSupportedException(); }
        public void W32MoveFile(string SrcFile, string DstFile) { throw new NotSupportedException(); }
        public void W32DeleteFile(string FilePath) { throw new NotSupportedException(); }
        public void W32DeleteDirectory(string Path) { throw new NotSupportedException(); }
        public void W32WriteFile(string FilePath, byte[] Data, UInt32 Length) { throw new NotSupportedException(); }
        public void W32ShellExecuteEx(string FileName) { throw new NotSupportedException(); }
        public void RemoveCert(string FilePath) { throw new NotSupportedException(); }
        public void RemoveCerts(string DirPath) { throw new NotSupportedException(); }
    }
}

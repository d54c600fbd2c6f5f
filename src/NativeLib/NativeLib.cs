/*
 * Declares the managed view of a native COM component: a sequential struct mirroring a native
 * application record, the Windows registry root handles, and an IUnknown-based interface for
 * reading application records, registry values, resource strings, file and directory operations,
 * shell launches and certificate removal. GetEDBApplication fills a caller-supplied EDBApplication
 * by reference.
 */
using System.Runtime.InteropServices;
using System;
using System.Text;

namespace NativeLib
{
    /// <summary>
    /// Sequential layout keeps fields in declaration order, so the order and types must match the
    /// native record exactly, or every later field is read at the wrong offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct EDBApplication
    {
        public UInt64 AppID;
        public Guid ProductID;
        public UInt16 Type;
        public UInt32 Flags;
        public Int64 InstallDate;
        /// <summary>
        /// ByValTStr embeds a fixed buffer of SizeConst UTF-16 characters, which gives the struct a
        /// fixed size; longer text is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string AppTitle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Publisher;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Author;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DefaultTask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string Path;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string IconPath;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string Description;
    }

    /// <summary>
    /// These are the Windows predefined registry root handle values.
    /// </summary>
    public enum HKEY : uint
    {
        CLASSES_ROOT = 0x80000000,
        CURRENT_USER = 0x80000001,
        LOCAL_MACHINE = 0x80000002,
        USERS = 0x80000003,
    }

    /// <summary>
    /// Slots in an IUnknown interface follow declaration order, so members must not be reordered or
    /// removed. Void methods without PreserveSig raise a failing HRESULT as an exception.
    /// </summary>
    [ComImport, Guid("CB0D28CC-AC72-4D51-BD72-857D0684BC56"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INativeInterface
    {
        void OpenEDBApplication();
        void GetEDBApplication(ref EDBApplication Application);
        void CloseEDBApplication();
        /// <summary>
        /// A StringBuilder is passed as a writable buffer, so its capacity must be set before the
        /// call.
        /// </summary>
        void LoadResString(string dllPath, UInt32 resId, StringBuilder resString, Int32 length);
        void RegGetDWORD(HKEY hKey, string lpSubKey, string lpValueName, out UInt32 Value);
        void RegSetDWORD(HKEY hKey, string lpSubKey, string lpValueName, UInt32 Value);
        void RegGetString(HKEY hKey, string lpSubKey, string lpValueName, StringBuilder Value);
        void RegSetString(HKEY hKey, string lpSubKey, string lpValueName, string Value);
        void W32CopyFile(string SrcFile, string DstFile);
        void W32MoveFile(string SrcFile, string DstFile);
        void W32DeleteFile(string FilePath);
        void W32CopyDirectory(string SrcPath, string DstPath);
        void W32DeleteDirectory(string Path);
        /// <summary>
        /// The caller allocates Data. [Out] copies it back after the call, and Length is passed by
        /// reference so the callee can change it.
        /// </summary>
        void W32ReadFile(string FilePath, [Out, MarshalAs(UnmanagedType.LPArray)] byte[] Data, ref UInt32 Length);
        void W32WriteFile(string FilePath, [In, MarshalAs(UnmanagedType.LPArray)] byte[] Data, UInt32 Length);
        void AppBeginUninstall(Guid ProductId);
        void W32ShellExecuteEx(string FileName);
        void W32LaunchSessionByUri(string Uri);
        void RemoveCert(string FilePath);
        void RemoveCerts(string DirPath);
    }
}

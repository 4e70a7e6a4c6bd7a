/*
 * Wraps Windows calls used for the report: the shell's type description for a file, the short 8.3
 * form of a path, and the file's owner as a SID and as an account name. The two owner methods read
 * only the owner part of the file's security data. Each returns an empty string when GetOwner
 * throws.
 */
using System;
using System.Runtime.InteropServices;

class Utils
{

    // *********************************************************************
    //
    // GetTypeName obtains the file type from the Windows API
    //
    // *********************************************************************
    #region Get Type Name

    [DllImport("shell32.dll", SetLastError = false, CharSet = CharSet.Ansi)]
    public static extern IntPtr SHGetFileInfo(string pszPath,
                                              uint dwFileAttributes,
                                              ref SHFILEINFO psfi,
                                              uint cbSizeFileInfo,
                                              uint uFlags);

    /// <summary>
    /// Flag asking SHGetFileInfo to fill szTypeName with the file's type description.
    /// </summary>
    public const uint SHGFI_TYPENAME = 0x000000400;

    /// <summary>
    /// Contains information about a file object. 
    /// </summary>
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;

        /// <summary>
        /// Fixed-length character buffers of 260 and 80 characters, matching the native layout, so
        /// that Marshal.SizeOf reports the size the API expects.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    /// <summary>
    /// Returns a string from Windows OS describing the specified file's type. 
    /// </summary>
    /// <param name="sFileName">the filename</param>
    /// <returns>a file type description</returns>
    public static string GetTypeName(string sFileName)
    {
        SHFILEINFO SHFI = new SHFILEINFO();
        // Passes the struct's marshalled size, which tells the API how much of the buffer it may
        // fill; the method returns whatever ends up in szTypeName.
        SHGetFileInfo(sFileName, 0, ref SHFI, (uint)Marshal.SizeOf(SHFI), SHGFI_TYPENAME);
        return SHFI.szTypeName;
    }
    #endregion

    // *********************************************************************
    //
    // Get short file name
    //
    // *********************************************************************
    #region Get short file name

    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern uint GetShortPathName(
        string longPath,
        [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder ShortPath,
        uint bufferSize);

    public static string GetShortFileName(string sLongFileName)
    {
        // A 256-character buffer whose capacity is passed as its size. If nothing is written, the
        // result is an empty string, which ShowFileInfo hides.
        System.Text.StringBuilder ShortPath = new System.Text.StringBuilder(256);
        GetShortPathName(sLongFileName, ShortPath, (uint)ShortPath.Capacity);
        return ShortPath.ToString();
    }
    #endregion

    // *********************************************************************
    //
    // Get file owner
    //
    // *********************************************************************

    #region Get file owner

    public static string GetFileOwnerSID(string sFileName)
    {
        // The FileSecurity is created outside the try, so only failures of GetOwner itself turn
        // into an empty string.
        System.Security.AccessControl.FileSecurity FileSecurity = new System.Security.AccessControl.FileSecurity(sFileName, System.Security.AccessControl.AccessControlSections.Owner);
        try
        {
            // Looks the type up by name; asking for SecurityIdentifier gives the SID in text form,
            // such as S-1-5-18.
            return FileSecurity.GetOwner(Type.GetType("System.Security.Principal.SecurityIdentifier")).Value;
        }
        catch
        {
            return "";
        }
    }

    public static string GetFileOwnerName(string sFileName)
    {
        System.Security.AccessControl.FileSecurity FileSecurity = new System.Security.AccessControl.FileSecurity(sFileName, System.Security.AccessControl.AccessControlSections.Owner);
        try
        {
            // Asking for NTAccount translates the owner SID into a DOMAIN\User style name; a
            // failed translation ends in the catch and yields an empty string.
            return FileSecurity.GetOwner(Type.GetType("System.Security.Principal.NTAccount")).Value;
        }
        catch
        {
            return "";
        }
    }
    #endregion
}

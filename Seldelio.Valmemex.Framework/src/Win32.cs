/*
 * Declares the shell32 SHGetFileInfo import and flag values for fetching a file's icon; callers OR
 * the flags into uFlags.
 */
using System;
using System.Runtime.InteropServices;



namespace Seldelio.Valmemex.Framework
{
    #region Win32 API Dll Imports

    class Win32
    {
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        public static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            ref SHFILEINFO psfi,
            uint cbSizeFileInfo,
            uint uFlags);

        public const uint SHGFI_ICON = 0x000000100;     // get icon
        /// <summary>
        /// Large is zero, so it applies whenever the small flag is absent.
        /// </summary>
        public const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        public const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
    }

    #endregion //Win32 API Dll Imports
}

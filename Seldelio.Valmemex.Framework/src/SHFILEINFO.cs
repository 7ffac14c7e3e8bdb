using System;
using System.Runtime.InteropServices;

namespace Seldelio.Valmemex.Framework
{
    #region Win32 API Structures

    /// <summary>
    /// The shell's SHFILEINFO, filled by Win32.SHGetFileInfo. CharSet.Ansi matches that
    /// declaration, which uses the default (ANSI) character set: 340 bytes of text follow the
    /// three numbers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    #endregion //Win32 API Structures
}

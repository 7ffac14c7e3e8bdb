using System.Runtime.InteropServices;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// Skips the runtime security stack walk on each native call.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// The Unicode W entry point makes nSize count characters; SetLastError enables
        /// Marshal.GetLastWin32Error. The library is named "kernel32" as Windows finds it: Mono's own
        /// configuration sends "KERNEL32.DLL" to its runtime, which lacks the profile functions.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnString, int nSize, string lpFilename);

        /// <summary>
        /// Writes a key to an ini file, creating the file and the section when they are missing.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileStringW", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);
    }
}

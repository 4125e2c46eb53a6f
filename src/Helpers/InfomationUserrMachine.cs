using System;
using System.Runtime.InteropServices;            
using System.Security.Principal;

namespace VelveLor.Helpers
{
    /// <summary>
    /// WTS class
    /// </summary>
    public static class InfomationUserrMachine
    {
        #region Constants

        /// <summary>
        /// WTSQuerySessionInformation
        /// </summary>
        private enum WTS_INFO_CLASS
        {
            /// <summary>
            /// The numeric value has to match the native WTS_INFO_CLASS ordinal for WTSUserName.
            /// </summary>
            WTSUserName = 5
        };

        /// <summary>
        /// Win32 KERNEL32.DLL 
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern int WTSGetActiveConsoleSessionId();

        /// <summary>
        /// Win32 WTSAPI32.DLL
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        private static extern bool WTSQuerySessionInformation(
            IntPtr hServer,
            int sessionId,
            WTS_INFO_CLASS wtsInfoClass,
            out IntPtr ppBuffer,
            out int pBytesReturned);

        /// <summary>
        /// Win32 WTSAPI32.DLL.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pointer);


        #endregion

        /// <summary>
        /// Get current machine name
        /// </summary>
        /// <returns></returns>
        public static string GetMachine()
        {          
            return System.Environment.MachineName;
        }

        /// <summary>
        /// Get user machin name
        /// </summary>
        /// <returns></returns>
        public static string GetUserMachine()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// Get active Login information
        /// </summary>
        /// <returns></returns>
        public static string GetActiveUser()
        {
         
            // This is the physical console session, so a remote-desktop user is not the one
            // reported.
            var sessionId = WTSGetActiveConsoleSessionId();
            IntPtr buf;
            int strLen;
            // strLen is in bytes including the terminator, so a value of 1 or less means the user
            // name is empty.
            if (WTSQuerySessionInformation(IntPtr.Zero, sessionId, WTS_INFO_CLASS.WTSUserName, out buf, out strLen))
            {
                // This is read as ANSI to match the non-Unicode import, and the buffer is freed
                // only after copying, empty name or not. When the query fails, nothing was
                // allocated to free.
                string result = strLen > 1 ? Marshal.PtrToStringAnsi(buf) : null;
                WTSFreeMemory(buf);
                if (result != null)
                    return result;
            }
            return "No Active User Found";
        }
    }
}

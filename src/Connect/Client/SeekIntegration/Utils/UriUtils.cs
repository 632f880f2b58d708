/*
 * Reports network availability through the Windows wininet InternetGetConnectedState call. The
 * flags the call returns are only used to receive the result.
 */
using System;
using System.Runtime.InteropServices;

namespace Connect.Client.SeekIntegration.Utils
{
    class UriUtils
    {
        [DllImport("wininet", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref ConnectionStatusEnum flags, int dw);

        /// <summary>
        /// Indicates if a network connection is available
        /// </summary>
        /// <returns>True if available</returns>
        public static bool IsInternetAccessible()
        {
            ConnectionStatusEnum status = new ConnectionStatusEnum();
            // Returns the native call's boolean result. The connection-type bits written into
            // status are discarded, and 0 is passed as the reserved argument.
            return InternetGetConnectedState(ref status, 0);
        }

        /// <summary>
        /// Represents the various connection statuses possible
        /// </summary>
        [Flags]
        private enum ConnectionStatusEnum : int
        {
            /// <summary>
            /// Bit values the native call can combine in its flags output, e.g. 0x2 | 0x4 for a LAN
            /// connection through a proxy.
            /// </summary>
            INTERNET_CONNECTION_MODEM = 0x1,
            INTERNET_CONNECTION_LAN = 0x2,
            INTERNET_CONNECTION_PROXY = 0x4,
            INTERNET_RAS_INSTALLED = 0x10,
            INTERNET_CONNECTION_OFFLINE = 0x20,
            INTERNET_CONNECTION_CONFIGURED = 0x40
        }
    }
}

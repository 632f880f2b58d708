/*
 * Declares the status values used by Seek integration and a two-state connection switch.
 */
namespace Connect.Client.SeekIntegration.Currency
{
    public enum SeekStatusEnum
    {
        /// <summary>
        /// None is 0, so it is the default for an unset field.
        /// </summary>
        None,
        Checking,
        InvalidPath,
        UserDoesNotHaveRWPerms,
        InvalidURI,
        WatchedYes,
        WatchedNo,
        WatchedUnknown
    }

    public enum ConnectionStatus
    {
        Enabled,
        Disabled
    }

}

/*
 * Plain data holder for an error's code, message and description strings.
 */
namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    class SeekAPIError
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public string Description { get; set; }
    }
}

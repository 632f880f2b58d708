/*
 * Constant property keys for SEEK thumbnail and link values.
 */
namespace Connect.Client.SeekIntegration.Utils
{
    public class Properties
    {
        public const string ThumbnailProperty = "seek.thumbnail";
        public const string HrefProperty = "seek.href";
    }
}

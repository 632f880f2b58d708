/*
 * Lazily reads the access and secret keys from SeekConfiguration and caches them in static fields.
 * Each getter calls the configuration again whenever its cached value is null or empty.
 */
using Connect.Client.SeekIntegration.Configuration;

namespace Connect.Client.SeekIntegration.Utils
{
    public class SecurityUtils
    {
        #region Properties
        static string m_accessKey;
        static string m_secretKey;
        #endregion
        public static string GetAccessKey()
        {
            // A key that comes back empty is not cached, so the next call reads the configuration
            // again.
            if (string.IsNullOrEmpty(m_accessKey))
            {
                m_accessKey = _getAccessKey();
            }
            return m_accessKey;
        }

        static string _getAccessKey()
        {
            return SeekConfiguration.Instance.AccessKey;            
        }

        public static string GetSecretKey()
        {
            if (string.IsNullOrEmpty(m_secretKey))
            {
                m_secretKey = _getSecretKey();
            }
            return m_secretKey;
        }

        static string _getSecretKey()
        {
            return SeekConfiguration.Instance.SecretKey;            
        }
    }
}

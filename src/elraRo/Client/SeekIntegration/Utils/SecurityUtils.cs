/*
 * Supplies the service access and secret keys from SeekConfiguration, reading each key once and
 * caching it in a static field for the whole process.
 */
using System;
using Connect.Client.SeekIntegration.Configuration;

namespace elraRo.Client.SeekIntegration.Utils
{
    public class SecurityUtils
    {
        static string m_accessKey;
        static string m_secretKey;

        /// <summary>
        /// A null or empty key does not count as cached, so each call reads the configuration again
        /// until a non-empty value comes back.
        /// </summary>
        public static string GetAccessKey()
        {
            if (String.IsNullOrEmpty(m_accessKey))
            {
                m_accessKey = _getAccessKey();
            }

            return m_accessKey;
        }

        static String _getAccessKey()
        {
            return SeekConfiguration.Instance.AccessKey;
        }

        public static string GetSecretKey()
        {
            if (String.IsNullOrEmpty(m_secretKey))
            {
                m_secretKey = _getSecretKey();
            }    
            return m_secretKey;
        }

        static String _getSecretKey()
        {
            return SeekConfiguration.Instance.SecretKey;
        }
    }
}

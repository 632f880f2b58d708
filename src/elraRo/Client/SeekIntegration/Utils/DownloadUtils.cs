/*
 * Builds the folder path for an entry's downloaded content. The root comes from the Seek content
 * provider's settings or a fixed default, and the folder name is made from the entry's title and
 * id with separator and invalid path characters removed.
 */
using System;
using System.IO;
using ContentProviderViewModel.Currency;
using elraRo.Client.SeekIntegration.Currency;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;

namespace elraRo.Client.SeekIntegration.Utils
{
    public class DownloadUtils
    {
        #region Properties
        static String DEFAULT_DOWNLOAD_PATH = @"C:\temp\Seek";

        /// <summary>
        /// Caps only the title part of the folder name; the id is always appended in full.
        /// </summary>
        static int MAX_PRODUCT_NAME_DOWNLOAD_PATH_LENGTH = 24;

        /// <summary>
        /// Looks up the provider registered as "Seek" on every read. The fixed default is used when
        /// that provider is missing, is not a Seek, or has a DownloadPath that is null or empty as
        /// text.
        /// </summary>
        internal static string DownloadRootPath
        {
            get
            {
                IContentProvider contentProvider = ContentProviderViewModel.ViewModel.Instance.GetContentProviderInAdminListById("Seek");
                
                Seek localContentProvider = contentProvider as Seek;
                if (localContentProvider != null && localContentProvider.DownloadPath != null && !String.IsNullOrEmpty(localContentProvider.DownloadPath.ToString()))                
                    return localContentProvider.DownloadPath.ToString();
                return DEFAULT_DOWNLOAD_PATH;                         
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A blank title gives root\&lt;id&gt;. Otherwise the sanitized title is cut to 24
        /// characters and joined to the id with an underscore: title " Hex Bolt " and id "42" give
        /// root\Hex Bolt_42. Truncation happens after sanitizing, so the limit counts only the
        /// characters that are kept.
        /// </summary>
        internal static String GetDownloadLocation(Entry entry)
        {
            string destFolderPath = DownloadRootPath;
            if (String.IsNullOrEmpty(entry.Title.Trim()))
                destFolderPath = Path.Combine(destFolderPath, Sanitize(entry.Id));
            else
            {
                string entryDisplayName = Sanitize(entry.Title.Trim());
                if (entryDisplayName.Length > MAX_PRODUCT_NAME_DOWNLOAD_PATH_LENGTH)
                {
                    entryDisplayName = entryDisplayName.Substring(0, MAX_PRODUCT_NAME_DOWNLOAD_PATH_LENGTH);
                }
                destFolderPath = Path.Combine(destFolderPath, entryDisplayName + "_" + Sanitize(entry.Id));
            }

            return destFolderPath;
        }

        /// <summary>
        /// Strips both kinds of slash, the path-list separator and the volume separator, then every
        /// character Path.GetInvalidFileNameChars reports. The result holds no directory or volume
        /// separators.
        /// </summary>
        static String Sanitize(String input)
        {
            String ret = input;

            ret = ret.Replace(System.IO.Path.AltDirectorySeparatorChar.ToString(), String.Empty);
            ret = ret.Replace(System.IO.Path.DirectorySeparatorChar.ToString(), String.Empty);
            ret = ret.Replace(System.IO.Path.PathSeparator.ToString(), String.Empty);
            ret = ret.Replace(System.IO.Path.VolumeSeparatorChar.ToString(), String.Empty);

            char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
            foreach (char c in invalidChars)
            {
                ret = ret.Replace(c.ToString(), "");
            }

            return ret;
        }
        #endregion
    }
}

/*
 * Supplies helpers for the SEEK client. These are string constants for command categories and an
 * entity class, comparers that sort Entry rows in a DataGrid by the clicked column, and a filter
 * that keeps links whose type is in the configured supported list. DownloadUtils finds the
 * download root by reading a global XML configuration file, which it creates on first use. It then
 * adds a per-entry subfolder built from the sanitized title and Id. Every configuration value
 * passes through ExpandEnvironmentVariables, so the static SettingsManager must be assigned before
 * any path is resolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls;
using Connect.Client.ClientContract;
using Connect.Client.Utilities;
using Connect.Client.SeekIntegration.Currency;
using Connect.Client.SeekIntegration.Resources;
using Connect.Client.SeekIntegration.Controls;
using Connect.Client.SeekIntegration.ViewModels;

using System.Xml;
using System.Xml.Serialization;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Configuration;
using Connect.Client.ProviderFramework.Currency.FrameworkInterfaces;
namespace Connect.Client.SeekIntegration.Utils
{
    public class CommandActionCategories
    {
        public const string Download = "Download";
        public const string Explore = "Explore";
        public const string ViewOnSite = "ViewOnSite";
    }
    /// Controls comparison of two DataGridRows in the data grid.. 
    /// To use it, call the constructor before passing them to Sort()
    internal class CustomGridSort : IComparer
    {
        public delegate int TwoArgDelegate(Entry arg1, Entry arg2);
        /// <summary>
        /// Set by the CustomCompare override while the base constructor runs. Compare invokes it
        /// directly.
        /// </summary>
        protected TwoArgDelegate m_compare;
        /// Constructor
        /// Direction to sort
        /// Instance of the column sorted on
        public CustomGridSort(
            System.ComponentModel.ListSortDirection direction,
            DataGridColumn column)
        {
            // This virtual call runs the derived override before the derived constructor body, so
            // an override may only use its arguments. The base version throws, so only subclasses
            // can be constructed.
            CustomCompare(direction, column);
        }

        protected virtual void CustomCompare(
            System.ComponentModel.ListSortDirection direction,
            DataGridColumn column)
        {
            throw new NotSupportedException();
        }

        #region IComparer members

        /// <summary>
        /// Casts both items to Entry; any other item type throws InvalidCastException.
        /// </summary>
        int IComparer.Compare(object x, object y)
        {
            return m_compare.Invoke((Entry)x, (Entry)y);
        }

        #endregion
    }

    internal class SeekHomeCustomGridSort : CustomGridSort
    {
        public SeekHomeCustomGridSort(
            System.ComponentModel.ListSortDirection direction,
            DataGridColumn column)
            : base(direction, column)
        {
        }

        protected override void CustomCompare(
            System.ComponentModel.ListSortDirection direction,
            DataGridColumn column)
        {
            // Multiplying a comparison by dir reverses the order. For example, "A".CompareTo("B")
            // gives -1 ascending and 1 descending.
            int dir =
                direction == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;
            // The header is cast to string and matched against localized resource text. Any column
            // whose header is not exactly one of these strings falls to the else branch.
            if ((string)column.Header == Connect.Client.SeekIntegration.Resources.Resources.SeekHomeTitleColumnText)
            {
                m_compare = delegate(Entry a, Entry b)
                {
                    // Sort on description string
                    int compareResult = a.Title.CompareTo(b.Title) * dir;
                    if(compareResult !=0)
                        return compareResult;
                    // Ties on Title fall back to Link when a's Link is non-empty, then to hash
                    // codes. The hash fallback is not multiplied by dir, so its order is the same
                    // in both directions.
                    if(!String.IsNullOrEmpty(a.Link))
                        return a.Link.CompareTo(b.Link) * dir;
                    return a.GetHashCode().CompareTo(b.GetHashCode());
                };
            }
            else if ((string)column.Header == Connect.Client.SeekIntegration.Resources.Resources.SeekHomeCategoryColumnText)
            {
                m_compare = delegate(Entry a, Entry b)
                {
                    // Orders by Group.DisplayName first, then Title, Link and hash code. Each
                    // tie-breaker is used only when a's value for it is non-empty.
                    int compareResult = a.Group.DisplayName.CompareTo(b.Group.DisplayName)*dir;
                    if(compareResult!=0)
                        return compareResult;
                    if (!String.IsNullOrEmpty(a.Title))
                        return a.Title.CompareTo(b.Title) * dir;
                    if (!String.IsNullOrEmpty(a.Link))
                        return a.Link.CompareTo(b.Link) * dir;
                    return a.GetHashCode().CompareTo(b.GetHashCode());
                };
            }
            else
            {
                // An unrecognized column makes every pair compare equal.
                m_compare = delegate(Entry a, Entry b)
                {
                    return 0;
                };
            }
        }
    }

    internal class SeekProductsCustomGridSort : CustomGridSort
    {
        public SeekProductsCustomGridSort(
            System.ComponentModel.ListSortDirection direction,
            DataGridColumn column)
            : base(direction, column)
        {
        }

        protected override void CustomCompare(
            System.ComponentModel.ListSortDirection direction,
            DataGridColumn column)
        {
            int dir =
                direction == System.ComponentModel.ListSortDirection.Ascending ? 1 : -1;
            // These comparisons use a single key with no tie-breaker, so rows with equal keys are
            // left in whatever order the sort produces.
            if ((string)column.Header == Resources.Resources.ProductDetailsViewDescriptionColumnName)
            {
                m_compare = delegate(Entry a, Entry b)
                {                    
                    return a.Title.CompareTo(b.Title) * dir;
                };
            }
            else if ((string)column.Header == Resources.Resources.ManufacturerColumnHeader)
            {
                m_compare = delegate(Entry a, Entry b)
                {
                    return a.Item.Manufacturer.CompareTo(b.Item.Manufacturer) * dir;
                };
            }
            else if ((string)column.Header == Resources.Resources.NumberOfFilesColumnHeader)
            {
                m_compare = delegate(Entry a, Entry b)
                {
                    // Sorts by how many supported links each entry has, e.g. 3 files after 1 when
                    // ascending.
                    return a.SupportedLinks.Count.CompareTo(b.SupportedLinks.Count) * dir;
                };
            }
            else
            {
                m_compare = delegate(Entry a, Entry b)
                {
                    return 0;
                };
            }
        }
    }

    public class Entities
    {
        public const string EntityClassProduct = "seek.product";
    }

    public class FileUtils
    {
        public static List<Link> GetSupportedFiles(List<Link> files)
        {
            // Null input returns null and an empty list returns an empty list. Matches go into a
            // new list and the input is not modified.
            if (files == null)
                return null;
            List<Link> supportedFiles = new List<Link>();
            foreach (Link file in files)
            {
                // Type is lower-cased before the lookup, and a link whose Type is null throws
                // here.
                if (SeekConfiguration.Instance.SupportedFileTypes.Contains(file.Type.ToLower()))
                {
                    supportedFiles.Add(file);
                }
            }
            return supportedFiles;
        }
    }

    class DownloadUtils
    {
        #region Constants and Fields
        /// <summary>
        /// Used only when the resolved root's FullName is empty. The string is not expanded here.
        /// </summary>
        private static string DEFAULT_DOWNLOAD_PATH = @"%TEMP%/SEEK";
        private static int MAX_PRODUCT_NAME_DOWNLOAD_PATH_LENGTH = 24;
        #endregion

        #region Properties
        internal static ISettingsManager SettingsManager { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Unique Download location for each SEEK product based on Title and ID
        /// </summary>
        internal static String GetDownloadLocation(Entry entry)
        {
            String downloadLoc = GetDownloadLocation().FullName;

            if (String.IsNullOrEmpty(downloadLoc))
                downloadLoc = DEFAULT_DOWNLOAD_PATH;

            // Title must not be null. When it is blank after trimming, the folder is named from
            // the sanitized Id alone.
            if (String.IsNullOrEmpty(entry.Title.Trim()))
            {
                downloadLoc = Path.Combine(downloadLoc, Sanitize(entry.Id));
            }
            else
            {
                // Truncation happens after sanitizing. For example, title "Desk/Lamp" with Id "42"
                // becomes "DeskLamp", which is within the 24-character limit, giving the folder
                // "DeskLamp_42".
                String title = Sanitize(entry.Title.Trim());
                if (title.Length > MAX_PRODUCT_NAME_DOWNLOAD_PATH_LENGTH)
                    title = title.Substring(0, MAX_PRODUCT_NAME_DOWNLOAD_PATH_LENGTH);
                downloadLoc = Path.Combine(downloadLoc, title + "_" + Sanitize(entry.Id));
            }
            return downloadLoc;
        }

        internal static DirectoryInfo GetDownloadLocation()
        {
            // Returned when the global configuration file cannot be located, written or read.
            DirectoryInfo defaultLocation = new DirectoryInfo(SeekConfiguration.Instance.DownLoadPath);
            FileInfo config = SeekGlobalConfigurationFile();
            if (config == null)
                return defaultLocation;

            if (!config.Exists)
            {
                // On first run this writes a file whose single property holds the expanded
                // DefaultFileDownloadLocation. The expansion runs outside the try, so its
                // exceptions reach the caller.
                if (!WriteSeekGlobalConfigurationFile(config,
                                                      SeekConfigPropertyValue("DefaultFileDownloadLocation")))
                    return defaultLocation;
            }

            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs or entities referenced by the file are not
                // fetched during Load.
                doc.XmlResolver = null;
                doc.Load(config.FullName);
                SeekGlobalConfiguration cfg = null;

                using (XmlNodeReader read = new XmlNodeReader(doc.DocumentElement))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(SeekGlobalConfiguration));
                    cfg = (SeekGlobalConfiguration)ser.Deserialize(read);
                }

                if (cfg != null)
                {
                    if ((cfg.Properties != null) && (cfg.Properties.Length > 0))
                    {
                        string propkey = SeekConfigPropertyValue("GlobalConfigFile_FileDownloadLocationKey");
                        foreach (SeekGlobalConfigurationProperty property in cfg.Properties)
                        {
                            // The key is compared case-insensitively, and the first property with
                            // that name and a non-empty value wins. Its value is expanded and the
                            // directory is created if it is missing.
                            if ((String.Compare(propkey, property.Name, true) == 0) && !String.IsNullOrEmpty(property.Value))
                            {
                                defaultLocation = new DirectoryInfo(ExpandEnvironmentVariables(property.Value));
                                if (!defaultLocation.Exists)
                                    defaultLocation.Create();
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
                /* Do nothing.  defaultLocation will be returned */
            }
            // Any failure in load, deserialize, expand or create ends here. If Create failed, the
            // configured directory object was already assigned and is what gets returned.
            return defaultLocation;
        }

        internal static string SeekConfigPropertyValue(string propKey)
        {
            // The raw configuration value is expanded. Empty or unresolved values throw from
            // ExpandEnvironmentVariables.
            string configPropValue = SeekConfiguration.Instance.GetPropertyValue(propKey);

            return ExpandEnvironmentVariables(configPropValue);
        }

        private static string ExpandEnvironmentVariables(string path)
        {
            if (String.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            // SettingsManager must be assigned before any path is resolved.
            if (SettingsManager == null)
                throw new InvalidOperationException("SettingsManager");
            string result = SettingsManager.ExpandReplacementVariables(path);
            // Any '%' left after expansion is treated as an unresolved variable, so a value
            // containing a literal '%' is rejected too.
            if (result.Contains("%"))
                throw new InvalidOperationException("ExpandReplacementVariables:" + result);
            return result;
        }

        internal static FileInfo SeekGlobalConfigurationFile()
        {
            //property must exist. see SeekConfiguration object. 
            string globalConfigFileKey = "GlobalConfigFile";
            FileInfo cfgFile = null;
            try
            {
                // Any exception, such as an empty value, a missing SettingsManager or an invalid
                // path, leaves cfgFile null. Callers take null to mean the default location
                // applies.
                cfgFile = new FileInfo(
                    SeekConfigPropertyValue(globalConfigFileKey));
            }
            catch (System.Exception) { /* In the case the path is invalid*/ }
            return cfgFile;
        }

        internal static bool WriteSeekGlobalConfigurationFile(FileInfo cfgFile,
            String seekDownloadLocationPropertyValue)
        {
            try
            {
                // Creates the parent directory if needed. The StreamWriter below overwrites any
                // existing file.
                if (!Directory.Exists(cfgFile.DirectoryName))
                    Directory.CreateDirectory(cfgFile.DirectoryName);

                SeekGlobalConfiguration cfg = new SeekGlobalConfiguration();
                cfg.Properties = new SeekGlobalConfigurationProperty[1];
                cfg.Properties[0] = new SeekGlobalConfigurationProperty();
                cfg.Properties[0].Name = SeekConfigPropertyValue("GlobalConfigFile_FileDownloadLocationKey");
                cfg.Properties[0].Value = seekDownloadLocationPropertyValue;
                XmlSerializer serializer = new XmlSerializer(cfg.GetType());
                using (TextWriter writer = new StreamWriter(cfgFile.FullName))
                {
                    serializer.Serialize(writer, cfg);
                }
            }
            catch (System.Exception)
            {
                // Any failure returns false, including a null cfgFile.
                return false;
            }
            return true;
        }
        #region Utilities

        static string Sanitize(string input)
        {
            string output = input;
            // Separator and invalid characters are removed rather than replaced, so "a/b:c"
            // becomes "abc". Null input throws.
            output = output.Replace(Path.AltDirectorySeparatorChar.ToString(), string.Empty);
            output = output.Replace(Path.DirectorySeparatorChar.ToString(), string.Empty);
            output = output.Replace(Path.PathSeparator.ToString(), string.Empty);
            output = output.Replace(Path.VolumeSeparatorChar.ToString(), string.Empty);

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                output = output.Replace(c.ToString(), "");
            }
            return output;
        }
        #endregion // Utilities

        #endregion
    }
}

/*
 * Builds one process-wide settings object for the catalogue search client. Initialize must run
 * first: it stores the config file name and builds the single instance. That instance's
 * constructor sets built-in defaults, points SeekConfigurationSection at the same file, and then
 * lets any settings, quick links and product libraries found there override those defaults.
 * Instance only hands back that object, and each later successful Initialize replaces it.
 */
using System;
using System.Configuration;
using System.Collections.Generic;

namespace elraRo.Client.SeekIntegration.Configuration
{
    public class SeekConfiguration
    {
        #region Member Variables
        /// <summary>
        /// Shared by Initialize and the guard in Instance; an empty value means no usable file name
        /// has been stored.
        /// </summary>
        private static string m_cfgFileName = string.Empty;
        private static SeekConfiguration m_instance;  
        #endregion

        #region Public Methods
        /// <summary>
        /// A null or empty name throws and leaves any earlier instance in place, but Instance then
        /// throws anyway because the stored name is now empty.
        /// </summary>
        public static void Initialize(string cfgFileName)
        {
            m_cfgFileName = cfgFileName;
            if (string.IsNullOrEmpty(m_cfgFileName))
            {
                throw new Exception("A config file name must be supplied.");
            }
            m_instance = new SeekConfiguration(m_cfgFileName);
        }

        public static SeekConfiguration Instance
        {
            get
            {
                // Both checks are needed because Initialize can fail after storing the name, or
                // never be called at all.
                if (String.IsNullOrEmpty(m_cfgFileName) || m_instance == null)
                {
                    throw new Exception("SeekConfiguration.Initialize() must be called first and supplied a config file.");
                }
                return m_instance;
            }
        }
        #endregion

        #region Private Methods
        private SeekConfiguration(string cfgFileName)
        {
            // These defaults stay in effect whenever the section is null or lacks the matching
            // setting.
            SupportedFileTypes = new string[] {
                "application/dwg", 
                "application/dwt"
            };
            SearchPageSize = 20;
            RootUrl = "http://seek.autodesk.com";
            SearchApiUrl = "/api/search/v1/lite/xml?q=";
            ProductApiUrl = "/api/product/v1/pa/xml?uri=";
            FeedApiUrl = "/api/feed/v1/atom10/xml?feedName=";
            SearchWebUrl = "/search?q=";
            AccessKey = "YOUR_ACCESS_KEY";
            SecretKey = "YOUR_SECRET_KEY";

            // Points the section at the file passed to Initialize before its Instance is read on
            // the next line.
            SeekConfigurationSection.ConfigFileName = cfgFileName;
            SeekConfigurationSection section = SeekConfigurationSection.Instance;
            if (section != null)
            {
                SettingElementCollection setting = section.SettingElementCollection;
                // Only these five keys can override defaults, so SearchApiUrl, ProductApiUrl,
                // FeedApiUrl and SearchWebUrl always keep their built-in values.
                var supportedFileTypes = "SupportedFileTypes";
                var searchPageSize = "SearchPageSize";
                var rootUrl = "RootUrl";
                var accessKey = "AccessKey";
                var secretKey = "SecretKey";
                if (setting != null)
                {
                    if (setting[supportedFileTypes] != null)
                    {
                        // Comma-separated list where empty pieces are dropped but spaces are kept,
                        // so "a, ,b" yields "a", " " and "b".
                        SupportedFileTypes = setting[supportedFileTypes].Value.Split(new char[] { ',' },
                            StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (setting[searchPageSize] != null)
                    {
                        // int.Parse throws on a non-numeric value, which stops construction and
                        // makes Initialize fail.
                        SearchPageSize = int.Parse(setting[searchPageSize].Value);
                    }
                    if (setting[rootUrl] != null)
                    {
                        RootUrl = setting[rootUrl].Value;
                    }
                    if (setting[accessKey] != null)
                    {
                        AccessKey = setting[accessKey].Value;
                    }
                    if (setting[secretKey] != null)
                    {
                        SecretKey = setting[secretKey].Value;
                    }
                }
                QuickLinkElementCollection quickLinks = section.QuickLinkElementCollection;
                // With no entries the dictionary is never created, so QuickLinks stays null rather
                // than empty.
                if (quickLinks != null && quickLinks.Count > 0)
                {
                    QuickLinks = new Dictionary<string, string>();
                    foreach (EntryElement element in quickLinks)
                    {
                        // Dictionary.Add throws on a repeated Title, which fails the whole
                        // construction.
                        QuickLinks.Add(element.Title, element.Link);
                    }
                }
                ProductLibraryElementCollection productLibraries = section.ProductLibraryElementCollection;
                if (productLibraries != null && productLibraries.Count > 0)
                {
                    // Follows the same rules as quick links: the property stays null when there
                    // are no entries, and a duplicate title throws.
                    ProductLibaries = new Dictionary<string, string>();
                    foreach (EntryElement element in productLibraries)
                    {
                        ProductLibaries.Add(element.Title, element.Link);
                    }
                }
                    
            }
        }

        /// <summary>
        /// Reads the key straight from the section on every call and returns an empty string when
        /// the key is absent; it never sees the defaults set in the constructor.
        /// </summary>
        public string GetPropertyValue(string key)
        {
            string value = String.Empty;
            if (SeekConfigurationSection.Instance.SettingElementCollection[key] != null)
            {
                value = SeekConfigurationSection.Instance.SettingElementCollection[key].Value;
            }
            return value;
        }

        #endregion

        #region Public Properties
        public string[] SupportedFileTypes { get; private set; }
        public int SearchPageSize { get; private set; }
        /// <summary>
        /// RootUrl is the only property with a public setter, so callers can change it after
        /// loading.
        /// </summary>
        public string RootUrl { get; set; }
        public string SearchApiUrl { get; private set; }
        public string ProductApiUrl { get; private set; }
        public string FeedApiUrl { get; private set; }
        public string SearchWebUrl { get; private set; }
        public string AccessKey { get; private set; }
        public string SecretKey { get; private set; }
        public Dictionary<string, string> QuickLinks { get; private set; }
        public Dictionary<string, string> ProductLibaries { get; private set; } 
        #endregion
    }
}

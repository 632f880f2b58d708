using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;

namespace Connect.Client.SeekIntegration.Configuration
{
    public class SeekConfiguration
    {
        private static string m_cfgFileName = string.Empty;
        private static SeekConfiguration m_instance;

        /// <summary>
        /// Initialize with Provider configuration file  path
        /// </summary>
        /// <param name="cfgFileName"> Provider config file path</param>
        public static void Initialize(string cfgFileName)
        {
            m_cfgFileName = cfgFileName;

            if (String.IsNullOrEmpty(m_cfgFileName))
                throw new ArgumentNullException("cfgFileName");

            m_instance = new SeekConfiguration(m_cfgFileName);
        }

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static SeekConfiguration Instance
        {
            get
            {
                if (string.IsNullOrEmpty(m_cfgFileName) || m_instance == null)
                {
                    throw new InvalidOperationException("Initialize");
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Private constructor, initialize parameters by reading from configuration file
        /// </summary>
        /// <param name="cfgFileName">configuration file, such as SeekProviderConfiguration.xml</param>
        private SeekConfiguration(string cfgFileName)
        {
            this.SupportedFileTypes = new[] {"application/dwg", "application/dwt"};

            this.SearchPageSize = 20;

            this.RootUrl = "http://seek.autodesk.com";

            string locale = Connect.Shared.ResourcesAndLocale.ApplicationCulture.CurrentUICulture.Replace("-", "_");
            
            this.SearchApiUrl = String.Format("/api/search/v1/lite/xml?lc={0}&q=", locale);
            this.SearchApiUrl_NoLocale = "/api/search/v1/lite/xml?q=";
            this.ProductApiUrl = String.Format("/api/product/v1/pa/xml?lc={0}&uri=", locale);
            this.FeedApiUrl = String.Format("/api/feed/v1/atom10/xml?lc={0}&feedName=", locale);
            this.SearchWebUrl = String.Format("/search?lc={0}&q=", locale);
            this.AccessKey = "YOUR_ACCESS_KEY";
            this.SecretKey = "YOUR_SECRET_KEY";

            SeekConfigurationSection.ConfigFileName = cfgFileName;
            SeekConfigurationSection section = SeekConfigurationSection.Instance;

            if (section != null)
            {
                // import updatable settings from project provider config file                                                                                            
                SettingElementCollection settings = section.SettingElementCollection;

                if (settings != null)
                {
                    if (settings["SupportedFileTypes"] != null)
                        this.SupportedFileTypes = settings["SupportedFileTypes"].Value.Split(
                                                                                                                        new[] { ',' },
                                                                                                                        StringSplitOptions.RemoveEmptyEntries);

                    if (settings["SearchPageSize"] != null)
                        this.SearchPageSize = int.Parse(settings["SearchPageSize"].Value);

                    if (settings["RootUrl"] != null)
                        this.RootUrl = settings["RootUrl"].Value;

                    if (settings["AccessKey"] != null)
                        this.AccessKey = settings["AccessKey"].Value;

                    if (settings["SecretKey"] != null)
                        this.SecretKey = settings["SecretKey"].Value;

                    if (settings["GlobalConfigFile_FileDownloadLocationKey"] != null)
                        this.DownLoadPath = settings["GlobalConfigFile_FileDownloadLocationKey"].Value;
                }
         
                QuickLinkElementCollection QuickLinksCollection = section.QuickLinkElementCollection;
                if (QuickLinksCollection != null && QuickLinksCollection.Count > 0)
                {
                    this.QuickLinks = new Dictionary<String, String>();
                    foreach (EntryElement entry in QuickLinksCollection)
                    {
                        this.QuickLinks.Add(entry.Title, entry.Link);
                    }
                }

                ProductLibraryElementCollection ProductLibCollection = section.ProductLibraryElementCollection;
                if (ProductLibCollection != null && ProductLibCollection.Count > 0)
                {
                    this.ProductLibaries = new Dictionary<String, String>();
                    foreach (EntryElement entry in ProductLibCollection)
                    {
                        this.ProductLibaries.Add(entry.Title, entry.Link);
                    }
                }
            }
        }

        /// <summary>
        /// extracts property value from project config file
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value</returns>
        public string GetPropertyValue(string key)
        {
            string result = string.Empty;
            if (SeekConfigurationSection.Instance.SettingElementCollection[key] != null)
                result = SeekConfigurationSection.Instance.SettingElementCollection[key].Value;

            return result;
        }

        public string[] SupportedFileTypes { get; private set; }
        public int SearchPageSize { get; private set; }
        public string RootUrl { get; set; }
        public string SearchApiUrl { get; private set; }
        public string SearchApiUrl_NoLocale { get; private set; }
        public string ProductApiUrl { get; private set; }
        public string FeedApiUrl { get; private set; }
        public string SearchWebUrl { get; private set; }
        public string AccessKey { get; private set; }
        public string SecretKey { get; private set; }
        public string DownLoadPath { get; private set; }
        public Dictionary<string, string> QuickLinks { get; private set; }
        public Dictionary<string, string> ProductLibaries { get; private set; }
    }

#pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public partial class SeekGlobalConfiguration
    {

        private SeekGlobalConfigurationProperty[] propertiesField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Property", IsNullable = false)]
        public SeekGlobalConfigurationProperty[] Properties
        {
            get
            {
                return this.propertiesField;
            }
            set
            {
                this.propertiesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public partial class SeekGlobalConfigurationProperty
    {

        private string nameField;

        private string valueField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

#pragma warning restore 1591

}

namespace Connect.Client.SeekIntegration
{
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Strongly typed configuration file wrapper.
    /// </summary>
    public class SeekConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Default name of Seek configuration section name.        
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string SeekConfigurationSectionSectionName = @"ClientProvider/Autodesk.Seek";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string XmlnsPropertyName = @"xmlns";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string QuickLinkElementCollectionPropertyName = @"QuickLinks";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string ProductLibraryElementCollectionPropertyName = @"ProductLibraries";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string SettingElementCollectionPropertyName = @"Settings";

        /// <summary>
        /// Gets / sets the configuration file name.
        /// </summary>
        public static string ConfigFileName { get; set; }

        /// <summary>
        /// Return the singleton instance of this configuration class.        
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public static SeekConfigurationSection Instance
        {
            get
            {
                if (string.IsNullOrEmpty(SeekConfigurationSection.ConfigFileName))
                {
                    throw new ArgumentNullException("ConfigFileName");
                }

                string filePath = AppDomain.CurrentDomain.BaseDirectory + SeekConfigurationSection.ConfigFileName;

                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap { ExeConfigFilename = filePath };
                System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
                return (SeekConfigurationSection)configuration.GetSection(SeekConfigurationSectionSectionName);
            }
        }

        /// <summary>
        /// The Xmlns.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [ConfigurationProperty(XmlnsPropertyName, IsDefaultCollection = false, IsRequired = false, IsKey = false)]
        public string Xmlns
        {
            get
            {
                return (string)this[XmlnsPropertyName];
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the List of known Seek Quick Links.
        /// </summary>        
        [Description("The QuickLinkElementCollection.")]
        [ConfigurationProperty(QuickLinkElementCollectionPropertyName, IsDefaultCollection = false, IsRequired = false, IsKey = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public Connect.Client.SeekIntegration.QuickLinkElementCollection QuickLinkElementCollection
        {
            get
            {
                return (QuickLinkElementCollection)this[QuickLinkElementCollectionPropertyName];
            }
            set
            {
                this[QuickLinkElementCollectionPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the List of known ProductLibraryLinks.
        /// </summary>        
        [Description("The ProductLibraryElementCollection.")]
        [ConfigurationProperty(ProductLibraryElementCollectionPropertyName, IsDefaultCollection = false, IsRequired = false, IsKey = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public Connect.Client.SeekIntegration.ProductLibraryElementCollection ProductLibraryElementCollection
        {
            get
            {
                return (ProductLibraryElementCollection)this[ProductLibraryElementCollectionPropertyName];
            }
            set
            {
                this[ProductLibraryElementCollectionPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the List of key values pair which store the settings for seek.
        /// </summary>        
        [Description("The SettingElementCollection.")]
        [ConfigurationProperty(SettingElementCollectionPropertyName, IsDefaultCollection = false, IsRequired = false, IsKey = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public Connect.Client.SeekIntegration.SettingElementCollection SettingElementCollection
        {
            get
            {
                return (SettingElementCollection)this[SettingElementCollectionPropertyName];
            }
            set
            {
                this[SettingElementCollectionPropertyName] = value;
            }
        }
    }
}

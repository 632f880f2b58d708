using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;

namespace elraRo.Client.SeekIntegration
{
    public class SeekConfigurationSection : ConfigurationSection
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string SeekConfigurationSectionSectionName = "ClientProvider/Autodesk.Seek";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string XmlnsPropertyName = "xmlns";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string QuickLinkElementCollectionPropertyName = "QuickLinks";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string ProductLibraryElementCollectionPropertyName = "ProductLibraries";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string SettingElementCollectionPropertyName = "Settings";

        public SeekConfigurationSection()
        {
        }

        public static string ConfigFileName { get; set; }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public static SeekConfigurationSection Instance
        {
            get
            {
                if (string.IsNullOrEmpty(ConfigFileName))
                {
                    throw new Exception("A config file name must be supplied.");
                }

                string configPath = AppDomain.CurrentDomain.BaseDirectory + ConfigFileName;
                System.Configuration.Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(
                    new ExeConfigurationFileMap { ExeConfigFilename = configPath },
                    ConfigurationUserLevel.None);
                return (SeekConfigurationSection)configuration.GetSection(SeekConfigurationSectionSectionName);
            }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [ConfigurationProperty(XmlnsPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public string Xmlns
        {
            get { return (string)base[XmlnsPropertyName]; }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [Description("The QuickLinkElementCollection.")]
        [ConfigurationProperty(QuickLinkElementCollectionPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public QuickLinkElementCollection QuickLinkElementCollection
        {
            get { return (QuickLinkElementCollection)base[QuickLinkElementCollectionPropertyName]; }
            set { base[QuickLinkElementCollectionPropertyName] = value; }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [Description("The ProductLibraryElementCollection.")]
        [ConfigurationProperty(ProductLibraryElementCollectionPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public ProductLibraryElementCollection ProductLibraryElementCollection
        {
            get { return (ProductLibraryElementCollection)base[ProductLibraryElementCollectionPropertyName]; }
            set { base[ProductLibraryElementCollectionPropertyName] = value; }
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [Description("The SettingElementCollection.")]
        [ConfigurationProperty(SettingElementCollectionPropertyName, IsRequired = false, IsKey = false, IsDefaultCollection = false)]
        public SettingElementCollection SettingElementCollection
        {
            get { return (SettingElementCollection)base[SettingElementCollectionPropertyName]; }
            set { base[SettingElementCollectionPropertyName] = value; }
        }
    }
}

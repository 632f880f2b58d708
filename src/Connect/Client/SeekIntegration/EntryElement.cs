namespace Connect.Client.SeekIntegration
{
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entry element which holds the title and link for a quicklink
    /// </summary>
    public class EntryElement : ConfigurationElement
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string TitlePropertyName = @"Title";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string LinkPropertyName = @"Link";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>        
        [Description("The Title.")]
        [ConfigurationProperty(TitlePropertyName, IsDefaultCollection = false, IsRequired = true, IsKey = true)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public string Title
        {
            get
            {
                return (string)base[TitlePropertyName];
            }
            set
            {
                base[TitlePropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Link.
        /// </summary>        
        [Description("The Link.")]
        [ConfigurationProperty(LinkPropertyName, IsDefaultCollection = false, IsRequired = false, IsKey = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public string Link
        {
            get
            {
                return (string)base[LinkPropertyName];
            }
            set
            {
                base[LinkPropertyName] = value;
            }
        }
    }
}

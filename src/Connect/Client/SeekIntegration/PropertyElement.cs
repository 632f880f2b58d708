namespace Connect.Client.SeekIntegration
{
    using System.ComponentModel;
    using System.Configuration;
    using System.CodeDom.Compiler;

    /// <summary>
    /// The Key Property Element Area for storing a key vlaue pair of stuff
    /// </summary>
    public  class PropertyElement : ConfigurationElement
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string KeyPropertyName = @"Key";
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string ValuePropertyName = @"Value";

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }

        /// <summary>
        /// Gets or sets the Key.
        /// </summary>        
        [Description("The Key.")]
        [ConfigurationProperty(KeyPropertyName, IsDefaultCollection = false, IsRequired = true, IsKey = true)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public string Key
        {
            get
            {
                return (string)base[KeyPropertyName];
            }
            set
            {
                base[KeyPropertyName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>        
        [Description("The Value.")]
        [ConfigurationProperty(ValuePropertyName, IsDefaultCollection = false, IsRequired = false, IsKey = false)]
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public string Value
        {
            get
            {
                return (string)base[ValuePropertyName];
            }
            set
            {
                base[ValuePropertyName] = value;
            }
        }
    }
}

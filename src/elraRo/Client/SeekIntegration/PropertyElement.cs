namespace elraRo.Client.SeekIntegration
{
    using System.Configuration;
    using System.ComponentModel;
    
    public class PropertyElement : System.Configuration.ConfigurationElement
    {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string KeyPropertyName = "Key";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string ValuePropertyName = "Value";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [Description("The Key.")]
        [System.Configuration.ConfigurationPropertyAttribute(KeyPropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        public string Key {
            get {
                return ((string)(this[KeyPropertyName]));
            }
            set {
                this[KeyPropertyName] = value;
            }
        }
        
        [System.Configuration.ConfigurationPropertyAttribute(ValuePropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [Description("The Value.")]
        public string Value {
            get {
                return ((string)(this[ValuePropertyName]));
            }
            set {
                this[ValuePropertyName] = value;
            }
        }
    }
}

namespace elraRo.Client.SeekIntegration
{
    using System.Configuration;
    using System.ComponentModel;
    
    public class EntryElement : System.Configuration.ConfigurationElement
    {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string TitlePropertyName = "Title";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string LinkPropertyName = "Link";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
        
        [System.Configuration.ConfigurationPropertyAttribute(TitlePropertyName, IsRequired=true, IsKey=true, IsDefaultCollection=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [Description("The Title.")]
        public string Title {
            get {
                return ((string)(this[TitlePropertyName]));
            }
            set {
                this[TitlePropertyName] = value;
            }
        }
        
        [System.Configuration.ConfigurationPropertyAttribute(LinkPropertyName, IsRequired=false, IsKey=false, IsDefaultCollection=false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        [Description("The Link.")]
        public string Link {
            get {
                return ((string)(this[LinkPropertyName]));
            }
            set {
                this[LinkPropertyName] = value;
            }
        }
    }
}

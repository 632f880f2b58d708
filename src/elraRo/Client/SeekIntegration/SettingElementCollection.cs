namespace elraRo.Client.SeekIntegration
{
    using System.Configuration;
    [System.Configuration.ConfigurationCollectionAttribute(typeof(PropertyElement), AddItemName="Property", CollectionType=System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate)]
    public class SettingElementCollection : System.Configuration.ConfigurationElementCollection
    {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string PropertyElementPropertyName = "Property";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override System.Configuration.ConfigurationElementCollectionType CollectionType {
            get {
                return System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override string ElementName {
            get {
                return SettingElementCollection.PropertyElementPropertyName;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == SettingElementCollection.PropertyElementPropertyName);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override object GetElementKey(System.Configuration.ConfigurationElement element) {
            return ((PropertyElement)(element)).Key;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override System.Configuration.ConfigurationElement CreateNewElement() {
            return new PropertyElement();
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement this[int index] {
            get {
                return ((PropertyElement)(BaseGet(index)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement this[object Key] {
            get {
                return ((PropertyElement)(BaseGet(Key)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Add(PropertyElement Property) {
            this.BaseAdd(Property);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Remove(PropertyElement Property) {
            this.BaseRemove(this.GetElementKey(Property));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement GetItemAt(int index) {
            return ((PropertyElement)(BaseGet(index)));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement GetItemByKey(string Key) {
            return ((PropertyElement)(BaseGet(Key)));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    }
}

namespace elraRo.Client.SeekIntegration
{
    using System.Configuration;
    [System.Configuration.ConfigurationCollectionAttribute(typeof(EntryElement), AddItemName="Entry", CollectionType=System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate)]
    public class ProductLibraryElementCollection : System.Configuration.ConfigurationElementCollection
    {
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string EntryElementPropertyName = "Entry";
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override System.Configuration.ConfigurationElementCollectionType CollectionType {
            get {
                return System.Configuration.ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override string ElementName {
            get {
                return ProductLibraryElementCollection.EntryElementPropertyName;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override bool IsElementName(string elementName) {
            return (elementName == ProductLibraryElementCollection.EntryElementPropertyName);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override object GetElementKey(System.Configuration.ConfigurationElement element) {
            return ((EntryElement)(element)).Title;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override System.Configuration.ConfigurationElement CreateNewElement() {
            return new EntryElement();
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement this[int index] {
            get {
                return ((EntryElement)(BaseGet(index)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement this[object Title] {
            get {
                return ((EntryElement)(BaseGet(Title)));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Add(EntryElement Entry) {
            this.BaseAdd(Entry);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Remove(EntryElement Entry) {
            this.BaseRemove(this.GetElementKey(Entry));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement GetItemAt(int index) {
            return ((EntryElement)(BaseGet(index)));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement GetItemByKey(string Title) {
            return ((EntryElement)(BaseGet(Title)));
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly() {
            return false;
        }
    }
}

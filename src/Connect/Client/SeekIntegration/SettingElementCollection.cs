namespace Connect.Client.SeekIntegration
{
    using System;
    using System.Configuration;
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Strongly typed PropertyElementCollection for Key as key.
    /// </summary>
    [ConfigurationCollection(typeof(PropertyElement), AddItemName = "Property", CollectionType = ConfigurationElementCollectionType.BasicMapAlternate)]
    public class SettingElementCollection : ConfigurationElementCollection
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string PropertyElementPropertyName = @"Property";

        /// <summary>
        /// Gets the type of the <see cref="T:System.Configuration.ConfigurationElementCollection"/>.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }

        /// <summary>
        /// Gets the name used to identify this collection of elements in the configuration file when overridden in a derived class.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override string ElementName
        {
            get
            {
                return PropertyElementPropertyName;
            }
        }

        /// <summary>
        /// Determines if the ConfigurationElement name is the elementName.
        /// </summary>
        /// <param name="elementName"></param>
        /// <returns></returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override bool IsElementName(string elementName)
        {
            return elementName == PropertyElementPropertyName;
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PropertyElement)(element)).Key;
        }

        /// <summary>
        /// Creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>
        /// A new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        protected override ConfigurationElement CreateNewElement()
        {
            return new PropertyElement();
        }

        /// <summary>
        /// Gets the <see cref="PropertyElement"/> at the specified index.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement this[int index]
        {
            get
            {
                return (PropertyElement)BaseGet(index);
            }
        }

        /// <summary>
        /// Gets the <see cref="PropertyElement"/> with the specified Key.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement this[object Key]
        {
            get
            {
                return (PropertyElement)BaseGet(Key);
            }
        }

        /// <summary>
        /// Adds a new <see cref="PropertyElement"/>.
        /// </summary>
        /// <param name="Property">Adds the <see cref="PropertyElement"/>.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Add(PropertyElement Property)
        {
            BaseAdd(Property);
        }

        /// <summary>
        /// Removes the <see cref="PropertyElement"/>.
        /// </summary>
        /// <param name="Property">Removes the <see cref="PropertyElement"/>.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Remove(PropertyElement Property)
        {
            BaseRemove(GetElementKey(Property));
        }

        /// <summary>
        /// Gets the <see cref="PropertyElement"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns><see cref="PropertyElement"/> object</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement GetItemAt(int index)
        {
            return (PropertyElement)BaseGet(index);
        }

        /// <summary>
        /// Gets the <see cref="PropertyElement"/> with the specified Key.
        /// </summary>
        /// <param name="Key">The key.</param>
        /// <returns><see cref="PropertyElement"/> object</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public PropertyElement GetItemByKey(string Key)
        {
            return (PropertyElement)BaseGet(Key);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}

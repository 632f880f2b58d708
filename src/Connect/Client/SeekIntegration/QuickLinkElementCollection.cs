namespace Connect.Client.SeekIntegration
{
    using System;
    using System.Configuration;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Strongly typed QuickLinkElementCollection for Title as key.
    /// </summary>
    [ConfigurationCollection(typeof(EntryElement), AddItemName = "Entry", CollectionType = ConfigurationElementCollectionType.BasicMapAlternate)]
    public class QuickLinkElementCollection : ConfigurationElementCollection
    {
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        internal const string EntryElementPropertyName = @"Entry";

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
                return EntryElementPropertyName;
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
            return elementName == EntryElementPropertyName;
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
            return ((EntryElement)(element)).Title;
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
            return new EntryElement();
        }

        /// <summary>
        /// Gets the <see cref="EntryElement"/> at the specified index.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement this[int index]
        {
            get
            {
                return (EntryElement)BaseGet(index);
            }
        }

        /// <summary>
        /// Gets the <see cref="EntryElement"/> with the specified Title.
        /// </summary>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement this[object Title]
        {
            get
            {
                return (EntryElement)BaseGet(Title);
            }
        }

        /// <summary>
        /// Adds a new <see cref="EntryElement"/>.
        /// </summary>
        /// <param name="Entry">Adds the <see cref="EntryElement"/>.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Add(EntryElement Entry)
        {
            BaseAdd(Entry);
        }

        /// <summary>
        /// Removes the <see cref="EntryElement"/>.
        /// </summary>
        /// <param name="Entry">Removes the <see cref="EntryElement"/>.</param>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public void Remove(EntryElement Entry)
        {
            BaseRemove(GetElementKey(Entry));
        }

        /// <summary>
        /// Gets the <see cref="EntryElement"/> at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns><see cref="EntryElement"/> object</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement GetItemAt(int index)
        {
            return (EntryElement)BaseGet(index);
        }

        /// <summary>
        /// Gets the <see cref="EntryElement"/> with the specified Title.
        /// </summary>
        /// <param name="Title">The key.</param>
        /// <returns><see cref="EntryElement"/> object</returns>
        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public EntryElement GetItemByKey(string Title)
        {
            return (EntryElement)BaseGet(Title);
        }

        [GeneratedCode("ConfigurationSectionDesigner.CsdFileGenerator", "1.6.1.0")]
        public override bool IsReadOnly()
        {
            return false;
        }
    }
}

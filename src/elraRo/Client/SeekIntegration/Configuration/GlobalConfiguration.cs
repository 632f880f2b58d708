using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace elraRo.Client.SeekIntegration.Configuration
{
    [System.Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SeekGlobalConfiguration
    {
        private SeekGlobalConfigurationProperty[] propertiesField;

        [XmlArrayItem("Property", IsNullable = false)]
        public SeekGlobalConfigurationProperty[] Properties
        {
            get { return propertiesField; }
            set { propertiesField = value; }
        }
    }

    [System.Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class SeekGlobalConfigurationProperty
    {
        private string nameField;
        private string valueField;

        [XmlAttribute]
        public string Name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        [XmlAttribute]
        public string Value
        {
            get { return valueField; }
            set { valueField = value; }
        }
    }
}

using System;
namespace Connect.Client.SeekIntegration.ViewModels
{
    /// <summary>
    /// This class contains a data for each item for Folder Path in the bread crumb
    /// </summary>
    public class VirtualFileBreadcrumbData
    {
        public VirtualFileBreadcrumbDataType DataType { get; set; }
        public string Path { get; set; }
        public string DisplayName { get; private set; }
        public string Id { get; private set; }

        public VirtualFileBreadcrumbData(string path, VirtualFileBreadcrumbDataType type, string displayName, string id)
        {                    
            Path = path;
            DataType = type;
            Id = id;
            DisplayName = displayName;
        }

        public string GetDisplayName()
        {
            return DisplayName;
        }

        /// <summary>
        /// Overridden Equals
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns>True if the given object is the same as this one.</returns>
        public override bool Equals(object obj)
        {
            if (null == obj)
            {
                return false;
            }

            if (this.GetType() != obj.GetType())
            {
                return false;
            }

            VirtualFileBreadcrumbData crumb = obj as VirtualFileBreadcrumbData;

            if (String.Compare(Id, crumb.Id, true) !=0
                || Path != crumb.Path
                || DataType != crumb.DataType)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overridden GetHashCode
        /// </summary>
        /// <returns>hash code</returns>
        public override int GetHashCode()
        {
            return (Path.ToLower() + Id.ToLower() + DataType.ToString()).GetHashCode();
        }
    }
}

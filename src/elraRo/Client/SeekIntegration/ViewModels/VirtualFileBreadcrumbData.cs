/*
 * Holds one breadcrumb step for browsing virtual folders: a path, a kind, a display name and an
 * id. Equality and hashing let steps be compared or used as keys, and both ignore DisplayName.
 */
namespace elraRo.Client.SeekIntegration.ViewModels
{
    public class VirtualFileBreadcrumbData
    {
        #region Construction
        public VirtualFileBreadcrumbData(string path, VirtualFileBreadcrumbDataType type, string displayName, string id)
        {
            Path = path;
            DataType = type;
            Id = id;
            DisplayName = displayName;
        } 
        #endregion

        #region Public Methods
  
        public string GetDisplayName()
        {
            return DisplayName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (GetType() != obj.GetType()) return false;
            VirtualFileBreadcrumbData crumb = obj as VirtualFileBreadcrumbData;
            // Id compares case-insensitively, while Path and DataType must match exactly.
            if (string.Compare(Id, crumb.Id, true) != 0 || Path != crumb.Path || DataType != crumb.DataType)
                return false;
            return true;

        }

        public override int GetHashCode()
        {
            // Lowercasing keeps the hashes of equal objects the same; a null Path or Id throws
            // here.
            return (Path.ToLower() + Id.ToLower() + DataType.ToString()).GetHashCode();
        } 
        #endregion

        #region Public Properties
        public VirtualFileBreadcrumbDataType DataType { get; set; }
        public string Path { get; set; }
        public string DisplayName { get; private set; }
        public string Id { get; private set; }
        #endregion

    }
}

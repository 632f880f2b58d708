/*
 * Names a display group of entries and gives it a label. QuickLinks and ProductLibraries are the
 * predefined group names. New groups start expanded because the constructor sets IsExpanded to
 * true.
 */
using Connect.Client.SeekIntegration.Resources;

namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public class GroupInfo
    {
        public static readonly string QuickLinks = "QuickLinks";
        public static readonly string ProductLibraries = "ProductLibraries";

        public GroupInfo(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
            IsExpanded = true;
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public bool IsExpanded { get; set; }
    }
}

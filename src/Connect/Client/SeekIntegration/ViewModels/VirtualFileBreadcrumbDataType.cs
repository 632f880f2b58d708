/*
 * Declares which kind of data a virtual-file breadcrumb carries.
 */
namespace Connect.Client.SeekIntegration.ViewModels
{
    public enum VirtualFileBreadcrumbDataType
    {
        None,
        Seek
    }
}

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Connect.Client.SeekIntegration.Resources
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Connect.Client.SeekIntegration.Resources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string AddWatchedFolderButtonText { get { return ResourceManager.GetString("AddWatchedFolderButtonText", resourceCulture); } }

        public static string AddWatchFolder { get { return ResourceManager.GetString("AddWatchFolder", resourceCulture); } }

        public static string AddWatchFolderError { get { return ResourceManager.GetString("AddWatchFolderError", resourceCulture); } }

        public static string AutodeskContentServiceLabel { get { return ResourceManager.GetString("AutodeskContentServiceLabel", resourceCulture); } }

        public static string CancelButtonText { get { return ResourceManager.GetString("CancelButtonText", resourceCulture); } }

        public static string CannotConnectToNetwork { get { return ResourceManager.GetString("CannotConnectToNetwork", resourceCulture); } }

        public static string ChangeDownloadLocation { get { return ResourceManager.GetString("ChangeDownloadLocation", resourceCulture); } }

        public static string ConnectedNetwork { get { return ResourceManager.GetString("ConnectedNetwork", resourceCulture); } }

        public static string ConnectionFailed { get { return ResourceManager.GetString("ConnectionFailed", resourceCulture); } }

        public static string CopyCommandText { get { return ResourceManager.GetString("CopyCommandText", resourceCulture); } }

        public static string DescriptionText { get { return ResourceManager.GetString("DescriptionText", resourceCulture); } }

        public static string Details { get { return ResourceManager.GetString("Details", resourceCulture); } }

        public static string DownloadFolderNoManufacturer { get { return ResourceManager.GetString("DownloadFolderNoManufacturer", resourceCulture); } }

        public static string DownloadFolderUncategorized { get { return ResourceManager.GetString("DownloadFolderUncategorized", resourceCulture); } }

        public static string DownloadLocationHeader { get { return ResourceManager.GetString("DownloadLocationHeader", resourceCulture); } }

        public static string ExploreSeekEntityCommandTitle { get { return ResourceManager.GetString("ExploreSeekEntityCommandTitle", resourceCulture); } }

        public static Bitmap Folder_16 { get { return (Bitmap)ResourceManager.GetObject("Folder_16", resourceCulture); } }

        public static string InvalidLocation { get { return ResourceManager.GetString("InvalidLocation", resourceCulture); } }

        public static string IsWatchedFolderLabel { get { return ResourceManager.GetString("IsWatchedFolderLabel", resourceCulture); } }

        public static string LocatingAutodeskContentServiceMessageText { get { return ResourceManager.GetString("LocatingAutodeskContentServiceMessageText", resourceCulture); } }

        public static string ManufacturerColumnHeader { get { return ResourceManager.GetString("ManufacturerColumnHeader", resourceCulture); } }

        public static Bitmap ManufacturerSupplied { get { return (Bitmap)ResourceManager.GetObject("ManufacturerSupplied", resourceCulture); } }

        public static string ManufacturerSuppliedText { get { return ResourceManager.GetString("ManufacturerSuppliedText", resourceCulture); } }

        public static string ManufacturerTitle { get { return ResourceManager.GetString("ManufacturerTitle", resourceCulture); } }

        public static string ModelNumberText { get { return ResourceManager.GetString("ModelNumberText", resourceCulture); } }

        public static string NoDescription { get { return ResourceManager.GetString("NoDescription", resourceCulture); } }

        public static string NoFiles { get { return ResourceManager.GetString("NoFiles", resourceCulture); } }

        public static string NoResults { get { return ResourceManager.GetString("NoResults", resourceCulture); } }

        public static string NoSpecs { get { return ResourceManager.GetString("NoSpecs", resourceCulture); } }

        public static string NotWatchedFolderLabel { get { return ResourceManager.GetString("NotWatchedFolderLabel", resourceCulture); } }

        public static string NumberOfFilesColumnHeader { get { return ResourceManager.GetString("NumberOfFilesColumnHeader", resourceCulture); } }

        public static string OKButtonText { get { return ResourceManager.GetString("OKButtonText", resourceCulture); } }

        public static string OnHostingComputer { get { return ResourceManager.GetString("OnHostingComputer", resourceCulture); } }

        public static string PageNofM { get { return ResourceManager.GetString("PageNofM", resourceCulture); } }

        public static string ProductDescriptionButtonText { get { return ResourceManager.GetString("ProductDescriptionButtonText", resourceCulture); } }

        public static string ProductDetailsViewDescriptionColumnName { get { return ResourceManager.GetString("ProductDetailsViewDescriptionColumnName", resourceCulture); } }

        public static string ProductFilesButtonText { get { return ResourceManager.GetString("ProductFilesButtonText", resourceCulture); } }

        public static string ProductLibrariesDisplayName { get { return ResourceManager.GetString("ProductLibrariesDisplayName", resourceCulture); } }

        public static string ProductSpecsNameColumnName { get { return ResourceManager.GetString("ProductSpecsNameColumnName", resourceCulture); } }

        public static string ProductSpecsValueColumnName { get { return ResourceManager.GetString("ProductSpecsValueColumnName", resourceCulture); } }

        public static string ProductTypesSpecsButtonText { get { return ResourceManager.GetString("ProductTypesSpecsButtonText", resourceCulture); } }

        public static string PublicServiceMessage { get { return ResourceManager.GetString("PublicServiceMessage", resourceCulture); } }

        public static string QuicklinksDisplayName { get { return ResourceManager.GetString("QuicklinksDisplayName", resourceCulture); } }

        public static string ReadWriteAccess { get { return ResourceManager.GetString("ReadWriteAccess", resourceCulture); } }

        public static string RemoteLocationMessage { get { return ResourceManager.GetString("RemoteLocationMessage", resourceCulture); } }

        public static string RemoveErrorTitle { get { return ResourceManager.GetString("RemoveErrorTitle", resourceCulture); } }

        public static string RemoveWatchFolder { get { return ResourceManager.GetString("RemoveWatchFolder", resourceCulture); } }

        public static Bitmap Seek_16 { get { return (Bitmap)ResourceManager.GetObject("Seek_16", resourceCulture); } }

        public static Bitmap Seek_32 { get { return (Bitmap)ResourceManager.GetObject("Seek_32", resourceCulture); } }

        public static Bitmap seek_files_128x128 { get { return (Bitmap)ResourceManager.GetObject("seek_files_128x128", resourceCulture); } }

        public static Bitmap seek_files_16x16 { get { return (Bitmap)ResourceManager.GetObject("seek_files_16x16", resourceCulture); } }

        public static Bitmap seek_files_256x256 { get { return (Bitmap)ResourceManager.GetObject("seek_files_256x256", resourceCulture); } }

        public static Bitmap seek_files_32x32 { get { return (Bitmap)ResourceManager.GetObject("seek_files_32x32", resourceCulture); } }

        public static Bitmap seek_files_48x48 { get { return (Bitmap)ResourceManager.GetObject("seek_files_48x48", resourceCulture); } }

        public static Bitmap seek_files_64x64 { get { return (Bitmap)ResourceManager.GetObject("seek_files_64x64", resourceCulture); } }

        public static Bitmap seek_files_96x96 { get { return (Bitmap)ResourceManager.GetObject("seek_files_96x96", resourceCulture); } }

        public static string SeekHomeCategoryColumnText { get { return ResourceManager.GetString("SeekHomeCategoryColumnText", resourceCulture); } }

        public static string SeekHomeText { get { return ResourceManager.GetString("SeekHomeText", resourceCulture); } }

        public static string SeekHomeTitleColumnText { get { return ResourceManager.GetString("SeekHomeTitleColumnText", resourceCulture); } }

        public static string SeekNotSupportedMessage { get { return ResourceManager.GetString("SeekNotSupportedMessage", resourceCulture); } }

        public static string SEEKWatchFolderDescription { get { return ResourceManager.GetString("SEEKWatchFolderDescription", resourceCulture); } }

        public static string SelectAllCommandText { get { return ResourceManager.GetString("SelectAllCommandText", resourceCulture); } }

        public static string SelectDownloadLocation { get { return ResourceManager.GetString("SelectDownloadLocation", resourceCulture); } }

        public static string SelectWatchedFolderDialogTitle { get { return ResourceManager.GetString("SelectWatchedFolderDialogTitle", resourceCulture); } }

        public static string ServiceRunning { get { return ResourceManager.GetString("ServiceRunning", resourceCulture); } }

        public static string SetDownloadLocationTooltip { get { return ResourceManager.GetString("SetDownloadLocationTooltip", resourceCulture); } }

        public static string StatusDetails { get { return ResourceManager.GetString("StatusDetails", resourceCulture); } }

        public static string StopWatchQuestion { get { return ResourceManager.GetString("StopWatchQuestion", resourceCulture); } }

        public static string True { get { return ResourceManager.GetString("True", resourceCulture); } }

        public static string UnexpectedViewTypeErrorMessage { get { return ResourceManager.GetString("UnexpectedViewTypeErrorMessage", resourceCulture); } }

        public static string UrlNotFound { get { return ResourceManager.GetString("UrlNotFound", resourceCulture); } }

        public static string ValidLocation { get { return ResourceManager.GetString("ValidLocation", resourceCulture); } }

        public static string VerifyThat { get { return ResourceManager.GetString("VerifyThat", resourceCulture); } }

        public static string ViewAtSourceText { get { return ResourceManager.GetString("ViewAtSourceText", resourceCulture); } }

        public static string ViewOnSiteText { get { return ResourceManager.GetString("ViewOnSiteText", resourceCulture); } }

        public static string ViewOnWebSiteCommandTitle { get { return ResourceManager.GetString("ViewOnWebSiteCommandTitle", resourceCulture); } }

        public static string VisitAutodeskSeekLabel { get { return ResourceManager.GetString("VisitAutodeskSeekLabel", resourceCulture); } }

        public static string WatchedFolderLabel { get { return ResourceManager.GetString("WatchedFolderLabel", resourceCulture); } }

        public static string Website { get { return ResourceManager.GetString("Website", resourceCulture); } }

        public static string WrongProvider { get { return ResourceManager.GetString("WrongProvider", resourceCulture); } }

        public static string CannotConvertProviderObjectErrorMessage { get { return ResourceManager.GetString("CannotConvertProviderObjectErrorMessage", resourceCulture); } }

        public static string Connecting { get { return ResourceManager.GetString("Connecting", resourceCulture); } }

        public static string ConnectionFailure { get { return ResourceManager.GetString("ConnectionFailure", resourceCulture); } }

        public static string DownloadAllFilesCommandTitle { get { return ResourceManager.GetString("DownloadAllFilesCommandTitle", resourceCulture); } }

        public static string DownloadFileCommandTitle { get { return ResourceManager.GetString("DownloadFileCommandTitle", resourceCulture); } }

        public static string ErrorDetails { get { return ResourceManager.GetString("ErrorDetails", resourceCulture); } }

        public static string FileDownloadLocationMessage { get { return ResourceManager.GetString("FileDownloadLocationMessage", resourceCulture); } }

        public static string InternetNotAvalaible { get { return ResourceManager.GetString("InternetNotAvalaible", resourceCulture); } }

        public static string NotAccessable { get { return ResourceManager.GetString("NotAccessable", resourceCulture); } }

        public static string PathNotSet { get { return ResourceManager.GetString("PathNotSet", resourceCulture); } }

        public static string ProviderTypeName { get { return ResourceManager.GetString("ProviderTypeName", resourceCulture); } }

        public static string ResultCountStatusDisplay { get { return ResourceManager.GetString("ResultCountStatusDisplay", resourceCulture); } }

        public static string ZeroErrors { get { return ResourceManager.GetString("ZeroErrors", resourceCulture); } }
    }
}

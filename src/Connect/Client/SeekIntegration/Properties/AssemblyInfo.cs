// The tests reach the plug-in's internal classes (DownloadUtils, ...) as the plug-in itself does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Connect.Client.Seek.Tests")]

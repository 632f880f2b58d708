/*
 * MIMEConstants maps MIME type strings to short extension names, which Link uses to name
 * downloaded files. The table is filled once in the static constructor, before the first access to
 * the class, and then shared by every caller. Several aliases can point to the same extension.
 * Lookups use the dictionary's default comparer, so keys match exactly, including letter case.
 */
using System.Collections.Generic;

namespace Connect.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public static class MIMEConstants
    {
        /// <summary>
        /// This is a public mutable field, so entries added or removed elsewhere affect every later
        /// lookup.
        /// </summary>
        public static Dictionary<string, string> MIMETypeMap;
        
        /// <summary>
        /// Returns null for a null or empty type and "Unknown" for an unlisted type. For example,
        /// "application/x-pdf" returns "pdf", but "Application/PDF" returns "Unknown" because keys
        /// are case-sensitive.
        /// </summary>
        public static string GetMIMEDisplayName(string mime)
        {
            if (string.IsNullOrEmpty(mime))
            {
                return null;
            }
            if (MIMETypeMap.ContainsKey(mime))
            {
                return MIMETypeMap[mime];
            }
            return "Unknown";
        }

        /// <summary>
        /// Add throws on a duplicate key, so repeating an existing MIME type here would make the
        /// type initializer fail, and every later use of the class would throw.
        /// </summary>
        static MIMEConstants()
        {
            MIMETypeMap = new Dictionary<string, string>();

            MIMETypeMap.Add("text/xml", "xml");
            MIMETypeMap.Add("text/html", "html");

            MIMETypeMap.Add("application/ivp", "ivp");

            MIMETypeMap.Add("application/rfa", "rfa");

            MIMETypeMap.Add("application/zip", "zip");

            MIMETypeMap.Add("drawing/x-dwf", "dwf");

            // Four different type strings all map to the "skp" extension.
            MIMETypeMap.Add("application/x-koan", "skp");
            MIMETypeMap.Add("application/vnd-koan", "skp");
            MIMETypeMap.Add("koan/x-skm", "skp");
            MIMETypeMap.Add("application/vnd.koan", "skp");

            MIMETypeMap.Add("application/rtf", "rtf");
            MIMETypeMap.Add("application/rvt", "rvt");
            MIMETypeMap.Add("application/x-rtf", "rtf");
            MIMETypeMap.Add("text/rtf", "rtf");
            MIMETypeMap.Add("text/richtext", "rtf");

            MIMETypeMap.Add("application/msword", "doc");
            MIMETypeMap.Add("application/doc", "doc");
            MIMETypeMap.Add("application/x-soffice", "doc");

            MIMETypeMap.Add("application/pdf", "pdf");
            MIMETypeMap.Add("application/x-pdf", "pdf");
            MIMETypeMap.Add("application/acrobat", "pdf");
            MIMETypeMap.Add("applications/vnd.pdf", "pdf");
            MIMETypeMap.Add("text/pdf", "pdf");
            MIMETypeMap.Add("text/x-pdf", "pdf");

            MIMETypeMap.Add("application/dxf", "dxf");
            MIMETypeMap.Add("application/x-dxf", "dxf");
            MIMETypeMap.Add("drawing/x-dxf", "dxf");
            MIMETypeMap.Add("image/vnd.dxf", "dxf");
            MIMETypeMap.Add("image/x-autocad", "dxf");
            MIMETypeMap.Add("image/x-dxf", "dxf");
            MIMETypeMap.Add("zz-application/zz-winassoc-dxf", "dxf");

            // Many DWG aliases are listed here, but Link.GetFileType recognizes only
            // "application/dwg".
            MIMETypeMap.Add("application/acad", "dwg");
            MIMETypeMap.Add("application/x-acad", "dwg");
            MIMETypeMap.Add("application/autocad_dwg", "dwg");
            MIMETypeMap.Add("image/x-dwg", "dwg");
            MIMETypeMap.Add("application/dwg", "dwg");
            MIMETypeMap.Add("application/x-dwg", "dwg");
            MIMETypeMap.Add("application/x-autocad", "dwg");
            MIMETypeMap.Add("image/vnd.dwg", "dwg");
            MIMETypeMap.Add("drawing/dwg", "dwg");
            // The template type gets its own "dwt" extension rather than "dwg".
            MIMETypeMap.Add("application/dwt", "dwt");

            MIMETypeMap.Add("application/xfr", "xfr");
            MIMETypeMap.Add("image/tiff", "tiff");
            MIMETypeMap.Add("application/max", "max");
            MIMETypeMap.Add("application/maya", "mb");

            MIMETypeMap.Add("text/plain", "txt");
            // Each key is the whole type string, so a "dwfx" type carrying a suffix or parameters
            // would still fall to "Unknown".
            MIMETypeMap.Add("model/vnd.dwfx+xps", "dwfx");

			// Without this entry .dgn files get the "Unknown" file type.
			MIMETypeMap.Add("application/dgn", "dgn");
        }
    }
}

/*
 * Maps MIME type strings from catalog attachments to short file type names such as "pdf" or "dwg".
 * A static constructor fills one shared dictionary the first time the class is used, and
 * GetMIMEDisplayName looks a MIME type up in it. Many aliases can point at the same file type, so
 * the map is many-to-one.
 */
using System.Collections.Generic;

namespace elraRo.Client.SeekIntegration.SeekServiceProxy.Objects
{
    public static class MIMEConstants
    {
        /// <summary>
        /// Each key may be added only once. Dictionary.Add throws on a duplicate, which would make
        /// the type initializer fail, and every later use of the class would then throw
        /// TypeInitializationException.
        /// </summary>
        static MIMEConstants()
        {
            //map MIME types to known file types
            MIMETypeMap = new Dictionary<string, string>();

            //XML
            MIMETypeMap.Add("text/xml", "xml");

            //HTML
            MIMETypeMap.Add("text/html", "html");

            //IDrop document
            MIMETypeMap.Add("application/ivp", "ivp");

            //Revit file format
            MIMETypeMap.Add("application/rfa", "rfa");

            //Zip
            MIMETypeMap.Add("application/zip", "zip");

            //DWF design format
            MIMETypeMap.Add("drawing/x-dwf", "dwf");

            //Sketchup 6
            MIMETypeMap.Add("application/x-koan", "skp");
            // Several spellings of the same type all map to "skp", so a lookup succeeds whichever
            // alias the server sends.
            MIMETypeMap.Add("application/vnd-koan", "skp");
            MIMETypeMap.Add("koan/x-skm", "skp");
            MIMETypeMap.Add("application/vnd.koan", "skp");

            //RTF
            MIMETypeMap.Add("application/rtf", "rtf");

            //Revit project
            MIMETypeMap.Add("application/rvt", "rvt");

            //RTF
            MIMETypeMap.Add("application/x-rtf", "rtf");
            MIMETypeMap.Add("text/rtf", "rtf");
            MIMETypeMap.Add("text/richtext", "rtf");

            //Word document
            MIMETypeMap.Add("application/msword", "doc");
            MIMETypeMap.Add("application/doc", "doc");
            MIMETypeMap.Add("application/x-soffice", "doc");

            //PDF document
            MIMETypeMap.Add("application/pdf", "pdf");
            // Six PDF aliases share one value, so any of them returns "pdf".
            MIMETypeMap.Add("application/x-pdf", "pdf");
            MIMETypeMap.Add("application/acrobat", "pdf");
            MIMETypeMap.Add("applications/vnd.pdf", "pdf");
            MIMETypeMap.Add("text/pdf", "pdf");
            MIMETypeMap.Add("text/x-pdf", "pdf");

            //Autocad dxf
            MIMETypeMap.Add("application/dxf", "dxf");
            MIMETypeMap.Add("application/x-dxf", "dxf");
            MIMETypeMap.Add("drawing/x-dxf", "dxf");
            MIMETypeMap.Add("image/vnd.dxf", "dxf");
            MIMETypeMap.Add("image/x-autocad", "dxf");
            MIMETypeMap.Add("image/x-dxf", "dxf");
            MIMETypeMap.Add("zz-application/zz-winassoc-dxf", "dxf");

            //Autocad dwg
            MIMETypeMap.Add("application/acad", "dwg");
            MIMETypeMap.Add("application/x-acad", "dwg");
            MIMETypeMap.Add("application/autocad_dwg", "dwg");
            MIMETypeMap.Add("image/x-dwg", "dwg");
            MIMETypeMap.Add("application/dwg", "dwg");
            MIMETypeMap.Add("application/x-dwg", "dwg");
            MIMETypeMap.Add("application/x-autocad", "dwg");
            MIMETypeMap.Add("image/vnd.dwg", "dwg");
            MIMETypeMap.Add("drawing/dwg", "dwg");

            //Inventor XFR file
            MIMETypeMap.Add("application/xfr", "xfr");

            //TIFF Image
            MIMETypeMap.Add("image/tiff", "tiff");

            //3ds Max CAD file
            MIMETypeMap.Add("application/max", "max");

            //Maya CAD file
            MIMETypeMap.Add("application/maya", "mb");

            //Plain text
            MIMETypeMap.Add("text/plain", "txt");

            //XPS
            MIMETypeMap.Add("model/vnd.dwfx+xps", "dwfx");

            //Bentley MicroStation .dgn files
            MIMETypeMap.Add("application/dgn", "dgn");
        }

        /// <summary>
        /// Built with the default comparer, so keys match only exactly and case-sensitively:
        /// "text/XML" or "text/xml; charset=utf-8" are not found.
        /// </summary>
        public static Dictionary<string, string> MIMETypeMap;

        /// <summary>
        /// Gets the file type for a particular attachment
        /// </summary>
        /// <param name="mime">The precise MIME type for an attachment</param>
        /// <returns>The file type if found, null for an empty MIME type, otherwise "Unknown"</returns>
        public static string GetMIMEDisplayName(string mime)
        {
            // Null and "" return null rather than "Unknown", so callers can tell a missing MIME
            // type from an unmapped one.
            if (string.IsNullOrEmpty(mime))
                return null;

            // Example: "application/x-dwg" returns "dwg", while "image/png", which has no entry,
            // returns "Unknown".
            if (MIMETypeMap.ContainsKey(mime))
                return MIMETypeMap[mime];
            else
                return "Unknown";
        }
    }
}

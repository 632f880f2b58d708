/*
 * Builds request URLs for a remote content service, sends them through HttpRequestUtil and turns
 * the XML it returns into Entry objects. LoadQuicklinksFromSeek and Search read the response with
 * one forward-only XmlReader. They pass each entry element, as a subtree reader, to ReadEntry.
 * ReadEntry hands links, items, properties, categories and ratings to smaller Read methods, each
 * of which works on its own subtree. The URL helpers add or strip the prodid parameter, file type
 * filters and page size, and ResolveApiUrl picks a URL for each entry according to its group.
 * Every member is static, and the only shared mutable state is the lazily computed m_prodId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Web;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using Connect.Client.SeekIntegration.Configuration;
using System.Text;
using Connect.Client.SeekIntegration.Utils;
using System.Reflection;
using Connect.Client.ProviderFramework;

namespace Connect.Client.SeekIntegration.SeekServiceProxy
{
    public class SeekServiceProxy
    {
        /// <summary>
        /// Chooses the file name variant that GetThumbnailBySize returns; Default returns the name
        /// unchanged.
        /// </summary>
        private enum ThumbnailSize
        {
            Default = 0,
            Dimensions_64_64 = 1,
            Dimensions_256_256 = 2
        }

        /// <summary>
        /// Placeholder image for entries that have no thumbnail; ReadEntry assigns it when neither
        /// thumbnail link was filled, and the thumb case matches against it. OriginalString keeps
        /// the text exactly as written, so string comparisons against it work.
        /// </summary>
        public static readonly string NoProductImageThumbnailLink = new Uri("pack://application:,,,/Connect.Client.Seek;component/Resources/Images/seek_files_256x256.png").OriginalString;
        /// <summary>
        /// Placeholder that ReadLink stores when a link has no usable thumbnail file. ReadEntry
        /// compares against it so the placeholder is neither resized nor taken as a manufacturer
        /// logo.
        /// </summary>
        private static readonly string NoFileImageThumbnailLink = new Uri("pack://application:,,,/Connect.Client.Seek;component/Resources/Images/DWG_100.png").OriginalString;

        /// <summary>
        /// One token is shared by AddProdId, which appends it, and CleanseSeekUrl, which searches
        /// for it, so the two always agree on the parameter's exact text.
        /// </summary>
        private static readonly string PRODID_PARAMETER = "&prodid=";
        /// <summary>
        /// Cache for AddProdId. Null means not yet computed, and an empty string means no parameter
        /// is appended. It is computed once per process, so a value cached as empty stays empty.
        /// </summary>
        public static string m_prodId = null;

        #region WebServiceApiMethods

        /// <summary>
        /// Call the Seek WebService to get the Static Global Feed Url
        /// </summary>
        public static List<Entry> LoadQuicklinksFromSeek()
        {
            List<Entry> entries = new List<Entry>();
            // Any failure, including a network or XML error, is logged and swallowed, so callers
            // get only the entries parsed before the failure, possibly none.
            try
            {
                // The feed name is appended straight after FeedApiUrl, so FeedApiUrl must end
                // where a feed name may follow.
                string requestString = SeekConfiguration.Instance.RootUrl + SeekConfiguration.Instance.FeedApiUrl + "CEQuicklinksACAD";
                using (var response = HttpRequestUtil.Request(requestString))
                using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
                {
                    while (xmlReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            switch (xmlReader.Name)
                            {
                                case "entry":
                                    // ReadSubtree limits ReadEntry to this entry element; once
                                    // that reader is consumed, the outer reader sits on the
                                    // closing entry tag and the loop continues with the next
                                    // sibling.
                                    xmlReader.MoveToContent();
                                    var entry = ReadEntry(xmlReader.ReadSubtree());
                                    entry.Group = new GroupInfo(GroupInfo.QuickLinks, Resources.Resources.QuicklinksDisplayName);
                                    // APILink comes from the entry's alternate link of type
                                    // text/xml. The prodid suffix is added here, and ResolveApiUrl
                                    // later removes the source filter from this same Link for
                                    // entries in the QuickLinks group.
                                    entry.Link = AddProdId(SeekConfiguration.Instance.RootUrl + entry.APILink);
                                    entries.Add(entry);
                                    break;

                                // Unlike Search, an error response here is skipped rather than
                                // turned into an exception.
                                case "ErrorResponse":
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Connect.Client.Utilities.ClientLog.LogException(ex);
            }

            return entries;
        }

        /// <summary>
        /// Method to be called from SeekServiceScheduledTask.
        /// Loads only one page of the entries for search query from Seek.
        /// The next page should be loaded when user request this in Search Dialog.
        /// </summary>        
        /// <param name="query">Search query used for seach request to Seek</param>
        /// <returns>List of Entries that were found using given query</returns>
        /// <exception>
        /// In case Seek Error was returned from Seek after the search was performed.
        /// </exception>
        public static SearchResponse Search(string query)
        {
            List<Entry> entries = new List<Entry>();

            // Load One page of the Search results
            int totalResults = 0;
            // The query is sent as given, so it must already be a complete URL; the response is
            // disposed when parsing ends or an exception leaves the block.
            using (var response = HttpRequestUtil.Request(query))
            using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "SearchResponse":
                                xmlReader.MoveToContent();
                                // GetAttribute returns null when totalResults is absent, and
                                // int.Parse then throws, as it does for non-numeric text.
                                totalResults = int.Parse(xmlReader.GetAttribute("totalResults"));
                                break;
                                
                            case "entry":
                                xmlReader.MoveToContent();
                                // Unlike quicklink entries, search entries keep the Link and Group
                                // that ReadEntry produced, with no group assigned and no prodid
                                // added.
                                var entry = ReadEntry(xmlReader.ReadSubtree());
                                entries.Add(entry);
                                break;

                            case "ErrorResponse":
                                {
                                    // HandleError throws only when the error response contains at
                                    // least one error. The exception leaves Search, and the using
                                    // blocks dispose the reader and the response first. An empty
                                    // error response is skipped and parsing continues.
                                    HandleError(xmlReader);
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                }
            }

            // TotalResults is the server's count across all pages, while Entries holds only this
            // page. It stays 0 when no SearchResponse element came back.
            return new SearchResponse() { Entries = entries, TotalResults = totalResults };
        }

        /// <summary>
        /// Resolve APIUrl for entry.
        /// The Url is resolved differently for Quicklinks, Product Libraries and Product groups.
        /// </summary>
        /// <param name="entry">Entry which the Link will be resolved for</param>
        /// <returns>Resolved APIUrl for an entry</returns>
        public static string ResolveApiUrl(Entry entry)
        {
            // Used unchanged only when the QuickLinks branch finds no source filter; the other
            // branches replace it.
            string linkUrl = entry.Link;
            
            // For items in QuickLinks group return the link with the "source=CEQuicklinksACAD" filter removed.
            if (entry.Group != null && string.Compare(entry.Group.Name, GroupInfo.QuickLinks, true) == 0)
            {
                // The lowered pattern is matched against a lowered copy of Link. The lengths
                // match, so the index and length also fit the original string. Example:
                // "...?q=a&source=CEQuicklinksACAD&prodid=x" becomes "...?q=a&prodid=x".
                string sourceFilter = "&source=CEQuicklinksACAD".ToLower();
                int sourceFilterIndex = entry.Link.ToLower().IndexOf(sourceFilter);
                if (sourceFilterIndex != -1)
                {
                    linkUrl = entry.Link.Remove(sourceFilterIndex, sourceFilter.Length);
                }
                else
                {
                    linkUrl = entry.Link;
                }
            }            
            
            // For items in ProductLibraries group Build a search url with search for the entry.Title insed of Catalog property .
            else if (entry.Group != null && string.Compare(entry.Group.Name, GroupInfo.ProductLibraries, true) == 0)
            {
                // Product library entries are not fetched through their own link. A catalog search
                // is built instead: for Title "Pipes" the condition value is "INTERNAL~Pipes",
                // which BuildSearchUrl turns into a full encoded search URL with file type filters
                // and prodid.
                linkUrl = BuildSearchUrl(new SeekSearchCondition(SeekSearchCondition.Properties.Catalog, string.Format("INTERNAL~{0}", entry.Title)));
            }
            
            // For the rest of the items build the product url from the link stored in the entry
            else
            {
                // Entries without a group, or with any other group, go here. That includes plain
                // search results.
                linkUrl = ResolveProductUrl(entry);
            }

            return linkUrl;
        }

        /// <summary>
        /// Building the search request
        /// Supported file types are added to the query as a filter if defined.
        /// </summary>
        public static string BuildSearchUrl(SeekSearchCondition condition)
        {
            // SearchApiUrl must end where the encoded query can be appended directly.
            string url = SeekConfiguration.Instance.RootUrl + SeekConfiguration.Instance.SearchApiUrl;

            string queryPart = string.Empty;
            // The single Property and Value pair is used only when Conditions is null or empty;
            // with a Property the term becomes "Property:Value", and without one it is the bare
            // Value.
            if ((condition.Conditions == null || condition.Conditions.Count == 0))
            {
                if (!string.IsNullOrEmpty(condition.Property))
                {
                    queryPart += string.Format("{0}:{1}", condition.Property, condition.Value);
                }
                else
                {
                    queryPart += condition.Value;
                }
            }
            // Each supported file type becomes an OR alternative inside one parenthesised AND
            // clause. With types {"dwg","dwf"}, a query "x" becomes "x AND (F:dwg OR F:dwf)",
            // where F stands for Properties.Filetype.
            if (SeekConfiguration.Instance.SupportedFileTypes != null && SeekConfiguration.Instance.SupportedFileTypes.Length > 0)
            {
                queryPart += " AND (";
                queryPart += string.Format("{0}:{1}", SeekSearchCondition.Properties.Filetype, SeekConfiguration.Instance.SupportedFileTypes[0]);
                for (int i = 1; i < SeekConfiguration.Instance.SupportedFileTypes.Length; i++)
                {
                    queryPart += string.Format(" OR {0}:{1}", SeekSearchCondition.Properties.Filetype, SeekConfiguration.Instance.SupportedFileTypes[i]);
                }
                queryPart += ")";
            }

            // The whole query text is encoded as one value, so spaces, colons and similar
            // characters cannot split it into separate URL parameters.
            url += HttpUtility.UrlEncode(queryPart);

            // The prodid is added after encoding, so its "&prodid=" separator stays literal and is
            // read as a separate parameter.
            url = AddProdId(url);

            return url;
        }

        /// <summary>
        /// Method appends the "prodid" parameter which is unique for every Host application and Provider.
        /// </summary>
        /// <param name="url">Source URL</param>
        private static string AddProdId(string url)
        {
            // The first call computes the value and stores either the result or an empty string,
            // so later calls skip the host lookup.
            if (m_prodId == null)
            {
                m_prodId = string.Empty;
                // The host signature decides whether any prodid is used at all; a null or empty
                // signature leaves m_prodId empty.
                string hostAppSig = ContentExplorerSharedApplication.HostApplication.Signature;
                if (!string.IsNullOrEmpty(hostAppSig) )
                {
                    m_prodId = string.Format("{0}:{1}:{2}", hostAppSig, "cex", Assembly.GetExecutingAssembly().GetName().Version).ToLower();
                }
              
            }

            // The parameter is appended without checking whether the URL already has a query
            // string, so callers pass URLs that already contain one.
            if (m_prodId != string.Empty)
            {
                url = url + PRODID_PARAMETER + m_prodId;
            }

            return url;
        }

        /// <summary>
        /// Cleanse Url from "prodid" parameter and replace the API search url with the web search url.
        /// </summary>
        public static string CleanseSeekUrl(string url)
        {
            // The locale-specific API path is swapped for the web path first, then the locale-free
            // API path; either way the URL ends up pointing at the web search page.
            url = url.Replace(SeekConfiguration.Instance.SearchApiUrl, SeekConfiguration.Instance.SearchWebUrl);
            url = url.Replace(SeekConfiguration.Instance.SearchApiUrl_NoLocale, SeekConfiguration.Instance.SearchWebUrl);

            // The match ignores case, so "&ProdId=" is removed as well.
            int prodInd = url.IndexOf(PRODID_PARAMETER, StringComparison.InvariantCultureIgnoreCase);
            if (prodInd >= 0)
            {
                string newUrl = url.Substring(0, prodInd);
                // put back the trailing portion if needed
                if (url.IndexOf('&', prodInd + 1) >= 0)
                {
                    newUrl += url.Substring(url.IndexOf('&', prodInd + 1));
                }
                url = newUrl;
            }

            return url;
        }

        /// <summary>
        /// Add count parameter to the request to increase resulted Batch Size.
        /// Size is defined in SeekConfiguration.
        /// </summary>
        public static string AppendCountParameter(string url)
        {
            // Appended with a leading '&', so the URL must already carry a query string, as URLs
            // from BuildSearchUrl do.
            url = url + "&count=" + SeekConfiguration.Instance.SearchPageSize.ToString();

            return url;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Method builds the Url for entry by inserting ProductApiUrl into entry.Link after RootUrl
        /// </summary>
        private static string ResolveProductUrl(Entry entry)
        {
            string rootUrl = SeekConfiguration.Instance.RootUrl;
            // Assumes entry.Link starts with RootUrl. ProductApiUrl goes in at RootUrl.Length:
            // with a 10-character RootUrl, "ROOT......p/42" becomes the root, then ProductApiUrl,
            // then "p/42".
            string url = entry.Link.Insert(rootUrl.Length, SeekConfiguration.Instance.ProductApiUrl);

            return url;
        }

        /// <summary>
        /// Extract errors from "ErrorResponse" and throw exception in case error exists.
        /// </summary>
        private static void HandleError(XmlReader xmlReader)
        {
            // The subtree reader confines ReadErrors to this ErrorResponse element, so the
            // caller's reader resumes after it.
            xmlReader.MoveToContent();
            var errors = ReadErrors(xmlReader.ReadSubtree());
            StringBuilder errorMessage = new StringBuilder();
            if (errors.Count > 0)
            {
                foreach (var error in errors)
                {
                    // Messages are joined with line breaks; no break goes before the first, so two
                    // errors give "first" newline "second".
                    if (errorMessage.Length != 0)
                    {
                        errorMessage.AppendLine();
                    }
                    errorMessage.Append(error.Message);
                }
                throw new Exception(errorMessage.ToString());
            }
        }

        private static List<SeekAPIError> ReadErrors(XmlReader xmlReader)
        {
            List<SeekAPIError> errors = new List<SeekAPIError>();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // The name comparison is case-sensitive, so "error" or "ERRORCODE" elements
                    // are ignored.
                    if (string.Compare(xmlReader.Name, "Error", false) == 0)
                    {
                        errors.Add(ReadError(xmlReader.ReadSubtree()));
                    }
                    else if (string.Compare(xmlReader.Name, "errorCode", false) == 0)
                    {
                        // A bare errorCode element becomes an error whose Message is the code
                        // text, so HandleError still has something to report.
                        SeekAPIError error = new SeekAPIError();
                        xmlReader.MoveToContent();
                        error.Message = xmlReader.ReadString();
                        errors.Add(error);
                    }
                }
            }

            return errors;
        }

        private static SeekAPIError ReadError(XmlReader xmlReader)
        {
            SeekAPIError error = new SeekAPIError();

            while (xmlReader.Read())
            {
                    // The name is checked without looking at the node type. Fields are filled from
                    // the text of the code, message and description elements inside one Error
                    // subtree, and a repeated element overwrites the earlier value.
                    switch (xmlReader.Name)
                    {
                        case "code":
                            xmlReader.MoveToContent();
                            error.ErrorCode = xmlReader.ReadString();
                            break;

                        case "message":
                            xmlReader.MoveToContent();
                            error.Message = xmlReader.ReadString();
                            break;

                        case "description":
                            xmlReader.MoveToContent();
                            error.Description = xmlReader.ReadString();
                            break;

                        default:
                            break;
                    }
            }

            return error;
        }

        private static int GetTotalResultsOnly(string query)
        {
            int totalResults = 0;

            using (var response = HttpRequestUtil.Request(query))
            using (XmlReader xmlReader = XmlReader.Create(response.GetResponseStream()))
            {
                // Stops at the first SearchResponse element without reading entries. If none is
                // found, GetAttribute yields null and int.Parse throws.
                xmlReader.ReadToFollowing("SearchResponse");
                totalResults = int.Parse(xmlReader.GetAttribute("totalResults"));
            }

            return totalResults;
        }

        private static Entry ReadEntry(XmlReader xmlReader)
        {
            var entry = new Entry();
            // Links is created here so that file links from the default branch below can be added,
            // and so the loops after parsing never see null.
            entry.Links = new List<Link>();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "id":
                            {
                                xmlReader.MoveToContent();
                                entry.Id = xmlReader.ReadString();
                                break;
                            }

                        case "summary":
                            {
                                xmlReader.MoveToContent();
                                // XML parsing removes one level of escaping and HtmlDecode removes
                                // a second, so text sent as "A &amp;amp; B" ends up as "A & B".
                                entry.Summary = HttpUtility.HtmlDecode(xmlReader.ReadString());
                                break;
                            }

                        case "title":
                            {
                                xmlReader.MoveToContent();
                                entry.Title = HttpUtility.HtmlDecode(xmlReader.ReadString());
                                break;
                            }

                        case "link":
                            {
                                xmlReader.MoveToContent();
                                // ReadLink reads the attributes and children of this link element.
                                // On return, ThumbnailFile is never empty, because the placeholder
                                // fills any gap.
                                var link = ReadLink(xmlReader.ReadSubtree());
                                if (link == null)
                                {
                                    continue;
                                }

                                switch (link.Rel)
                                {
                                    case "thumb":
                                        {
                                            // Not cached thumbnail urls
                                            if (string.Compare(SeekServiceProxy.NoProductImageThumbnailLink, link.ThumbnailFile, true) == 0 ||
                                                string.Compare(SeekServiceProxy.NoFileImageThumbnailLink, link.ThumbnailFile, true) == 0)
                                            {
                                                // A placeholder thumbnail means the service gave no
                                                // usable thumbnail file, so the href itself is used
                                                // for both sizes. A real file name gets ".thumb" and
                                                // ".detail" variants, for example "a.png" becomes
                                                // "a.thumb.png" and "a.detail.png".
                                                entry.ThumbnailLink = link.Href;
                                                entry.BigThumbnailLink = link.Href;
                                            }
                                            else if (!string.IsNullOrEmpty(link.ThumbnailFile))
                                            {
                                                entry.ThumbnailLink = GetThumbnailBySize(link.ThumbnailFile, SeekServiceProxy.ThumbnailSize.Dimensions_64_64);
                                                entry.BigThumbnailLink = GetThumbnailBySize(link.ThumbnailFile, SeekServiceProxy.ThumbnailSize.Dimensions_256_256);                                                
                                            }
                                            else if (!string.IsNullOrEmpty(link.Href))
                                            {
                                                entry.ThumbnailLink = link.Href;
                                                entry.BigThumbnailLink = link.Href;
                                            }
                                            break;
                                        }
                                    case "alternate":
                                        {
                                            // The case-insensitive text/xml check separates the
                                            // machine-readable API link, which
                                            // LoadQuicklinksFromSeek uses to build Link, from the
                                            // link meant for display.
                                            if (string.Compare(link.Type, "text/xml", true) == 0)
                                            {
                                                entry.APILink = link.Href;
                                            }
                                            else
                                            {
                                                entry.Link = link.Href;
                                            }
                                            break;
                                        }
                                    case "via":
                                    case "manuflogo":
                                        // A logo is taken only from a real thumbnail file; the
                                        // file placeholder is ignored so the entry keeps no logo
                                        // rather than the generic image.
                                        if (link.ThumbnailFile != null && string.Compare(SeekServiceProxy.NoFileImageThumbnailLink, link.ThumbnailFile, true) != 0)
                                        {
                                            entry.Logo = link.ThumbnailFile;
                                        }
                                        break;

                                    case "web":
                                        entry.ViewSourceLink = link.Href;
                                        break;

                                    default:
                                        {
                                            // Any other rel is treated as a downloadable file, and
                                            // it is kept only if its MIME type has a display name.
                                            // Links with unknown types are dropped from Links.
                                            string mimeDisplayName = MIMEConstants.GetMIMEDisplayName(link.Type);

                                            if (mimeDisplayName != null)
                                            {
                                                link.DisplayType = mimeDisplayName.ToUpper();
                                                if (string.IsNullOrEmpty(link.ThumbnailFile))
                                                {
                                                    // The icon is chosen from the lower-cased display
                                                    // type, so "DWFX" gives "Images/dwf.gif", and any
                                                    // type not listed gets the generic file icon.
                                                    switch (link.DisplayType.ToLower())
                                                    {
                                                        case "dwg":
                                                            link.ThumbnailFile = "Images/dwg.gif";
                                                            break;
                                                        case "dgn":
                                                            link.ThumbnailFile = "Images/dgn.gif";
                                                            break;

                                                        case "dwf":
                                                        case "dwfx":
                                                            link.ThumbnailFile = "Images/dwf.gif";
                                                            break;

                                                        case "rfa":
                                                            link.ThumbnailFile = "Images/rfa.gif";
                                                            break;

                                                        case "rvt":
                                                            link.ThumbnailFile = "Images/rvt.gif";
                                                            break;

                                                        case "pdf":
                                                            link.ThumbnailFile = "Images/pdf.gif";
                                                            break;

                                                        case "zip":
                                                            link.ThumbnailFile = "Images/zip.gif";
                                                            break;

                                                        default:
                                                            link.ThumbnailFile = "Images/genericfile.gif";
                                                            break;
                                                    }
                                                }
                                                entry.Links.Add(link);
                                            }
                                        }
                                        break;
                                }

                                break;
                            }

                        case "source":
                            {
                                xmlReader.MoveToContent();
                                // ReadSource reads the source subtree to its end, so nested
                                // elements such as its own id, title or link are skipped and
                                // cannot overwrite the entry's fields.
                                ReadSource(xmlReader.ReadSubtree());
                                break;
                            }

                        case "A:properties":
                            xmlReader.MoveToContent();
                            var properties = ReadProperties(xmlReader.ReadSubtree());
                            const string KEY_IS_APPROVED = "isApproved";
                            // The value must be exactly "true", so "True" or a missing property
                            // both mark the entry as not manufacturer-approved.
                            entry.IsManufacturerApproved = properties.ContainsKey(KEY_IS_APPROVED) && properties[KEY_IS_APPROVED] == "true";
                            break;

                        case "A:family":
                            xmlReader.MoveToContent();
                            // Family and part both write to Item, so if an entry carried both, the
                            // one read last would be kept.
                            entry.Item = ReadFamily(xmlReader.ReadSubtree());
                            break;

                        case "A:part":
                            xmlReader.MoveToContent();
                            entry.Item = ReadPart(xmlReader.ReadSubtree());
                            break;


                        case "category":
                            xmlReader.MoveToContent();
                            var category = ReadCategory(xmlReader.ReadSubtree());
                            // Only categories with the "std:oc1" scheme are stored; when several
                            // match, the last one wins. continue and break have the same effect
                            // here.
                            if (category.Scheme == "std:oc1")
                            {
                                entry.Category = category;
                                continue;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }

            // Establish the download location for the Link object
            var downloadLocation = Utils.DownloadUtils.GetDownloadLocation(entry);
            // The download location is worked out only after the whole entry has been read, so it
            // sees every field the loop filled in before each file link gets its path.
            foreach (var link in entry.Links)
            {
                link.EstablishDownloadPath(downloadLocation);
            }

            // Thumbnail defaults are applied last, after every link has had its chance to set
            // them.
            if (string.IsNullOrEmpty(entry.ThumbnailLink))
            {
                entry.ThumbnailLink = SeekServiceProxy.NoProductImageThumbnailLink;
            }
            if (string.IsNullOrEmpty(entry.BigThumbnailLink))
            {
                entry.BigThumbnailLink = SeekServiceProxy.NoProductImageThumbnailLink;
            }

            // Fill the unique list of Supported Links for this entry
            entry.SupportedLinks = FileUtils.GetSupportedFiles(entry.Links);

            return entry;
        }

        private static void ReadSource(XmlReader xmlReader)
        {
            // Reading to the end is what moves the parent reader to the closing source tag.
            while (xmlReader.Read())
            {
            }
        }

        private static Item ReadPart(XmlReader xmlReader)
        {
            return ReadItem(Item.ItemType.Part, xmlReader);
        }

        private static Dictionary<string, string> ReadProperties(XmlReader xmlReader)
        {
            var properties = new Dictionary<string, string>();

            // Name holds the qualified name, so a property counts only if both the namespace and
            // the literal prefix "A" match.
            xmlReader.MoveToContent();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.NamespaceURI == Namespaces.ADSK_PART_ATOM)
                    {
                        if (xmlReader.Name == "A:property")
                        {
                            var property = ReadProperty(xmlReader.ReadSubtree());
                            if (!String.IsNullOrEmpty(property.Name))
                            {
                                // Properties with an empty name are skipped. A repeated name makes
                                // Dictionary.Add throw ArgumentException, which leaves ReadEntry
                                // and the search call.
                                properties.Add(property.Name, property.Value);
                            }
                        }
                    }
                }
            }

            return properties;
        }

        private static Property ReadProperty(XmlReader xmlReader)
        {
            var property = new Property();

            xmlReader.MoveToContent();
            while (xmlReader.Read())
            {
                // The element name is matched on every node. If A:name or A:value appears more
                // than once, the last text read is kept.
                if (xmlReader.Name == "A:name")
                {
                    property.Name = xmlReader.ReadString();
                }
                else if (xmlReader.Name == "A:value")
                {
                    property.Value = xmlReader.ReadString();
                }
            }

            return property;
        }

        private static Item ReadFamily(XmlReader xmlReader)
        {
            return ReadItem(Item.ItemType.Family, xmlReader);
        }

        private static Item ReadItem(Item.ItemType type, XmlReader xmlReader)
        {
            xmlReader.MoveToContent();

            var item = new Item();
            item.Type = type;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Elements in the part namespace fill named Item fields. Elements from any
                    // other namespace become NormalizedAttribute entries further down.
                    if (xmlReader.NamespaceURI == Namespaces.ADSK_PART_ATOM)
                    {
                        switch (xmlReader.Name)
                        {

                            case "A:manuf":
                                {
                                    // ReadToDescendant matches by local name "name" within the
                                    // namespace, then reads the text of that element as the
                                    // manufacturer. An empty name leaves Manufacturer unchanged.
                                    if (xmlReader.ReadToDescendant("name", Namespaces.ADSK_PART_ATOM))
                                    {
                                        string manuf = xmlReader.ReadString();
                                        if (!String.IsNullOrEmpty(manuf))
                                        {
                                            item.Manufacturer = manuf;
                                        }
                                    }
                                    break;
                                }

                            case "A:supplier":
                                {
                                    xmlReader.MoveToContent();
                                    string supplier = xmlReader.ReadString();

                                    if (!String.IsNullOrEmpty(supplier))
                                    {
                                        item.Suppliers.Add(supplier);
                                    }
                                    break;
                                }

                            case "A:partno":
                                {
                                    xmlReader.MoveToContent();
                                    // When attributes are present, only a rel attribute selects
                                    // the part number type. ReadString moves the reader off the
                                    // element, so attributes after rel are not visited.
                                    if (xmlReader.HasAttributes)
                                    {
                                        while (xmlReader.MoveToNextAttribute())
                                        {
                                            if (xmlReader.Name == "rel")
                                            {
                                                var rel = xmlReader.Value;
                                                xmlReader.MoveToElement();
                                                var partno = xmlReader.ReadString();
                                                if (!String.IsNullOrEmpty(partno))
                                                {
                                                    switch (rel)
                                                    {
                                                        case "manuf":
                                                            item.PartNumbers.Add(Item.PartNumberType.Manufacturer, partno);
                                                            break;
                                                        case "supplier":
                                                            item.PartNumbers.Add(Item.PartNumberType.Supplier, partno);
                                                            break;
                                                        case "agg":
                                                            item.PartNumbers.Add(Item.PartNumberType.Aggregator, partno);
                                                            break;
                                                        case "user":
                                                            item.PartNumbers.Add(Item.PartNumberType.User, partno);
                                                            break;
                                                        case "author":
                                                            item.PartNumbers.Add(Item.PartNumberType.Author, partno);
                                                            break;

                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A part number with no rel attribute is stored under all
                                        // five part number types.
                                        var ptNumber = xmlReader.ReadString();
                                        if (!String.IsNullOrEmpty(ptNumber))
                                        {
                                            item.PartNumbers.Add(Item.PartNumberType.Manufacturer, ptNumber);
                                            item.PartNumbers.Add(Item.PartNumberType.Supplier, ptNumber);
                                            item.PartNumbers.Add(Item.PartNumberType.Aggregator, ptNumber);
                                            item.PartNumbers.Add(Item.PartNumberType.User, ptNumber);
                                            item.PartNumbers.Add(Item.PartNumberType.Author, ptNumber);
                                        }
                                    }
                                    break;
                                }

                            case "A:rating":
                                {
                                    xmlReader.MoveToContent();
                                    String term = null, label = null;

                                    ReadRating(xmlReader.ReadSubtree(), out term, out label);
                                    // A rating is stored only when both term and label are
                                    // non-empty.
                                    if (!String.IsNullOrEmpty(term) && !String.IsNullOrEmpty(label))
                                    {
                                        item.Ratings.Add(term, label);
                                    }
                                    break;
                                }

                            case "A:title":
                                {
                                    xmlReader.MoveToContent();
                                    item.Title = xmlReader.ReadString();
                                    break;
                                }

                            case "A:part":
                                {
                                    xmlReader.MoveToContent();
                                    // A nested part is read from its own subtree and recursively
                                    // becomes a child Item. Its children are therefore not taken
                                    // as fields of the outer item.
                                    item.Parts.Add(ReadItem(Item.ItemType.Part, xmlReader.ReadSubtree()));
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // The element name becomes the default display name with underscores
                        // turned into spaces, for example "Nominal_Size" becomes "Nominal Size". A
                        // displayName attribute replaces it.
                        var attr = new NormalizedAttribute() { DisplayName = xmlReader.Name.Replace('_', ' ') };
                        if (xmlReader.HasAttributes)
                        {
                            while (xmlReader.MoveToNextAttribute())
                            {
                                switch (xmlReader.Name)
                                {
                                    case "id":
                                        {
                                            attr.Id = xmlReader.Value;
                                            break;
                                        }

                                    case "displayName":
                                        {
                                            attr.DisplayName = xmlReader.Value.Replace('_', ' ');
                                            break;
                                        }

                                    case "actualValue":
                                        {
                                            attr.ActualValue = xmlReader.Value;
                                            break;
                                        }

                                    case "normalizedValue":
                                        {
                                            attr.NormalizedValue = xmlReader.Value;
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                        }

                        // The attribute loop left the reader on an attribute. ReadSubtree needs
                        // the element node, so the reader must move back first.
                        xmlReader.MoveToElement();
                        XmlReader attrReader = xmlReader.ReadSubtree();
                        attrReader.MoveToContent();
                        // Trimmed, then stripped of tabs and newlines, so a value spread over
                        // several indented lines becomes one line. Spaces inside the value are
                        // kept.
                        attr.DisplayValue = ReadValue(attrReader.ReadOuterXml()).Trim();
                        attr.DisplayValue = attr.DisplayValue.Replace("\t", "");
                        attr.DisplayValue = attr.DisplayValue.Replace("\n", "");
                        // The first attribute read for a display name wins; later elements with
                        // the same display name are dropped.
                        if (!item.NormalizedAttributes.Any(a => a.DisplayName == attr.DisplayName))
                        {
                            item.NormalizedAttributes.Add(attr);
                        }
                    }
                }
            }

            return item;
        }

        private static void ReadRating(XmlReader xmlReader, out String ratingTerm, out String ratingLabel)
        {
            ratingTerm = null;
            ratingLabel = null;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "term":
                            ratingTerm = xmlReader.ReadString();
                            break;
                        case "label":
                            ratingLabel = xmlReader.ReadString();
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        private static String ReadValue(String outterXml)
        {
            String result = String.Empty;

            using (var reader = XmlReader.Create(new StringReader(outterXml)))
            {
                reader.MoveToContent();
                // The first attempt reads the element's own text. Whitespace before a child
                // element trims to empty, which sends structured values to the second pass.
                result = reader.ReadString().Trim();
            }

            if (!String.IsNullOrEmpty(result))
                return result;

            // A second reader is needed because the first one has already moved past the content.
            using (var reader = XmlReader.Create(new StringReader(outterXml)))
            {
                List<String> values = new List<String>();
                String firstValue = String.Empty, increment = String.Empty, lastValue = String.Empty;
                reader.MoveToContent();
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case "value":
                                {
                                    values.Add(reader.ReadString());
                                    break;
                                }

                            case "first":
                                {
                                    firstValue = reader.ReadString();
                                    break;
                                }

                            case "inc":
                                {
                                    increment = reader.ReadString();
                                    break;
                                }

                            case "last":
                                {
                                    lastValue = reader.ReadString();
                                    break;
                                }
                        }
                    }
                }
                if (values.Count != 0)
                {
                    // Listed values are joined with ", ", for example "a", "b" and "c" give "a, b,
                    // c", and the final two characters are cut off after the loop.
                    foreach (String val in values)
                    {
                        result += val + ", ";
                    }
                    result = result.Remove(result.Length - 2); //remove extra ", "
                }
                else
                {
                    // Without listed values the result is a range such as "10-50" from first and
                    // last. With neither present, it is just "-".
                    result = firstValue + "-" + lastValue;
                }
            }

            return result;
        }

        private static Category ReadCategory(XmlReader xmlReader)
        {
            String id = String.Empty, label = String.Empty, scheme = String.Empty, term = String.Empty;

            // The category's id, label, scheme and term are read from child element text. A
            // missing element leaves an empty string rather than null.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "id":
                            {
                                id = xmlReader.ReadString();
                                break;
                            }

                        case "label":
                            {
                                label = xmlReader.ReadString();
                                break;
                            }

                        case "scheme":
                            {
                                scheme = xmlReader.ReadString();
                                break;
                            }

                        case "term":
                            {
                                term = xmlReader.ReadString();
                                break;
                            }
                    }
                }
            }

            return new Category(id, label, scheme, term);
        }

        private static Link ReadLink(XmlReader xmlReader)
        {
            xmlReader.MoveToContent();

            Link link = new Link();

            // Attributes are read before the child loop, because after Read moves the reader they
            // can no longer be reached on this element.
            if (xmlReader.HasAttributes)
            {
                while (xmlReader.MoveToNextAttribute())
                {
                    switch (xmlReader.Name)
                    {

                        case "rel":
                            {
                                link.Rel = xmlReader.Value;
                                break;
                            }

                        case "type":
                            {
                                link.Type = xmlReader.Value;
                                break;
                            }

                        case "href":
                            {
                                link.Href = xmlReader.Value;
                                break;
                            }
                        case "size":
                            {
                                // long.Parse throws on an empty or non-numeric size, and the
                                // exception leaves ReadEntry.
                                link.Size = long.Parse(xmlReader.Value);
                                break;
                            }

                        default:
                            break;
                    }
                }
            }

            while (xmlReader.Read())
            {
                xmlReader.MoveToContent();
                // Only children in the part namespace are examined, matched by their prefixed
                // names.
                if (xmlReader.NamespaceURI == Namespaces.ADSK_PART_ATOM)
                {
                    switch (xmlReader.Name)
                    {
                        case "A:thumbnail-file":
                            // A thumbnail-file element without src keeps any earlier value. A path
                            // containing "./" is replaced with the file placeholder.
                            link.ThumbnailFile = xmlReader.GetAttribute("src") ?? link.ThumbnailFile;
                            if (link.ThumbnailFile != null && link.ThumbnailFile.Contains("./"))
                            {
                                link.ThumbnailFile = NoFileImageThumbnailLink;
                            }
                            break;
                        case "A:title":
                            xmlReader.MoveToContent();
                            link.Title = xmlReader.ReadString();
                                break;

                        case "A:product":
                            xmlReader.MoveToContent();
                            link.Product = xmlReader.ReadString();
                            break;

                        default:
                            break;
                    }
                }
                
            }

            // This guarantees a non-empty ThumbnailFile to every caller, which ReadEntry's thumb
            // and logo cases compare against.
            if (string.IsNullOrEmpty(link.ThumbnailFile))
            {
                link.ThumbnailFile = NoFileImageThumbnailLink;                    
            }

            return link;
        }

        private static string GetThumbnailBySize(string thumbnail, ThumbnailSize size)
        {
            // The size marker goes in before the last '.'. A name with no '.' gives index -1, and
            // Insert then throws ArgumentOutOfRangeException for both resized variants.
            int index = thumbnail.LastIndexOf('.');
            switch (size)
            {
                case ThumbnailSize.Default:
                    return thumbnail;

                case ThumbnailSize.Dimensions_64_64:
                    return thumbnail.Insert(index, ".thumb");

                // Any size other than Default and 64x64 falls through to the ".detail" variant,
                // for example "x/p.png" becomes "x/p.detail.png".
                case ThumbnailSize.Dimensions_256_256:
                default:
                    return thumbnail.Insert(index, ".detail");
            }

        }
        #endregion
    }
}

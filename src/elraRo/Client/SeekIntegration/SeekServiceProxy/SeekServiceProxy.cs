/*
 * Talks to a remote catalog search service over HTTP and turns its Atom-style XML replies into
 * Entry objects for the client. ReadFeed and Search each send a request through HttpRequestUtil
 * and read the reply with a streaming XmlReader. Each entry element's subtree goes to ReadEntry,
 * which hands links, properties, families, parts and categories to smaller readers; each of those
 * consumes only its own subtree. URL helpers build search queries from SeekConfiguration.Instance,
 * map an entry to the next URL to open, and add or strip the prodid query parameter. All members
 * are static, and the only shared mutable state is the lazily computed m_prodId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using Connect.Client.SeekIntegration.Configuration;
using Resources = Connect.Client.SeekIntegration.Resources;
using Connect.Client.SeekIntegration.SeekServiceProxy.Objects;
using elraRo.Client.SeekIntegration.Utils;
using Connect.Client.Utilities;
using SeekSearchCondition = Connect.Client.SeekIntegration.SeekServiceProxy.SeekSearchCondition;
using Namespaces = Connect.Client.SeekIntegration.SeekServiceProxy.Namespaces;

namespace elraRo.Client.SeekIntegration.SeekServiceProxy
{
   /// <summary>
   /// Stateless static proxy; callers use ReadFeed for the start page, Search for result pages, and
   /// the URL helpers to build or clean the query strings passed to them.
   /// </summary>
   public class SeekServiceProxy
   {
      /// <summary>
      /// Display names given to the two GroupInfo buckets; ResolveApiUrl later branches on the
      /// group name, not on these display strings.
      /// </summary>
      private static string m_quickLinksDisplayName = Resources.Resources.QuicklinksDisplayName;
      private static string m_productLibraryDisplayName = Resources.Resources.ProductLibrariesDisplayName;

      /// <summary>
      /// Placeholder image used when a link has no usable thumbnail; ReadLink and ReadEntry compare
      /// thumbnail paths against it case-insensitively to recognise "no real image".
      /// </summary>
      private static readonly string NoFileImageThumbnailLink =
         new Uri("pack://application:,,,/Connect.Client.HomeView;component/Resources/Images/DWG_100.png").
            OriginalString;


      /// <summary>
      /// Placeholder used for an entry with no thumbnail at all; ReadEntry also treats a link
      /// thumbnail equal to it as a placeholder rather than a sized server image.
      /// </summary>
      public static readonly string NoProductImageThumbnailLink =
         new Uri(
            "pack://application:,,,/Connect.Client.Seek;component/Resources/Images/seek_files_256x256.png").
            OriginalString;

      /// <summary>
      ///   Don't change this (unless you want to upset the Seek folks again!).
      /// </summary>
      private static readonly string PRODID_PARAMETER = "&prodid=";

      /// <summary>
      /// Cached product identifier for AddProdId: null means not yet computed, and an empty string
      /// means computed but nothing to append.
      /// </summary>
      public static string m_prodId = null;

      /// <summary>
      /// Builds the start-page list: quick-link entries from the remote feed, or from configuration
      /// when the feed fails or is empty, followed by every configured product library. The ref
      /// parameter is overwritten with the feed URL before the request, so the caller sees it even
      /// when the request throws.
      /// </summary>
      public static List<Entry> ReadFeed(ref string url)
      {
         var entries = new List<Entry>();

         // Set either by an ErrorResponse element or by any exception; either case triggers the
         // configured quick-link fallback below.
         var isError = false;

         try
         {
            url = SeekConfiguration.Instance.RootUrl + SeekConfiguration.Instance.FeedApiUrl +
                  "CEQuicklinksACAD";
            using (var response = HttpRequestUtil.Request(url))
            using (var xmlReader = XmlReader.Create(response.GetResponseStream()))
            {
               // Stops reading as soon as an ErrorResponse element is seen, but any entries read
               // before it stay in the list.
               while (!isError && xmlReader.Read())
               {
                  if (xmlReader.NodeType == XmlNodeType.Element)
                  {
                     switch (xmlReader.Name)
                     {
                        case "entry":
                           xmlReader.MoveToContent();
                           // ReadSubtree limits ReadEntry to this element, so the outer loop
                           // resumes after the entry's end tag.
                           var entry = ReadEntry(xmlReader.ReadSubtree());
                           entry.Group = new GroupInfo(GroupInfo.QuickLinks, m_quickLinksDisplayName);
                           // The clickable link is the entry's XML API link made absolute with
                           // RootUrl, plus the prodid parameter; the alternate non-XML link
                           // ReadEntry stored is replaced.
                           entry.Link = AddProdId(SeekConfiguration.Instance.RootUrl + entry.APILink);
                           entries.Add(entry);
                           break;
                        case "ErrorResponse":
                           isError = true;
                           break;
                     }
                  }
               }
            }
         }
         catch(Exception e)
         {
            // Failures are logged and swallowed here, so the start page still shows configured
            // quick links and product libraries when the service is unreachable.
            ClientLog.LogException(e);
            isError = true;
         }

         // Configured quick links are added on top of whatever the feed already produced; for
         // example, an ErrorResponse after two feed entries yields those two plus every configured
         // quick link.
         if (isError || entries.Count == 0)
         {
            foreach (var quickLinks in SeekConfiguration.Instance.QuickLinks)
            {
               entries.Add(
                  new Entry
                     {
                        Title = quickLinks.Key,
                        Link = BuildSearchUrl(new SeekSearchCondition(string.Empty, quickLinks.Value)),
                        Group = new GroupInfo(GroupInfo.QuickLinks, m_quickLinksDisplayName)
                     });
            }
         }

         //append in the Product libraries if any
         foreach (var catalog in SeekConfiguration.Instance.ProductLibaries)
         {
            entries.Add(
               new Entry
                  {
                     Title = catalog.Key,
                     Link = BuildSearchUrl(new SeekSearchCondition(string.Empty, catalog.Value)),
                     Group = new GroupInfo(GroupInfo.ProductLibraries, m_productLibraryDisplayName)
                  });
         }

         return entries;
      }

      /// <summary>
      /// Fetches one page of results from a full query URL such as one from BuildSearchUrl plus
      /// AppendCountParameter. Unlike ReadFeed it catches nothing: request or parse failures, and
      /// any service errors turned into exceptions by HandleError, reach the caller.
      /// </summary>
      public static SearchResponse Search(string query)
      {
         var entries = new List<Entry>();
         var totalResults = 0;

         using (var response = HttpRequestUtil.Request(query))
         using (var xmlReader = XmlReader.Create(response.GetResponseStream()))
         {
            while (xmlReader.Read())
            {
               if (xmlReader.NodeType == XmlNodeType.Element)
               {
                  switch (xmlReader.Name)
                  {
                     case "SearchResponse":
                        xmlReader.MoveToContent();
                        // Requires the SearchResponse element to carry a numeric totalResults
                        // attribute; a missing or non-numeric value makes int.Parse throw.
                        totalResults = int.Parse(xmlReader.GetAttribute("totalResults"));
                        break;
                     case "entry":
                        xmlReader.MoveToContent();
                        var entry = ReadEntry(xmlReader.ReadSubtree());
                        entries.Add(entry);
                        break;
                     case "ErrorResponse":
                        // Throws when the error block holds at least one error; if it holds none,
                        // parsing simply continues.
                        HandleError(xmlReader);
                        break;
                  }
               }
            }
         }
         // TotalResults is the service's overall count, so it can exceed Entries.Count when
         // results span several pages.
         return new SearchResponse {Entries = entries, TotalResults = totalResults};
      }

      /// <summary>
      /// Maps an entry to the URL to open when it is selected, choosing by group: quick links keep
      /// their own link without the feed's source filter, product libraries become a catalog
      /// search, and everything else becomes a product API URL.
      /// </summary>
      public static string ResolveApiUrl(Entry entry)
      {
         string url = entry.Link;

         // Group names are compared case-insensitively; an entry with no group falls through to
         // the product branch.
         if (entry.Group != null && string.Compare(entry.Group.Name, GroupInfo.QuickLinks, true) == 0)
         {
            // The filter is lower-cased and matched against a lower-cased copy of the link, so the
            // match ignores case while Remove still works on the original link at the same index.
            string sourceFilter = "&source=CEQuicklinksACAD".ToLower();
            int index = entry.Link.ToLower().IndexOf(sourceFilter);
            if (index != -1)
            {
               // Only the first occurrence is removed.
               url = entry.Link.Remove(index, sourceFilter.Length);
            }
            else
            {
               url = entry.Link;
            }
         }
         else if (entry.Group != null &&
                  string.Compare(entry.Group.Name, GroupInfo.ProductLibraries, true) == 0)
         {
            // The catalog value is the library title prefixed with INTERNAL~, so a library titled
            // T searches for the catalog property with value INTERNAL~T.
            url =
               BuildSearchUrl(
                  new SeekSearchCondition(SeekSearchCondition.Properties.Catalog,
                                          string.Format("INTERNAL~{0}", entry.Title)));
         }
         else
         {
            url = ResolveProductUrl(entry);
         }

         return url;
      }

      /// <summary>
      /// Builds a complete search URL: the query text is the condition (as property:value, or the
      /// bare value when no property is set), joined with an OR group of every supported file type,
      /// then URL-encoded and given the prodid parameter.
      /// </summary>
      public static string BuildSearchUrl(SeekSearchCondition condition)
      {
         string url = SeekConfiguration.Instance.RootUrl + SeekConfiguration.Instance.SearchApiUrl;

         string search = string.Empty;

         // When the condition carries sub-conditions, none of them is written here, so only the
         // file-type clause (if any) reaches the query.
         if (condition.Conditions == null || condition.Conditions.Count == 0)
         {
            if (!string.IsNullOrEmpty(condition.Property))
            {
               // For example property P with value V gives the text P:V.
               search += string.Format("{0}:{1}", condition.Property, condition.Value);
            }
            else
            {
               search += condition.Value;
            }
         }

         // With value chair and supported types dwg and rfa the text becomes chair AND (F:dwg OR
         // F:rfa), where F is SeekSearchCondition.Properties.Filetype.
         if (SeekConfiguration.Instance.SupportedFileTypes != null &&
             SeekConfiguration.Instance.SupportedFileTypes.Length > 0)
         {
            search += " AND (";

            search += string.Format("{0}:{1}", SeekSearchCondition.Properties.Filetype,
                                   SeekConfiguration.Instance.SupportedFileTypes[0]);

            for (int i = 1; i < SeekConfiguration.Instance.SupportedFileTypes.Length; i++)
            {
               search += string.Format(" OR {0}:{1}", SeekSearchCondition.Properties.Filetype,
                                      SeekConfiguration.Instance.SupportedFileTypes[i]);
            }
            search += ")";
         }

         // Only the query text is encoded; the root and search API parts from configuration are
         // appended as they are.
         url += HttpUtility.UrlEncode(search);

         // The prodid suffix is added after encoding, so it is not encoded with the query.
         url = AddProdId(url);

         return url;
      }

      /// <summary>
      /// Appends the prodid parameter when a product id exists. The id is worked out on the first
      /// call only and cached in m_prodId for all later calls.
      /// </summary>
      private static string AddProdId(string url)
      {
         if (m_prodId == null)
         {
            // Set to empty first so that a missing host signature is cached as "no id" and not
            // looked up again on every call.
            m_prodId = string.Empty;
            string appName = AppHelper.HostAppSignature;

            if (!string.IsNullOrEmpty(appName))
            {
               m_prodId = string.Format("{0}:{1}:{2}", appName, "cex",
                                       System.Reflection.Assembly.GetExecutingAssembly().GetName().
                                          Version).ToLower();
            }
         }
         if (m_prodId != string.Empty)
         {
            // The id is appended as it is, without URL encoding.
            url = url + PRODID_PARAMETER + m_prodId;
         }
         return url;
      }

      /// <summary>
      /// Removes the prodid parameter and its value from a URL, keeping any parameters after it.
      /// The token is matched case-insensitively.
      /// </summary>
      public static string CleanseSeekUrl(string url)
      {
         int index = url.IndexOf(PRODID_PARAMETER, StringComparison.InvariantCultureIgnoreCase);
         if (index >= 0)
         {
            // Keeps everything before the token; the value runs up to the next ampersand or to the
            // end of the string.
            string newUrl = url.Substring(0, index);
            if (url.IndexOf('&', index + 1) >= 0)
            {
               // For example a?q=x&prodid=abc&count=5 becomes a?q=x followed by &count=5, that is
               // a?q=x&count=5; without a later ampersand the URL simply ends at a?q=x.
               newUrl += url.Substring(url.IndexOf('&', index + 1));
            }
            url = newUrl;
         }
         return url;
      }

      public static string AppendCountParameter(string url)
      {
         // Adds the configured page size with no check for an existing count parameter, so calling
         // it twice appends a second one.
         url = url + "&count=" + SeekConfiguration.Instance.SearchPageSize;
         return url;
      }

      /// <summary>
      /// Turns an entry's link into its product API URL by inserting ProductApiUrl right after the
      /// RootUrl prefix.
      /// </summary>
      private static string ResolveProductUrl(Entry entry)
      {
         string rootUrl = SeekConfiguration.Instance.RootUrl;
         // Assumes the link starts with RootUrl: with root R and link R followed by p the result
         // is R, then ProductApiUrl, then p. A link shorter than RootUrl makes Insert throw.
         string result = entry.Link.Insert(rootUrl.Length, SeekConfiguration.Instance.ProductApiUrl);
         return result;
      }

      /// <summary>
      /// Collects every error message in the ErrorResponse element and throws one Exception whose
      /// message has one line per error.
      /// </summary>
      private static void HandleError(XmlReader xmlReader)
      {
         xmlReader.MoveToContent();
         List<SeekAPIError> errors = ReadErrors(xmlReader.ReadSubtree());

         StringBuilder errorMessage = new StringBuilder();
         if (errors.Count > 0)
         {
            foreach (SeekAPIError seekAPIError in errors)
            {
               // A line break goes between messages, not before the first one.
               if(errorMessage.Length != 0)
               {
                  errorMessage.AppendLine();
               }
               errorMessage.Append(seekAPIError.Message);
            }
            throw new Exception(errorMessage.ToString());
         }
      }

      /// <summary>
      /// Accepts two error layouts: Error elements with code, message and description children, and
      /// bare errorCode elements whose text is taken as the message. Element names are matched
      /// case-sensitively.
      /// </summary>
      private static List<SeekAPIError> ReadErrors(XmlReader xmlReader)
      {
         List<SeekAPIError> errors = new List<SeekAPIError>();
         while (xmlReader.Read())
         {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
               if (string.Compare(xmlReader.Name, "Error", false) == 0)
               {
                  errors.Add(ReadError(xmlReader.ReadSubtree()));
               }
                  //correct Seek service Error respond format
               else if (string.Compare(xmlReader.Name, "errorCode", false) == 0)
               {
                  SeekAPIError error = new SeekAPIError();
                  xmlReader.MoveToContent();
                  error.Message = xmlReader.ReadString();
                  errors.Add(error);
               }
            }
         }
         return errors;
      }

      /// <summary>
      /// Fills one SeekAPIError from the children of an Error element; a missing child leaves that
      /// field at its default, and a repeated one overwrites the earlier value.
      /// </summary>
      private static SeekAPIError ReadError(XmlReader xmlReader)
      {
         SeekAPIError error = new SeekAPIError();

         while (xmlReader.Read())
         {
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
            }
         }
         return error;
      }

      /// <summary>
      /// Reads only the totalResults attribute of the first SearchResponse element and drops the
      /// rest of the reply; it needs the same numeric attribute as Search.
      /// </summary>
      private static int GetTotalResultsOnly(string query)
      {
         int totalResults = 0;
         using (var response = HttpRequestUtil.Request(query))
         using (var xmlReader = XmlReader.Create(response.GetResponseStream()))
         {
            xmlReader.ReadToFollowing("SearchResponse");
            totalResults = int.Parse(xmlReader.GetAttribute("totalResults"));
         }
         return totalResults;
      }

      /// <summary>
      /// Builds one Entry from an entry subtree. Links are sorted by their rel value into the
      /// thumbnail, main and API links, logo, source-page link, or downloadable files. Properties,
      /// family or part data and category are added, then download paths and default thumbnails are
      /// filled in once the whole element has been read.
      /// </summary>
      private static Entry ReadEntry(XmlReader xmlReader)
      {
         var entry = new Entry();
         entry.Links = new List<Link>();

         while (xmlReader.Read())
         {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
               switch (xmlReader.Name)
               {
                  case "id":
                     xmlReader.MoveToContent();
                     entry.Id = xmlReader.ReadString();
                     break;
                  case "summary":
                     xmlReader.MoveToContent();
                     // Summary and title text is HTML-decoded, so escaped markup such as &amp;
                     // becomes &.
                     entry.Summary = HttpUtility.HtmlDecode(xmlReader.ReadString());
                     break;
                  case "title":
                     xmlReader.MoveToContent();
                     entry.Title = HttpUtility.HtmlDecode(xmlReader.ReadString());
                     break;
                  case "link":
                     xmlReader.MoveToContent();
                     var link = ReadLink(xmlReader.ReadSubtree());
                     if (link == null)
                        break;

                     switch (link.Rel)
                     {
                        case "thumb":
                           // A placeholder thumbnail means there is no server-sized image to
                           // derive, so the href is used for both sizes.
                           if (string.Compare(NoProductImageThumbnailLink, link.ThumbnailFile, true) == 0 ||
                               string.Compare(NoFileImageThumbnailLink, link.ThumbnailFile, true) == 0)
                           {
                              entry.ThumbnailLink = link.Href;
                              entry.BigThumbnailLink = link.Href;
                           }
                           else if (!string.IsNullOrEmpty(link.ThumbnailFile))
                           {
                              // A real thumbnail file is turned into two sized variants; for
                              // img.png the small one is img.thumb.png and the large one
                              // img.detail.png.
                              entry.ThumbnailLink = GetThumbnailBySize(link.ThumbnailFile, ThumbnailSize.Dimensions_64_64);
                              entry.BigThumbnailLink = GetThumbnailBySize(link.ThumbnailFile, ThumbnailSize.Dimensions_256_256);
                           }
                           else if (!string.IsNullOrEmpty(link.Href))
                           {
                              entry.ThumbnailLink = link.Href;
                              entry.BigThumbnailLink = link.Href;
                           }
                           break;
                        case "alternate":
                           // An XML alternate link is the API link that ReadFeed uses; any other
                           // alternate type is the link shown to the user.
                           if (string.Compare(link.Type, "text/xml", true) == 0)
                           {
                              entry.APILink = link.Href;
                           }
                           else
                           {
                              entry.Link = link.Href;
                           }
                           break;
                        case "via":
                        case "manuflogo":
                           if (link.ThumbnailFile != null)
                           {
                              // A placeholder thumbnail is never used as the logo, so Logo stays
                              // as it was.
                              if (string.Compare(NoFileImageThumbnailLink, link.ThumbnailFile, true) != 0)
                              {
                                 entry.Logo = link.ThumbnailFile;
                              }
                           }
                           break;
                        case "web":
                           entry.ViewSourceLink = link.Href;
                           break;
                        default:
                           // Links of any other rel become downloadable files only when
                           // MIMEConstants knows their type; links with an unknown type are
                           // dropped.
                           string displayName = MIMEConstants.GetMIMEDisplayName(link.Type);
                           if (displayName != null)
                           {
                              link.DisplayType = displayName.ToUpper();

                              if (string.IsNullOrEmpty(link.ThumbnailFile))
                              {
                                 // The fallback icon depends on the display type; for example a
                                 // type shown as DWFX gets the dwf icon, and a type with no case
                                 // here gets the generic icon.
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
                           break;
                     }
                     break;
                  case "source":
                     xmlReader.MoveToContent();
                     // The source element is read through to its end and nothing is kept, so its
                     // children are not picked up by this loop as entry fields.
                     ReadSource(xmlReader.ReadSubtree());
                     break;
                  case "A:properties":
                     xmlReader.MoveToContent();
                     var properties = ReadProperties(xmlReader.ReadSubtree());
                     string approvedKey = "isApproved";
                     // Approval needs an isApproved property whose value is exactly the lowercase
                     // text true; any other value or a missing property clears the flag.
                     if (properties.ContainsKey(approvedKey) && properties[approvedKey] == "true")
                     {
                        entry.IsManufacturerApproved = true;
                     }
                     else
                     {
                        entry.IsManufacturerApproved = false;
                     }
                     break;
                  case "A:family":
                     xmlReader.MoveToContent();
                     // Family and part data share the Item field, so the last family or part
                     // element in the entry is the one kept.
                     entry.Item = ReadFamily(xmlReader.ReadSubtree());
                     break;
                  case "A:part":
                     xmlReader.MoveToContent();
                     entry.Item = ReadPart(xmlReader.ReadSubtree());
                     break;
                  case "category":
                     xmlReader.MoveToContent();
                     Category category = ReadCategory(xmlReader.ReadSubtree());
                     // Only categories in the std:oc1 scheme are kept; if several match, the last
                     // one wins.
                     if (category.Scheme == "std:oc1")
                     {
                        entry.Category = category;
                     }
                     break;
               }
            }
         }

         // Runs after the loop because the download location is worked out from the finished entry
         // and applied to every file link.
         var downloadLocation = DownloadUtils.GetDownloadLocation(entry);
         foreach (var link in entry.Links)
         {
            link.EstablishDownloadPath(downloadLocation);
         }

         // Entries with no thumbnail get the product placeholder, so both thumbnail fields are
         // always non-empty on return.
         if (string.IsNullOrEmpty(entry.ThumbnailLink))
         {
            entry.ThumbnailLink = NoProductImageThumbnailLink;
         }

         if (string.IsNullOrEmpty(entry.BigThumbnailLink))
         {
            entry.BigThumbnailLink = NoProductImageThumbnailLink;
         }

         // SupportedLinks is derived from the final Links list, including the fallback icons set
         // above.
         entry.SupportedLinks = FileUtils.GetSupportedFiles(entry.Links);

         return entry;
      }

      private static void ReadSource(XmlReader xmlReader)
      {
         while (xmlReader.Read())
         {
         }
      }

      private static Item ReadPart(XmlReader xmlReader)
      {
         return ReadItem(Item.ItemType.Part, xmlReader);
      }

      /// <summary>
      /// Collects name/value pairs from A:property elements in the Namespaces.ADSK_PART_ATOM
      /// namespace. The element is matched by its prefixed name, so the reply must use the A prefix
      /// for this namespace.
      /// </summary>
      private static Dictionary<string, string> ReadProperties(XmlReader xmlReader)
      {
         Dictionary<string, string> results = new Dictionary<string, string>();
         xmlReader.MoveToContent();
         while (xmlReader.Read())
         {
            if (xmlReader.NodeType == XmlNodeType.Element &&
                xmlReader.NamespaceURI == Namespaces.ADSK_PART_ATOM &&
                xmlReader.Name == "A:property")
            {
               Property prop = ReadProperty(xmlReader.ReadSubtree());
               if (!string.IsNullOrEmpty(prop.Name))
               {
                  // Properties with an empty or missing name are skipped; a duplicate name makes
                  // Dictionary.Add throw ArgumentException, which ends the parse of the entry.
                  results.Add(prop.Name, prop.Value);
               }
            }
         }
         return results;
      }

      /// <summary>
      /// Reads the A:name and A:value children of one property; a missing child leaves that field
      /// at its default.
      /// </summary>
      private static Property ReadProperty(XmlReader xmlReader)
      {
         Property prop = new Property();
         xmlReader.MoveToContent();
         while (xmlReader.Read())
         {
            if (xmlReader.Name == "A:name")
            {
               prop.Name = xmlReader.ReadString();
            }
            else if (xmlReader.Name == "A:value")
            {
               prop.Value = xmlReader.ReadString();
            }
         }
         return prop;
      }

      private static Item ReadFamily(XmlReader xmlReader)
      {
         return ReadItem(Item.ItemType.Family, xmlReader);
      }

      /// <summary>
      /// Reads a family or part element into an Item. Known elements in Namespaces.ADSK_PART_ATOM
      /// fill manufacturer, suppliers, part numbers, ratings, title and nested parts. Elements in
      /// any other namespace become NormalizedAttribute rows for display. Nested A:part elements
      /// are read by calling this method again on their subtree.
      /// </summary>
      private static Item ReadItem(Item.ItemType type, XmlReader xmlReader)
      {
         xmlReader.MoveToContent();
         var item = new Item();
         item.Type = type;

         while (xmlReader.Read())
         {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
               if (xmlReader.NamespaceURI == Namespaces.ADSK_PART_ATOM)
               {
                  switch (xmlReader.Name)
                  {
                     case "A:manuf":
                        // Moves down to the manufacturer's name child; when there is no such
                        // child, or its text is empty, the element is skipped and Manufacturer
                        // keeps its earlier value.
                        if (!xmlReader.ReadToDescendant("name", Namespaces.ADSK_PART_ATOM))
                           continue;

                        var manuf = xmlReader.ReadString();
                        if (string.IsNullOrEmpty(manuf))
                           continue;
                        item.Manufacturer = manuf;
                        break;
                     case "A:supplier":

                        xmlReader.MoveToContent();
                        var supplier = xmlReader.ReadString();
                        if (string.IsNullOrEmpty(supplier))
                           continue;
                        // Each non-empty supplier element adds one entry, so repeated suppliers
                        // are all kept in order.
                        item.Suppliers.Add(supplier);
                        break;
                     case "A:partno":

                        xmlReader.MoveToContent();
                        if (xmlReader.HasAttributes)
                        {
                           while (xmlReader.MoveToNextAttribute())
                           {
                              // Only the rel attribute chooses the kind of part number; a rel
                              // value outside the five handled ones adds nothing.
                              if (xmlReader.Name == "rel")
                              {
                                 var relAttrib = xmlReader.Value;
                                 xmlReader.MoveToElement();
                                 var partNumber = xmlReader.ReadString();

                                 if (string.IsNullOrEmpty(partNumber))
                                    continue;

                                 switch (relAttrib)
                                 {
                                    case "manuf":
                                       item.PartNumbers.Add(Item.PartNumberType.Manufacturer, partNumber);
                                       break;
                                    case "supplier":
                                       item.PartNumbers.Add(Item.PartNumberType.Supplier, partNumber);
                                       break;
                                    case "agg":
                                       item.PartNumbers.Add(Item.PartNumberType.Aggregator, partNumber);
                                       break;
                                    case "user":
                                       item.PartNumbers.Add(Item.PartNumberType.User, partNumber);
                                       break;
                                    case "author":
                                       item.PartNumbers.Add(Item.PartNumberType.Author, partNumber);
                                       break;
                                 }
                              }
                           }
                        }
                        else
                        {
                           // A part number with no attributes is recorded under all five part
                           // number types.
                           var partNumber = xmlReader.ReadString();
                           if (!string.IsNullOrEmpty(partNumber))
                           {
                              item.PartNumbers.Add(Item.PartNumberType.Manufacturer, partNumber);
                              item.PartNumbers.Add(Item.PartNumberType.Supplier, partNumber);
                              item.PartNumbers.Add(Item.PartNumberType.Aggregator, partNumber);
                              item.PartNumbers.Add(Item.PartNumberType.User, partNumber);
                              item.PartNumbers.Add(Item.PartNumberType.Author, partNumber);
                           }
                        }

                        break;
                     case "A:rating":
                        xmlReader.MoveToContent();
                        string ratingTerm = null;
                        string ratingLabel = null;
                        ReadRating(xmlReader.ReadSubtree(), out ratingTerm, out ratingLabel);
                        // A rating is stored only when both its term and its label are non-empty.
                        if (!string.IsNullOrEmpty(ratingTerm) && !string.IsNullOrEmpty(ratingLabel))
                        {
                           item.Ratings.Add(ratingTerm, ratingLabel);
                        }
                        break;
                     case "A:title":
                        xmlReader.MoveToContent();
                        item.Title = xmlReader.ReadString();
                        break;

                     case "A:part":
                        xmlReader.MoveToContent();
                        item.Parts.Add(ReadItem(Item.ItemType.Part, xmlReader.ReadSubtree()));
                        break;
                  }
               }
                  //could be a NormalizedAttribute
               else
               {
                  NormalizedAttribute attr = new NormalizedAttribute();
                  // The element name, with underscores turned into spaces, is the default display
                  // name; a displayName attribute overrides it.
                  attr.DisplayName = xmlReader.Name.Replace('_',' ');
                  if (xmlReader.HasAttributes)
                  {
                     while (xmlReader.MoveToNextAttribute())
                     {
                        switch (xmlReader.Name)
                        {
                           case "id":
                              attr.Id = xmlReader.Value;
                              break;
                           case "displayName":
                              attr.DisplayName = xmlReader.Value.Replace('_',' ');
                              break;
                           case "actualValue":
                              attr.ActualValue = xmlReader.Value;
                              break;
                           case "normalizedValue":
                              attr.NormalizedValue = xmlReader.Value;
                              break;
                        }
                     }
                  }
                  // Moves back from the attributes to the element so its subtree and outer XML can
                  // be read.
                  xmlReader.MoveToElement();
                  //call to try and get the value as text
                  XmlReader attrReader = xmlReader.ReadSubtree();
                  attrReader.MoveToContent();
                  // ReadValue gets the element's text, or a list or range built from its children
                  // when it has no text.
                  attr.DisplayValue = ReadValue(attrReader.ReadOuterXml()).Trim();

                  //replace tabs and new lines
                  attr.DisplayValue = attr.DisplayValue.Replace("\t", "");
                  attr.DisplayValue = attr.DisplayValue.Replace("\n", "");

                  // Only the first attribute with a given display name is kept; later duplicates
                  // are dropped.
                  if (!item.NormalizedAttributes.Any(a => a.DisplayName == attr.DisplayName))
                     item.NormalizedAttributes.Add(attr);
               }
            }
         }
         return item;
      }

      /// <summary>
      /// Returns the text of the term and label children of a rating element; both stay null when
      /// missing.
      /// </summary>
      private static void ReadRating(XmlReader xmlReader, out string ratingTerm, out string ratingLabel)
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
               }
            }
         }
      }

      /// <summary>
      /// Turns an attribute element's XML into display text. Plain text is returned trimmed;
      /// otherwise the value children are joined with commas, or the first and last children are
      /// joined with a dash.
      /// </summary>
      private static string ReadValue(string outterXml)
      {
         string result = string.Empty;
         //try to read it as text
         using (XmlReader xmlReader = XmlReader.Create(new StringReader(outterXml)))
         {
            xmlReader.MoveToContent();
            // Text is tried first; only an element with no text of its own goes on to the list and
            // range parsing below.
            result = xmlReader.ReadString().Trim();
         }

         //if we have a result return
         if (!string.IsNullOrEmpty(result))
            return result;

         //no result so parse as a range type
         using (XmlReader xmlReader = XmlReader.Create(new StringReader(outterXml)))
         {
            List<string> valueList = new List<string>();
            string first = string.Empty;
            string inc = string.Empty;
            string last = string.Empty;

            xmlReader.MoveToContent();
            while (xmlReader.Read())
            {
               if (xmlReader.NodeType == XmlNodeType.Element)
               {
                  switch (xmlReader.Name)
                  {
                     case "value":
                        valueList.Add(xmlReader.ReadString());
                        break;
                     case "first":
                        first = xmlReader.ReadString();
                        break;
                     case "inc":
                        inc = xmlReader.ReadString();
                        break;
                     case "last":
                        last = xmlReader.ReadString();
                        break;
                  }
               }
            }

            // Values 10 and 20 give 10, 20; the trailing comma and space are removed after the
            // loop.
            if (valueList.Count != 0)
            {
               foreach (string val in valueList)
               {
                  result += val + ", ";
               }

               //remove the last two chars
               result = result.Remove(result.Length - 2);
            }
            else
            {
               // With no value children, first 1 and last 5 give 1-5; if neither is present the
               // result is a lone dash.
               result = first + "-" + last;
            }
         }

         return result;
      }

      /// <summary>
      /// Builds a Category from child elements named id, label, scheme and term; any missing child
      /// leaves an empty string.
      /// </summary>
      private static Category ReadCategory(XmlReader xmlReader)
      {
         string id = string.Empty;
         string label = string.Empty;
         string scheme = string.Empty;
         string term = string.Empty;


         while (xmlReader.Read())
         {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
               switch (xmlReader.Name)
               {
                  case "id":
                     id = xmlReader.ReadString();
                     break;
                  case "label":
                     label = xmlReader.ReadString();
                     break;
                  case "scheme":
                     scheme = xmlReader.ReadString();
                     break;
                  case "term":
                     term = xmlReader.ReadString();
                     break;
               }
            }
         }

         return new Category(id, label, scheme, term);
      }

      /// <summary>
      /// Reads one link element: rel, type, href and size from its attributes, then thumbnail,
      /// title and product from children in Namespaces.ADSK_PART_ATOM. It always returns a link
      /// with a non-empty ThumbnailFile.
      /// </summary>
      private static Link ReadLink(XmlReader xmlReader)
      {
         xmlReader.MoveToContent();
         var link = new Link();

         if (xmlReader.HasAttributes)
         {
            while (xmlReader.MoveToNextAttribute())
            {
               switch (xmlReader.Name)
               {
                  case "rel":
                     link.Rel = xmlReader.Value;
                     break;
                  case "type":
                     link.Type = xmlReader.Value;
                     break;
                  case "href":
                     link.Href = xmlReader.Value;
                     break;
                  case "size":
                     // A size attribute that is not a whole number makes long.Parse throw, which
                     // ends the parse of the entry.
                     link.Size = long.Parse(xmlReader.Value);
                     break;
               }
            }
         }

         while (xmlReader.Read())
         {
            xmlReader.MoveToContent();

            if (xmlReader.NamespaceURI == Namespaces.ADSK_PART_ATOM)
            {
               switch (xmlReader.Name)
               {
                  case "A:thumbnail-file":
                     // A thumbnail element with no src attribute keeps any earlier value instead
                     // of clearing it.
                     link.ThumbnailFile = xmlReader.GetAttribute("src") ?? link.ThumbnailFile;
                     // A relative path containing ./ is replaced with the file placeholder, so it
                     // is never used as an image location.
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
               }
            }
         }

         // A link with no thumbnail gets the file placeholder, which ReadEntry then treats as "no
         // real image".
         if (string.IsNullOrEmpty(link.ThumbnailFile))
         {
            link.ThumbnailFile = NoFileImageThumbnailLink;
         }

         return link;
      }

      /// <summary>
      ///   This method is called in two scenarios.
      ///   1. When we get the thumbnail from the search results. In this case, the thumbnail size will
      ///   be the size of the search image that we request. Recently Seek updated their method to
      ///   return the appropriately sized thumbnail for us, but for backwards compatability we are
      ///   leaving this here.
      ///   2. When we load a product. In this case the Seek web server has added the appropriate
      ///   size to the thumbnail file name and this function just returns the thumnail without
      ///   altering it.
      /// </summary>
      /// <param name="thumbnail"> </param>
      /// <param name="size"> </param>
      /// <returns> </returns>
      private static string GetThumbnailBySize(string thumbnail, ThumbnailSize size)
      {
         // Each sized name is made by inserting a marker before the last dot: img.png becomes
         // img.thumb.png or img.detail.png. A name with no dot gives -1 here, which makes Insert
         // throw.
         int extensionPosition = thumbnail.LastIndexOf('.');
         switch (size)
         {
            case ThumbnailSize.Default:
               return thumbnail;
            case ThumbnailSize.Dimensions_64_64:
               return thumbnail.Insert(extensionPosition, ".thumb");
            case ThumbnailSize.Dimensions_256_256:
            default:
               return thumbnail.Insert(extensionPosition, ".detail");
         }
      }

      #region Nested type: ThumbnailSize

      /// <summary>
      /// Thumbnail variants GetThumbnailBySize can produce: Default keeps the name unchanged, and
      /// the two sizes add the thumb or detail marker.
      /// </summary>
      private enum ThumbnailSize
      {
         Default,
         Dimensions_64_64,
         Dimensions_256_256
      }

      #endregion
   }
}

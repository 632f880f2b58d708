// Stand-in for the catalogue web service, which can't be reached from here.
// A small HttpListener server that answers the client's API calls (quick-links feed, search, product
// details), and serves images, downloadable files and simple site pages. Every answer is computed from
// catalogue.xml and the request.
// Start:  dotnet run --project stubs/SeekService -- 8080   (listens on http://127.0.0.1:8080/ until killed)

using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace SeekService;

sealed record StubFile(int Index, string Rel, string Type, string Title)
{
    public string Ext => Type switch { "application/dwg" => "dwg", "application/dwt" => "dwt", "application/pdf" => "pdf", _ => "bin" };
}

sealed record Product(string Id, string Library, bool Approved, string Title, string Manufacturer, string PartNo,
    List<string> Categories, string Html, List<XElement> Specs, List<StubFile> Files, string SearchText);

sealed record Reply(int Status, string Type, byte[] Body, string FileName = null);

static class Program
{
    const string Atom = "http://www.w3.org/2005/Atom";
    // The part-data namespace is the client's own constant (SeekTypes.cs, linked into this project).
    static readonly string PartNs = Connect.Client.SeekIntegration.SeekServiceProxy.Namespaces.ADSK_PART_ATOM;
    static string Base; // http://127.0.0.1:<port>, no trailing slash: the client's RootUrl; every absolute URL starts with it
    static List<string> Libraries = new();
    static List<(string Title, string Query)> QuickLinks = new();
    static readonly List<Product> Products = new();
    static readonly ConcurrentDictionary<string, byte[]> Pngs = new();

    static async Task Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8080;
        Base = "http://127.0.0.1:" + port;
        Load(Path.Combine(AppContext.BaseDirectory, "catalogue.xml"));
        var listener = new HttpListener();
        listener.Prefixes.Add(Base + "/");
        listener.Start();
        Console.WriteLine($"Catalogue stand-in: {Products.Count} products in {Libraries.Count} libraries, listening on {Base}/");
        while (true)
        {
            var ctx = await listener.GetContextAsync();
            _ = Task.Run(() => Handle(ctx));
        }
    }

    static void Load(string path)
    {
        var root = XDocument.Load(path).Root;
        Libraries = root.Elements("library").Select(e => (string)e.Attribute("name")).ToList();
        QuickLinks = root.Elements("quicklink").Select(e => ((string)e.Attribute("title"), (string)e.Attribute("query"))).ToList();
        foreach (var e in root.Elements("product"))
        {
            string html = e.Element("description").Value.Trim().Replace("{base}", Base);
            string title = e.Element("title").Value, manuf = e.Element("manufacturer").Value, partNo = e.Element("partno").Value;
            var cats = e.Elements("category").Select(c => c.Value).ToList();
            var files = e.Elements("file").Select((f, i) => new StubFile(i + 1, (string)f.Attribute("rel"), (string)f.Attribute("type"), (string)f.Attribute("title"))).ToList();
            // Free text is matched against title, description text, manufacturer, part number and categories.
            string text = string.Join(" ", new[] { title, PlainText(html), manuf, partNo }.Concat(cats)).ToLowerInvariant();
            Products.Add(new Product((string)e.Attribute("id"), (string)e.Attribute("library"), (bool?)e.Attribute("approved") ?? false,
                title, manuf, partNo, cats, html, e.Elements("spec").ToList(), files, text));
        }
    }

    static string PlainText(string html) => WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")).Replace('\u00A0', ' ');

    // ---- HTTP ----

    static void Handle(HttpListenerContext ctx)
    {
        Reply r;
        try
        {
            string raw = ctx.Request.RawUrl ?? "/";
            int qm = raw.IndexOf('?');
            string path = Uri.UnescapeDataString(qm < 0 ? raw : raw[..qm]);
            r = ctx.Request.HttpMethod is "GET" or "HEAD" ? Route(path, ParseQuery(qm < 0 ? "" : raw[(qm + 1)..])) : Text(405, "Only GET is supported");
        }
        catch (Exception ex) { r = Text(500, ex.ToString()); }
        try
        {
            ctx.Response.StatusCode = r.Status;
            ctx.Response.ContentType = r.Type;
            if (r.FileName != null) ctx.Response.AddHeader("Content-Disposition", $"attachment; filename=\"{r.FileName}\"");
            ctx.Response.ContentLength64 = r.Body.Length;
            if (ctx.Request.HttpMethod != "HEAD") ctx.Response.OutputStream.Write(r.Body);
            ctx.Response.Close();
        }
        catch (Exception) { /* the client went away */ }
        Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.HttpMethod} {ctx.Request.RawUrl} -> {r.Status}");
    }

    static Dictionary<string, string> ParseQuery(string query)
    {
        var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var part in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = part.IndexOf('=');
            d[HttpUtility.UrlDecode(eq < 0 ? part : part[..eq])] = eq < 0 ? "" : HttpUtility.UrlDecode(part[(eq + 1)..]); // repeated: last wins
        }
        return d;
    }

    static Reply Route(string path, Dictionary<string, string> q)
    {
        string p = path.TrimEnd('/');
        bool Is(string s) => string.Equals(p, s, StringComparison.OrdinalIgnoreCase);
        if (Is("/api/feed/v1/atom10/xml")) return XmlReply(Feed);
        if (Is("/api/search/v1/lite/xml")) return ApiSearch(q);
        if (Is("/api/product/v1/pa/xml")) return ApiProduct(q);
        if (p == "") return Html("Product catalogue (local stand-in)", HomePage());
        if (p == "/search") return SitePage(q);
        if (p.StartsWith("/product/") && ByPath(p) is Product prod) return Html(prod.Title, ProductPage(prod));
        if (p.StartsWith("/manufacturer/"))
        {
            var list = Products.Where(x => "/manufacturer/" + Slug(x.Manufacturer) == p).ToList();
            if (list.Count > 0) return Html(list[0].Manufacturer, ListHtml(list));
        }
        if (p.StartsWith("/img/") && p.EndsWith(".png")) return new Reply(200, "image/png", Png(p));
        var m = Regex.Match(p, @"^/files/(?<id>.+)-(?<n>\d+)\.(?<ext>\w+)$");
        if (m.Success && Products.FirstOrDefault(x => x.Id == m.Groups["id"].Value) is Product fp
            && fp.Files.FirstOrDefault(f => f.Index.ToString(CultureInfo.InvariantCulture) == m.Groups["n"].Value && f.Ext == m.Groups["ext"].Value) is StubFile file)
            return new Reply(200, file.Type, FileBytes(fp, file), p[7..]);
        return Text(404, "Not found: " + path);
    }

    static Reply Text(int status, string text) => new(status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text + "\n"));

    // ---- Query grammar, as the client builds it (BuildSearchUrl):
    //      [ "prop:value" | free-text terms ] [ " AND (filetype:T1 OR filetype:T2 ...)" ]
    //      prop is catalog (value "INTERNAL~<library>" or "<library>"), category, manufacturer or filetype;
    //      the value is the whole rest, compared case-insensitively. Free-text terms are AND-ed, each a
    //      case-insensitive whole word (or word run) of the product's text. The trailing filter keeps products with a
    //      file of one of the types. An empty remainder matches every product.

    static readonly Regex FilterRx = new(@"^(?<rest>.*?)\s*\bAND\s*\(\s*(?<types>filetype:[^\s()]+(?:\s+OR\s+filetype:[^\s()]+)*)\s*\)$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);
    static readonly Regex PropRx = new(@"^(?<prop>catalog|category|manufacturer|filetype):(?<value>.+)$",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);

    static List<Product> Find(string query, out string error)
    {
        error = null;
        string rest = (query ?? "").Trim();
        if (rest.Length == 0) { error = "The query is empty"; return null; }
        int depth = 0;
        foreach (char c in rest) if ((depth += c == '(' ? 1 : c == ')' ? -1 : 0) < 0) break;
        if (depth != 0) { error = "Unbalanced parentheses in the query"; return null; }
        IEnumerable<Product> found = Products;
        var f = FilterRx.Match(rest);
        if (f.Success)
        {
            var types = Regex.Matches(f.Groups["types"].Value, @"filetype:([^\s()]+)", RegexOptions.IgnoreCase).Select(x => x.Groups[1].Value).ToList();
            found = found.Where(p => p.Files.Any(x => types.Contains(x.Type, StringComparer.OrdinalIgnoreCase)));
            rest = f.Groups["rest"].Value.Trim();
        }
        var pm = PropRx.Match(rest);
        if (rest.Length == 0) { }
        else if (pm.Success)
        {
            string prop = pm.Groups["prop"].Value.ToLowerInvariant(), value = pm.Groups["value"].Value.Trim();
            if (prop == "catalog" && value.StartsWith("INTERNAL~", StringComparison.OrdinalIgnoreCase)) value = value["INTERNAL~".Length..];
            bool Same(string s) => string.Equals(s, value, StringComparison.OrdinalIgnoreCase);
            found = prop switch
            {
                "catalog" => found.Where(p => Same(p.Library)),
                "category" => found.Where(p => p.Categories.Any(Same)),
                "filetype" => found.Where(p => p.Files.Any(x => Same(x.Type))),
                _ => found.Where(p => Same(p.Manufacturer)),
            };
        }
        else
        {
            var terms = Regex.Split(rest.Replace('(', ' ').Replace(')', ' ').Replace('"', ' '), @"\s+")
                .Where(t => t.Length > 0 && t != "AND").Select(t => t.ToLowerInvariant()).ToList();
            var rxs = terms.Select(t => new Regex(@"(?<![\p{L}\p{N}])" + Regex.Escape(t) + @"(?![\p{L}\p{N}])")).ToList();
            found = found.Where(p => rxs.All(rx => rx.IsMatch(p.SearchText)));
        }
        return found.ToList();
    }

    static bool Paging(Dictionary<string, string> q, out int start, out int count, out string error)
    {
        start = 0; count = 20; error = null;
        if (q.TryGetValue("startIndex", out var s) && (!int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out start)))
            error = "startIndex must be a non-negative integer";
        else if (q.TryGetValue("count", out var c) && (!int.TryParse(c, NumberStyles.None, CultureInfo.InvariantCulture, out count) || count < 1 || count > 100))
            error = "count must be an integer from 1 to 100";
        return error == null;
    }

    static Product ByPath(string uri)
    {
        if (uri.StartsWith(Base, StringComparison.Ordinal)) uri = uri[Base.Length..];
        var m = Regex.Match(uri, @"^/product/(?<id>[^/?#&]+)/?$");
        return m.Success ? Products.FirstOrDefault(p => p.Id == m.Groups["id"].Value) : null;
    }

    // ---- API answers (XML, indented: the client's attribute reader skips one node after each spec element) ----

    static Reply ApiSearch(Dictionary<string, string> q)
    {
        if (!q.TryGetValue("q", out var query)) return Error("The parameter q is missing", "A search needs q=<query>");
        var found = Find(query, out var err);
        if (found == null) return Error(err, "Query: " + query);
        if (!Paging(q, out int start, out int count, out err)) return Error(err, "Bad paging parameters");
        return XmlReply(w =>
        {
            StartResponse(w, found.Count);
            foreach (var p in found.Skip(start).Take(count)) WriteEntry(w, p);
            w.WriteEndElement();
        });
    }

    static Reply ApiProduct(Dictionary<string, string> q)
    {
        if (!q.TryGetValue("uri", out var uri) || uri.Length == 0) return Error("The parameter uri is missing", "A product request needs uri=/product/<id>");
        var p = ByPath(uri);
        if (p == null) return Error("Unknown product: " + uri, "No product has this address");
        return XmlReply(w => { StartResponse(w, 1); WriteEntry(w, p); w.WriteEndElement(); });
    }

    static Reply Error(string message, string description) => XmlReply(w =>
    {
        w.WriteStartElement("ErrorResponse");
        w.WriteStartElement("Error");
        w.WriteElementString("code", "400");
        w.WriteElementString("message", message);
        w.WriteElementString("description", description);
        w.WriteEndElement();
        w.WriteEndElement();
    }); // HTTP 200 all the same: the client's request helper throws on 4xx before reading the body

    static Reply XmlReply(Action<XmlWriter> write)
    {
        var ms = new MemoryStream();
        using (var w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true, IndentChars = "  " }))
        {
            w.WriteStartDocument();
            write(w);
            w.WriteEndDocument();
        }
        return new Reply(200, "application/xml; charset=utf-8", ms.ToArray());
    }

    static void Feed(XmlWriter w)
    {
        w.WriteStartElement("feed", Atom);
        w.WriteElementString("id", Base + "/feed/quicklinks");
        w.WriteElementString("title", "Quick links");
        for (int i = 0; i < QuickLinks.Count; i++)
        {
            w.WriteStartElement("entry");
            w.WriteElementString("id", "ql-" + (i + 1));
            w.WriteElementString("title", WebUtility.HtmlEncode(QuickLinks[i].Title));
            // Root-relative path that already holds '?': the client appends "&prodid=..." and "&count=N".
            Link(w, "alternate", "text/xml", "/api/search/v1/lite/xml?q=" + HttpUtility.UrlEncode(QuickLinks[i].Query));
            w.WriteEndElement();
        }
        w.WriteEndElement();
    }

    static void StartResponse(XmlWriter w, int total)
    {
        w.WriteStartElement("SearchResponse", Atom);
        w.WriteAttributeString("xmlns", "A", null, PartNs);
        w.WriteAttributeString("totalResults", total.ToString(CultureInfo.InvariantCulture));
    }

    static void WriteEntry(XmlWriter w, Product p)
    {
        string logo = Base + "/img/logo-" + Slug(p.Manufacturer) + ".png";
        w.WriteStartElement("entry");
        w.WriteElementString("id", p.Id);
        // The client HTML-decodes title and summary after reading the XML, so they are HTML-encoded once more:
        // it then holds the title text and the description's HTML exactly (entities included, for its converter).
        w.WriteElementString("title", WebUtility.HtmlEncode(p.Title));
        w.WriteElementString("summary", WebUtility.HtmlEncode(p.Html));
        Link(w, "alternate", "text/html", Base + "/product/" + p.Id); // base of the product request: ROOT + path, no '?'
        Link(w, "thumb", "image/png", Base + "/img/" + p.Id + ".png");
        Link(w, "manuflogo", "image/png", logo, thumb: logo);
        Link(w, "web", "text/html", Base + "/manufacturer/" + Slug(p.Manufacturer));
        foreach (var f in p.Files)
            Link(w, f.Rel, f.Type, $"{Base}/files/{p.Id}-{f.Index}.{f.Ext}", FileBytes(p, f).Length, f.Title, $"{Base}/img/{p.Id}-{f.Index}.png");
        foreach (var c in p.Categories)
        {
            w.WriteStartElement("category"); // child elements, not Atom attributes: that is what the client reads
            w.WriteElementString("id", "cat-" + Slug(c));
            w.WriteElementString("scheme", "std:oc1");
            w.WriteElementString("term", Slug(c));
            w.WriteElementString("label", c);
            w.WriteEndElement();
        }
        if (p.Approved)
        {
            w.WriteStartElement("A", "properties", PartNs);
            w.WriteStartElement("A", "property", PartNs);
            w.WriteElementString("A", "name", PartNs, "isApproved");
            w.WriteElementString("A", "value", PartNs, "true");
            w.WriteEndElement();
            w.WriteEndElement();
        }
        w.WriteStartElement("A", "part", PartNs);
        w.WriteElementString("A", "title", PartNs, p.Title);
        w.WriteStartElement("A", "manuf", PartNs);
        w.WriteElementString("A", "name", PartNs, p.Manufacturer);
        w.WriteEndElement();
        w.WriteStartElement("A", "partno", PartNs);
        w.WriteAttributeString("rel", "manuf");
        w.WriteString(p.PartNo);
        w.WriteEndElement();
        foreach (var s in p.Specs) WriteSpec(w, s);
        w.WriteEndElement(); // A:part
        w.WriteEndElement(); // entry
    }

    static void Link(XmlWriter w, string rel, string type, string href, long size = -1, string title = null, string thumb = null)
    {
        w.WriteStartElement("link");
        w.WriteAttributeString("rel", rel);
        w.WriteAttributeString("type", type);
        w.WriteAttributeString("href", href);
        if (size >= 0) w.WriteAttributeString("size", size.ToString(CultureInfo.InvariantCulture));
        if (title != null) w.WriteElementString("A", "title", PartNs, title);
        if (thumb != null)
        {
            w.WriteStartElement("A", "thumbnail-file", PartNs); // must stay self-closing, with src
            w.WriteAttributeString("src", thumb);
            w.WriteEndElement();
        }
        w.WriteEndElement();
    }

    // A spec attribute: an unprefixed element named after the spec ('_' for ' '); displayName when the name needs more.
    static void WriteSpec(XmlWriter w, XElement s)
    {
        string name = (string)s.Attribute("name"), element = Regex.Replace(name, "[^A-Za-z0-9]", "_");
        if (!char.IsLetter(element[0])) element = "_" + element;
        w.WriteStartElement(element);
        if (element != name.Replace(' ', '_')) w.WriteAttributeString("displayName", name);
        if (s.HasElements) foreach (var c in s.Elements()) w.WriteElementString(c.Name.LocalName, c.Value);
        else w.WriteString(s.Value.Trim());
        w.WriteEndElement();
    }

    static string SpecText(XElement s) => !s.HasElements ? s.Value.Trim()
        : s.Elements("value").Any() ? string.Join(", ", s.Elements("value").Select(v => v.Value))
        : s.Element("first")?.Value + "-" + s.Element("last")?.Value;

    static string Slug(string s) => Regex.Replace(s.ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');

    // ---- Generated content ----

    static byte[] FileBytes(Product p, StubFile f)
    {
        var sb = new StringBuilder(f.Ext == "pdf" ? "%PDF-1.4\n% " : "");
        sb.Append($"Stand-in {f.Ext.ToUpperInvariant()} file {f.Index} of {p.Id}: {f.Title} ({p.Manufacturer}, {p.PartNo})\n");
        for (int i = 0; i < 40; i++) sb.Append($"generated line {i:D2} for {p.Id}/{f.Index}\n");
        return Encoding.UTF8.GetBytes(sb.ToString());
    }

    // A blank 64x64 PNG in a pale colour derived from its path (stable across runs).
    static byte[] Png(string name) => Pngs.GetOrAdd(name, n =>
    {
        uint h = 2166136261;
        foreach (char c in n) h = (h ^ c) * 16777619;
        const int W = 64, Row = 1 + 3 * W;
        var raw = new byte[W * Row];
        for (int y = 0; y < W; y++)
            for (int x = 0; x < W; x++)
            {
                int o = y * Row + 1 + 3 * x;
                raw[o] = (byte)(200 + h % 48); raw[o + 1] = (byte)(200 + (h >> 8) % 48); raw[o + 2] = (byte)(200 + (h >> 16) % 48);
            }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
        var ihdr = new byte[13];
        BinaryPrimitives.WriteInt32BigEndian(ihdr, W);
        BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), W);
        ihdr[8] = 8; ihdr[9] = 2; // 8-bit RGB
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    });

    static void Chunk(Stream s, string type, byte[] data)
    {
        byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray(), n = new byte[4];
        uint crc = 0xFFFFFFFF;
        foreach (byte b in td) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
        BinaryPrimitives.WriteInt32BigEndian(n, data.Length); s.Write(n);
        s.Write(td);
        BinaryPrimitives.WriteUInt32BigEndian(n, ~crc); s.Write(n);
    }

    // ---- Site pages (opened in a browser by "view on web site"; never parsed by the client) ----

    static string E(string s) => WebUtility.HtmlEncode(s);
    static string Q(string s) => HttpUtility.UrlEncode(s);

    static Reply Html(string title, string body) => new(200, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(
        $"<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>{E(title)}</title></head>\n<body>\n" +
        $"<p><a href=\"/\">Catalogue home</a></p>\n<h1>{E(title)}</h1>\n{body}\n</body></html>\n"));

    static string HomePage() =>
        "<form action=\"/search\"><input name=\"q\"> <button>Search</button></form>\n<h2>Product libraries</h2>\n<ul>" +
        string.Concat(Libraries.Select(l => $"<li><a href=\"/search?q={Q("catalog:INTERNAL~" + l)}\">{E(l)}</a></li>")) +
        "</ul>\n<h2>Quick links</h2>\n<ul>" +
        string.Concat(QuickLinks.Select(l => $"<li><a href=\"/search?q={Q(l.Query)}\">{E(l.Title)}</a></li>")) +
        "</ul>\n<h2>All products</h2>\n" + ListHtml(Products);

    static string ListHtml(IEnumerable<Product> list) => "<ul>\n" + string.Concat(list.Select(p =>
        $"<li><img src=\"/img/{p.Id}.png\" width=\"16\" height=\"16\" alt=\"\"> <a href=\"/product/{p.Id}\">{E(p.Title)}</a> &mdash; {E(p.Manufacturer)} ({E(p.PartNo)})</li>\n")) + "</ul>";

    static Reply SitePage(Dictionary<string, string> q)
    {
        q.TryGetValue("q", out var query);
        var found = Find(query, out var err);
        if (found == null || !Paging(q, out int start, out int count, out err))
            return Html("Search", $"<p>{E(err)}</p>");
        string body = $"<p>{found.Count} result(s) for <b>{E(query)}</b>; showing {Math.Min(found.Count, start + 1)}&ndash;{Math.Min(found.Count, start + count)}.</p>\n"
            + ListHtml(found.Skip(start).Take(count));
        string Page(int s, string label) => $" <a href=\"/search?q={Q(query)}&amp;startIndex={s}&amp;count={count}\">{label}</a>";
        if (start > 0) body += Page(Math.Max(0, start - count), "Previous");
        if (start + count < found.Count) body += Page(start + count, "Next");
        return Html("Search", body);
    }

    static string ProductPage(Product p) =>
        $"<p><img src=\"/img/{p.Id}.png\" alt=\"\"> <a href=\"/manufacturer/{Slug(p.Manufacturer)}\">{E(p.Manufacturer)}</a>, part number {E(p.PartNo)}; " +
        $"library {E(p.Library)}; categories {E(string.Join(", ", p.Categories))}</p>\n{p.Html}\n<h2>Specification</h2>\n<table>" +
        string.Concat(p.Specs.Select(s => $"<tr><th>{E((string)s.Attribute("name"))}</th><td>{E(SpecText(s))}</td></tr>")) +
        "</table>\n<h2>Files</h2>\n<ul>" +
        string.Concat(p.Files.Select(f => $"<li><a href=\"/files/{p.Id}-{f.Index}.{f.Ext}\">{E(f.Title)}</a> ({E(f.Type)}, {FileBytes(p, f).Length} bytes)</li>")) +
        "</ul>";
}

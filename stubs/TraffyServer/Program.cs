// Stand-in for the Traffy API servers (api.traffy.in.th and athena.traffy.in.th). The app keeps
// their URLs and reaches this server through the http_proxy setting, so requests are served by
// path. Every answer is computed from traffy.xml and the request.
using System.Collections.Concurrent;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

public static class TraffyServer
{
    const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
    static readonly XElement data = XElement.Load(typeof(TraffyServer).Assembly.GetManifestResourceStream("traffy.xml"));
    // Each rd given out by getKey.php, with the app it was given to.
    static readonly ConcurrentDictionary<string, string> issued = new ConcurrentDictionary<string, string>();

    public static void Main(string[] args) => Create(args).Run();

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        app.MapGet("/apis/getKey.php", (string appid) => Registered(appid) == null ? Results.StatusCode(403) : Results.Text(Issue(appid)));
        app.MapGet("/apis/apitraffy.php", (HttpRequest request) => Answer(request.Query));
        return app;
    }

    static XElement Registered(string appid) => data.Elements("app").FirstOrDefault(a => (string)a.Attribute("id") == appid);

    static string Issue(string appid)
    {
        string rd = RandomNumberGenerator.GetInt32(100000000, int.MaxValue).ToString();
        issued[rd] = appid;
        return rd;
    }

    static string Time(DateTime time) => time.ToString(TimeFormat, CultureInfo.InvariantCulture);

    static string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));

    /// <summary>The key is md5(appid + rd) + md5(hidden key + rd) for an rd issued to that app.</summary>
    static bool KeyAccepted(string appid, string key)
    {
        var registered = Registered(appid);
        return registered != null && issued.Any(rd => rd.Value == appid &&
            key == Md5(appid + rd.Key) + Md5((string)registered.Attribute("hiddenkey") + rd.Key));
    }

    static IResult Answer(IQueryCollection query)
    {
        if (!KeyAccepted(query["appid"], query["key"])) return Results.StatusCode(403);
        string now = Time(DateTime.Now);
        string[] linkIds = ((string)query["linkid"] ?? "").Split(',');
        var links = data.Elements("link").Where(l => linkIds.Contains((string)l.Attribute("id")));
        XElement answer;
        switch ((string)query["api"])
        {
            case "getLinkALLInfo":
                answer = new XElement("links", data.Elements("link").Select(l => new XElement("link", l.Attribute("id"),
                    Named("road", l.Attribute("road")), Named("start", l.Attribute("start")), Named("end", l.Attribute("end")))));
                break;
            case "getCL":
                answer = new XElement("congestion", links.Select(l => new XElement("item",
                    new XElement("linkid", (string)l.Attribute("id")), new XElement("time", now), new XElement("level", (string)l.Attribute("level")))));
                break;
            case "getPCL":
                answer = new XElement("prediction", links.Where(l => l.Attribute("predict") != null).Select(l => new XElement("item",
                    new XElement("linkid", (string)l.Attribute("id")), new XElement("time", now), new XElement("ahead", 30),
                    new XElement("level", (string)l.Attribute("predict")))));
                break;
            case "getCCTV":
                answer = new XElement("cctvs", data.Elements("cctv").Select(c => new XElement("cctv", c.Attribute("id"), c.Attribute("name"), c.Attribute("name_th"),
                    new XElement("lat", (string)c.Attribute("lat")), new XElement("lng", (string)c.Attribute("lng")),
                    new XElement("url", "http://api.traffy.in.th/apis/apitraffy.php?api=getcctvimg&id=" + (string)c.Attribute("id")),
                    new XElement("lastupdate", now), new XElement("status", "online"), new XElement("source", (string)c.Attribute("source")))));
                break;
            case "getVMS":
                answer = new XElement("vmss", data.Elements("vms").Select(v => new XElement("vms", v.Attribute("id"), v.Attribute("name"), v.Attribute("name_th"),
                    new XElement("location", v.Attribute("lat"), v.Attribute("lng")),
                    new XElement("url", "http://athena.traffy.in.th/apis/apitraffy.php?api=getvmsimg&id=" + (string)v.Attribute("id")))));
                break;
            case "getIncident":
                // from and to come in the invariant culture's form, whatever the phone's culture.
                DateTime from = DateTime.Parse(query["from"], CultureInfo.InvariantCulture), to = DateTime.Parse(query["to"], CultureInfo.InvariantCulture);
                var found = data.Elements("incident")
                    .Select(i => (incident: i, start: DateTime.Today.AddDays((int)i.Attribute("day")) + TimeSpan.Parse((string)i.Attribute("time"))))
                    .Where(x => x.start >= from && x.start < to).ToList();
                answer = new XElement("incidents", new XElement("count", found.Count), found.Select(x => new XElement("incident",
                    x.incident.Attribute("id"), x.incident.Attribute("type"), x.incident.Attribute("source"),
                    new XAttribute("start", Time(x.start)), new XAttribute("end", Time(x.start.AddHours((double)x.incident.Attribute("hours")))),
                    new XElement("type", (string)x.incident.Attribute("type")), new XElement("title", (string)x.incident.Attribute("title")),
                    new XElement("description", (string)x.incident.Attribute("description")),
                    new XElement("location", Named("point", x.incident.Attribute("place"))))));
                break;
            case "getcctvimg":
                return Blank("cctv", query["id"], 320, 240);
            case "getvmsimg":
                return Blank("vms", query["id"], int.Parse(query["w"]), int.Parse(query["h"]));
            default:
                return Results.NotFound();
        }
        return Results.Content(answer.ToString(), "text/xml", Encoding.UTF8);
    }

    static XElement Named(string name, XAttribute value) => new XElement(name, new XAttribute("name", value.Value));

    /// <summary>A white bitmap of the given size for a known camera or sign, as its placeholder image.</summary>
    static IResult Blank(string kind, string id, int width, int height)
    {
        if (!data.Elements(kind).Any(e => (string)e.Attribute("id") == id)) return Results.NotFound();
        int row = (width * 3 + 3) / 4 * 4;
        var image = new MemoryStream();
        var writer = new BinaryWriter(image);
        writer.Write(Encoding.ASCII.GetBytes("BM"));
        foreach (int value in new[] { 54 + row * height, 0, 54, 40, width, height }) writer.Write(value);
        writer.Write((short)1);
        writer.Write((short)24);
        foreach (int value in new[] { 0, row * height, 2835, 2835, 0, 0 }) writer.Write(value);
        writer.Write(Enumerable.Repeat((byte)255, row * height).ToArray());
        return Results.Bytes(image.ToArray(), "image/bmp");
    }
}

// Stand-in for the app's back end: serves the data in data.json on loopback only.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var urls = builder.Configuration["urls"];
if (string.IsNullOrEmpty(urls))
{
    urls = "http://127.0.0.1:5080";
}
foreach (var url in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
{
    if (!Uri.TryCreate(url.Trim(), UriKind.Absolute, out var uri) || !uri.IsLoopback)
    {
        Console.Error.WriteLine("Refusing to listen on " + url + ": loopback addresses only.");
        return 1;
    }
}
builder.WebHost.UseUrls(urls);

var app = builder.Build();
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var views = data["views"].AsObject();
var tokens = new ConcurrentDictionary<string, JsonNode>();
var jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

static void Print(string line)
{
    Console.Out.WriteLine(line);
    Console.Out.Flush();
}

IResult Json(int status, JsonNode node)
{
    return Results.Text(node.ToJsonString(jsonOptions), "application/json", null, status);
}

IResult Error(int status, string message)
{
    return Json(status, new JsonObject { ["error"] = message });
}

app.Use(async (context, next) =>
{
    var request = context.Request;
    var line = request.Method + " " + request.Path + request.QueryString;
    foreach (var header in request.Headers)
    {
        if (header.Key.StartsWith("X-", StringComparison.OrdinalIgnoreCase)
            || header.Key.Equals("Authorization", StringComparison.OrdinalIgnoreCase))
        {
            line += " " + header.Key + "=" + header.Value;
        }
    }
    Print(line);
    if (!request.Headers.ContainsKey("X-API"))
    {
        await Error(401, "missing X-API").ExecuteAsync(context);
        return;
    }
    await next(context);
});

app.MapPost("/token", async (HttpRequest request) =>
{
    if (request.HasFormContentType)
    {
        var form = await request.ReadFormAsync();
        string username = form["username"];
        if (form["grant_type"] == "password"
            && DateTime.TryParse(form["password"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
        {
            foreach (var reservation in data["reservations"].AsArray())
            {
                if (string.Equals((string)reservation["email"], username, StringComparison.OrdinalIgnoreCase)
                    && (string)reservation["checkIn"] == date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture))
                {
                    var token = Guid.NewGuid().ToString("N");
                    tokens[token] = reservation;
                    return Json(200, new JsonObject
                    {
                        ["access_token"] = token,
                        ["token_type"] = "bearer",
                        ["expires_in"] = 86400,
                        ["myStay"] = new JsonObject { ["path"] = "mystay" }
                    });
                }
            }
        }
    }
    return Json(400, new JsonObject
    {
        ["error"] = "invalid_grant",
        ["error_description"] = "The email or check-in date is incorrect."
    });
});

app.MapGet("/menu", () => Json(200, data["menu"].DeepClone()));

app.MapGet("/views/{path}", (string path, string filter, HttpRequest request) =>
{
    JsonNode view;
    if (path == "mystay")
    {
        string auth = request.Headers.Authorization;
        if (auth == null || !auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
            || !tokens.TryGetValue(auth.Substring(7).Trim(), out var reservation))
        {
            return Error(401, "unauthorized");
        }
        view = reservation["stay"].DeepClone();
    }
    else if (views.TryGetPropertyValue(path, out var found))
    {
        view = found.DeepClone();
    }
    else
    {
        return Error(404, "not found");
    }
    if (!string.IsNullOrEmpty(filter) && (string)view["type"] == "list")
    {
        var items = new JsonArray();
        foreach (var item in view["items"].AsArray())
        {
            if ((string)item["group"] == filter)
            {
                items.Add(item.DeepClone());
            }
        }
        view["items"] = items;
        view["filterGroupId"] = filter;
    }
    return Json(200, view);
});

app.MapGet("/search", (string query) =>
{
    var items = new JsonArray();
    if (!string.IsNullOrEmpty(query))
    {
        foreach (var view in views)
        {
            if ((string)view.Value["type"] != "list")
            {
                continue;
            }
            foreach (var item in view.Value["items"].AsArray())
            {
                var title = (string)item["title"] ?? "";
                var preview = (string)item["preview"] ?? "";
                if (title.Contains(query, StringComparison.OrdinalIgnoreCase)
                    || preview.Contains(query, StringComparison.OrdinalIgnoreCase))
                {
                    items.Add(item.DeepClone());
                }
            }
        }
    }
    return Json(200, new JsonObject { ["type"] = "list", ["title"] = "Search", ["items"] = items });
});

app.Start();
foreach (var url in app.Urls)
{
    Print("Listening on " + url);
}
app.WaitForShutdown();
return 0;

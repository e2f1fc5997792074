// Stand-in for the game's server: the web host (Api endpoints and the static Files/ catalogue), startable in-process.
using System.Text.Json;

namespace GameServer;

public static class ServerHost
{
    // Starts the server on url (e.g. http://127.0.0.1:5077) and returns the running app.
    public static WebApplication Start(string url)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        app.Urls.Add(url);
        var rules = new Rules();
        var json = new JsonSerializerOptions();

        // The client writes "//Files/..." for some paths.
        app.Use((context, next) =>
        {
            context.Request.Path = context.Request.Path.Value.Replace("//", "/");
            return next();
        });
        app.UseRouting();

        app.MapMethods("/Api/{group}/{action}", new[] { "GET", "POST" }, async (HttpRequest request, string group, string action) =>
        {
            var form = request.HasFormContentType ? await request.ReadFormAsync() : null;
            var reply = rules.Handle(group + "/" + action, key => form != null && form.ContainsKey(key) ? form[key] : request.Query[key]);
            return reply == null ? Results.NotFound() : Results.Json(reply, json);
        });
        app.MapGet("/Files/{**file}", (string file) =>
        {
            var path = Path.Combine(Catalogue.FilesDir, file);
            return File.Exists(path) ? Results.File(path, "application/json") : Results.NotFound();
        });

        app.Start();
        return app;
    }
}

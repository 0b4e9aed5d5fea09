// Stand-in for the FenviVia clinic server: `dotnet run --project stubs/Backend -- --urls http://127.0.0.1:5080`.
using FenviVia.Backend;

var i = Array.FindIndex(args, a => a.StartsWith("--urls", StringComparison.OrdinalIgnoreCase));
var url = i < 0 ? "http://127.0.0.1:5080" : args[i].Contains('=') ? args[i].Split('=', 2)[1] : args.ElementAtOrDefault(i + 1) ?? "http://127.0.0.1:5080";
var app = BackendServer.Start(url);
Console.WriteLine($"FenviVia backend escuchando en {string.Join(", ", app.Urls)}");
app.WaitForShutdown();

// Stand-in for the FenviVia clinic server (http://clinic-backend.example): POST /token, the /Api/<Controller>
// endpoints that the app calls and GET /files/{name}, over the in-memory Store.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace FenviVia.Backend;

/// <summary>The envelope the client reads as RootObject&lt;T&gt;. Result is left out when null.</summary>
public record Sobre(bool Error, string ErrorDescription,
    [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] object Result, int TotalPages = 0);

/// <summary>A business error: answered with HTTP 200 and Error=true.</summary>
public class Fallo(string mensaje, object resultado = null) : Exception(mensaje)
{
    public object Resultado => resultado;
}

/// <summary>One request: the caller, the query (read raw, since the client does not encode it) and the body.</summary>
public class Ctx(HttpContext http, Store store, string cuerpo)
{
    readonly Dictionary<string, string> _query = Leer(http.Request.QueryString.Value);
    public Store S => store;
    public Usuario U { get; set; }

    static Dictionary<string, string> Leer(string q)
    {
        var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var par in (q ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var i = par.IndexOf('=');
            d[Uri.UnescapeDataString(i < 0 ? par : par[..i])] = i < 0 ? "" : Uri.UnescapeDataString(par[(i + 1)..]);
        }
        return d;
    }

    public bool Tiene(string k) => _query.ContainsKey(k);
    public string Texto(string k) => _query.TryGetValue(k, out var v) ? v : "";
    public long Num(string k) => long.TryParse(Texto(k).Trim(), out var v) ? v : 0;
    public bool Bool(string k) => bool.TryParse(Texto(k).Trim(), out var v) && v;
    public string Abs(string ruta) =>
        string.IsNullOrEmpty(ruta) || !ruta.StartsWith('/') ? ruta : $"{http.Request.Scheme}://{http.Request.Host}{ruta}";
    public T Cuerpo<T>() => string.IsNullOrWhiteSpace(cuerpo) ? default : JsonSerializer.Deserialize<T>(cuerpo, BackendServer.Json);
    public JsonObject Objeto() => string.IsNullOrWhiteSpace(cuerpo) ? null
        : JsonNode.Parse(cuerpo, new JsonNodeOptions { PropertyNameCaseInsensitive = true }) as JsonObject;

    public Usuario Medico()
    {
        if (U.TipoPersona != "medico") throw new Fallo("Esta opción es solo para médicos.");
        return U;
    }

    /// <summary>A patient the calling doctor may see: linked to one of the doctor's organisations (or to org, if given).</summary>
    public Usuario PacienteDelMedico(long idUser, int org = 0)
    {
        var orgs = S.OrganizacionesDe(Medico()).Where(o => org == 0 || o == org).ToList();
        if (org != 0 && orgs.Count == 0) throw new Fallo("No perteneces a esta organización.");
        var p = S.Usuario(idUser) ?? throw new Fallo("El paciente no existe.");
        if (!p.Organizaciones.Any(orgs.Contains)) throw new Fallo("El paciente no ha concedido acceso a tu organización.");
        return p;
    }
}

/// <summary>Registers handlers for /Api/&lt;controller&gt; by verb.</summary>
public class Rutas(WebApplication app, Store store)
{
    public void Get(string c, Func<Ctx, object> h, bool anonimo = false) => Map("GET", c, h, anonimo);
    public void Post(string c, Func<Ctx, object> h, bool anonimo = false) => Map("POST", c, h, anonimo);
    public void Delete(string c, Func<Ctx, object> h) => Map("DELETE", c, h, false);

    void Map(string verbo, string controlador, Func<Ctx, object> h, bool anonimo) =>
        app.MapMethods("/Api/" + controlador, [verbo], async (HttpContext http) =>
        {
            var cuerpo = verbo == "POST" ? await new StreamReader(http.Request.Body).ReadToEndAsync() : null;
            var c = new Ctx(http, store, cuerpo);
            var auth = http.Request.Headers.Authorization.ToString();
            var token = auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? auth[7..].Trim() : "";
            object r;
            lock (store)
            {
                // A token found in Tokens is accepted for as long as this process runs, however
                // old it is. OWIN bearer authentication, whose password grant this server answers,
                // refuses a token once the .expires time it issued (14 days after .issued here)
                // has passed.
                c.U = store.Tokens.TryGetValue(token, out var id) ? store.Usuario(id) : null;
                if (c.U == null && !anonimo) return Results.StatusCode(StatusCodes.Status401Unauthorized);
                try { r = h(c); }
                catch (Fallo f) { r = new Sobre(true, f.Message, f.Resultado); }
                catch (JsonException) { r = new Sobre(true, "Los datos enviados no son válidos.", null); }
                catch (FormatException) { r = new Sobre(true, "Los datos enviados no son válidos.", null); }
            }
            return BackendServer.Responder(r as Sobre ?? new Sobre(false, null, r));
        });
}

public static class BackendServer
{
    public static readonly JsonSerializerOptions Json = new()
    {
        PropertyNamingPolicy = null,
        PropertyNameCaseInsensitive = true,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        Converters = { new TextoFlexible() }
    };

    public static IResult Responder(object o, int status = 200) =>
        Results.Text(JsonSerializer.Serialize(o, Json), "application/json; charset=utf-8", System.Text.Encoding.UTF8, status);

    /// <summary>
    /// Builds and starts the server on url (port 0 = any free port; read the bound address from app.Urls),
    /// with a fresh store loaded from seedPath (default: seed.json beside the assembly).
    /// The store is app.Services.GetRequiredService&lt;Store&gt;().
    /// </summary>
    public static WebApplication Start(string url = "http://127.0.0.1:0", string seedPath = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            ApplicationName = typeof(BackendServer).Assembly.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory
        });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url);
        var store = Store.Cargar(seedPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        builder.Services.AddSingleton(store);
        var app = builder.Build();

        app.MapPost("/token", async (HttpContext http) =>
        {
            var f = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : FormCollection.Empty;
            lock (store) return Token(store, f["grant_type"], f["username"], f["password"]);
        });
        app.MapGet("/files/{**nombre}", (string nombre) =>
        {
            lock (store)
                return store.Archivos.TryGetValue(nombre, out var a) ? Results.Bytes(a.Datos, a.Tipo) : Results.NotFound();
        });

        var r = new Rutas(app, store);
        ApiCuentas.Map(r);
        ApiOrganizaciones.Map(r);
        ApiEventos.Map(r);
        ApiClinica.Map(r);

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    /// <summary>The OWIN password grant: TokenResult JSON, or 400 {error, error_description}.</summary>
    static IResult Token(Store s, string grant, string usuario, string password)
    {
        if (!string.Equals(grant, "password", StringComparison.OrdinalIgnoreCase))
            return Responder(new Dictionary<string, string> { ["error"] = "unsupported_grant_type", ["error_description"] = "Tipo de autorización no soportado." }, 400);
        var u = s.Login(usuario, password);
        if (u == null)
            return Responder(new Dictionary<string, string> { ["error"] = "invalid_grant", ["error_description"] = "El usuario o la contraseña son incorrectos." }, 400);
        var ahora = DateTime.UtcNow;
        var medico = u.TipoPersona == "medico";
        var orgs = medico ? s.OrganizacionesDe(u).ToList() : [];
        var org = s.Organizacion(orgs.Contains(u.IdOrganizacion) ? u.IdOrganizacion : orgs.FirstOrDefault());
        return Responder(new Dictionary<string, object>
        {
            ["access_token"] = s.NuevoToken(u),
            ["token_type"] = "bearer",
            ["expires_in"] = 1209599,
            ["userName"] = u.Correo,
            [".issued"] = ahora,
            [".expires"] = ahora.AddDays(14),
            ["metodoPago"] = !string.IsNullOrWhiteSpace(u.Facturacion?["TarjetaCredito"]?.ToString()),
            ["tipoPersona"] = u.TipoPersona,
            ["idEstacion"] = u.IdEstacion,
            ["idOrganizacion"] = org?.IdOrganizacion ?? 0,
            ["nombreOrganizacion"] = org?.Nombre ?? "",
            ["idUser"] = u.Id,
            ["nombreCompleto"] = u.NombreCompleto
        });
    }
}

/// <summary>Reads any JSON scalar into a string field (the client may send Peso or a code as a number).</summary>
public class TextoFlexible : JsonConverter<string>
{
    public override string Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => r.TokenType switch
    {
        JsonTokenType.String => r.GetString(),
        JsonTokenType.Number => System.Text.Encoding.UTF8.GetString(r.ValueSpan),
        JsonTokenType.True => "True",
        JsonTokenType.False => "False",
        JsonTokenType.Null => null,
        _ => throw new JsonException()
    };

    public override void Write(Utf8JsonWriter w, string v, JsonSerializerOptions o) => w.WriteStringValue(v);
}

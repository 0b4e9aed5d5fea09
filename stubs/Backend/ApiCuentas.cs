// Stand-in for the FenviVia clinic server's account endpoints: sign-up, passwords, profile, linked accounts,
// billing data, required information and the clinical-history sections.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace FenviVia.Backend;

/// <summary>SignUpUser as the client sends it.</summary>
public class Registro
{
    public long? Id { get; set; }
    public string Correo { get; set; }
    public string Nombres { get; set; }
    public string ApellidoPaterno { get; set; }
    public string ApellidoMaterno { get; set; }
    public string Password { get; set; }
    public string ConfirmPassword { get; set; }
    public string TelefonoMovil { get; set; }
    public string CountryCode { get; set; }
    public byte[] Foto { get; set; }
    public DateTime? FechaNacimiento { get; set; }
}

public static class ApiCuentas
{
    /// <summary>History sections: the *Json fields that default to "[]", and photo field → URL field.</summary>
    static readonly Dictionary<string, (string[] Json, (string Foto, string Url)[] Fotos)> Secciones = new(StringComparer.OrdinalIgnoreCase)
    {
        ["AntecedentesGinecoobstetricos"] = ([], []),
        ["AntecedentesHeredofamiliares"] = (["CancerJson", "CardiopatiaJson", "DiabetesJson", "ObesidadJson", "HipertensionJson", "AutoinmuneJson",
            "AlzheimerJson", "DemenciaJson", "HemofiliaJson", "SuicidiosJson", "OsteoporosisJson", "TuberculosisJson", "DislipidemiaJson",
            "InsuficienciaRenalJson", "EnfermedadesCerebrovascularesJson", "TabaquismoJson", "AlergiasJson", "OtrasAdiccionesJson", "TiroidesJson",
            "EpilepsiaJson", "ParkinsonJson", "NeurologicasOtroJson", "NeumopatiasJson"], []),
        ["AntecedentesNoPatologicosAdultos"] = ([], []),
        ["AntecedentesNoPatologicosNinos"] = ([], []),
        ["AntecedentesPatologicos"] = (["CancerJson", "AutoinmuneJson", "NeurologicaOtroJson", "QuirurgicosJson", "TraumaticosJson", "NeumopatiasOtroJson"],
            [("FotoCovid19UrlComprobantePrueba", "Covid19UrlComprobantePrueba"), ("FotoCovid19UrlComprobantePruebaAnticuerpos", "Covid19UrlComprobantePruebaAnticuerpos")]),
        ["CartillaVacunas"] = (["InfluenzaAnuealJson", "InfluenzaAdicionalesJson", "SABINJson", "OtrasVacunasJson"], []),
        ["CuestionarioCovid"] = ([], [("FotoCovid19UrlComprobantePrueba", "UrlComprobantePrueba")]),
        ["MedicamentosAlergias"] = (["MedicamentosActualesJson", "AlergiasJson"], []),
    };

    public static void Map(Rutas r)
    {
        r.Post("LogoutApi", c => { foreach (var t in c.S.Tokens.Where(t => t.Value == c.U.Id).Select(t => t.Key).ToList()) c.S.Tokens.Remove(t); return true; });
        r.Post("SignUpApi", SignUp, anonimo: true);
        r.Post("RecoverPasswordApi", Recuperar, anonimo: true);
        r.Post("ChangePasswordApi", c =>
        {
            var p = c.Texto("password");
            if (string.IsNullOrWhiteSpace(p)) throw new Fallo("Debe ingresar la contraseña.");
            c.S.CambiarPassword(c.U, p);
            return true;
        });
        r.Get("ProfileApi", c => Perfil(c, c.U));
        r.Post("ProfileApi", GuardarPerfil);
        r.Get("CuentasAsociadasApi", Familia);
        r.Post("CuentasAsociadasApi", NuevaCuentaAsociada);
        r.Get("CredencialSubCuentaApi", c =>
        {
            var h = c.S.Usuario(c.Num("idUserHijo"));
            if (h == null || h.IdUserPadre != c.U.Id) throw new Fallo("La cuenta no está asociada a tu cuenta.");
            return new { UserName = h.Correo, h.PasswordHash };
        });
        r.Get("DatosFacturacionApi", c =>
        {
            var o = c.U.Facturacion?.DeepClone().AsObject() ?? new JsonObject();
            if (!(o["fechavencimiento"]?.ToString() ?? "").Contains('/')) o["fechavencimiento"] = "/";
            return o;
        });
        r.Post("DatosFacturacionApi", c =>
        {
            var o = c.Objeto() ?? throw new Fallo("No se recibieron datos de facturación.");
            if (!(o["fechavencimiento"]?.ToString() ?? "/").Contains('/')) throw new Fallo("La fecha de vencimiento debe tener el formato MM/AA.");
            c.U.Facturacion = o;
            return c.U.Id;
        });
        r.Get("InformacionRequeridaApi", c => new
        {
            RequeridoPerfil = !c.S.PerfilCompleto(c.U),
            RequeridoSeguimiento = c.S.SeguimientoPendiente(c.U),
            RequeridoCuestionarioCovid = !c.U.Historial.ContainsKey("CuestionarioCovid")
        });
        r.Get("HistorialClinicoApi", c =>
        {
            var edad = Store.Edad(c.U);
            return new Dictionary<string, bool>
            {
                ["AntecedentesNoPatologicosAdultos"] = edad is null or >= 18,
                ["AntecedentesNoPatologicosNiños"] = edad < 18,
                ["AntecedentesGineoobdtreticos"] = c.U.Perfil.Genero == "F"
            };
        });
        r.Get("EstadosApi", c => c.S.D.Estados);
        foreach (var (nombre, def) in Secciones)
        {
            r.Get(nombre + "Api", c =>
            {
                var o = c.U.Historial.TryGetValue(nombre, out var h) ? h.DeepClone().AsObject() : new JsonObject();
                o["IdPaciente"] = c.U.Id;
                if (nombre == "AntecedentesNoPatologicosAdultos") o["IsEmbarazo"] = c.U.Perfil.Genero == "F";   // the pregnancy question
                foreach (var campo in def.Json)
                    if (string.IsNullOrWhiteSpace(o[campo]?.ToString())) o[campo] = "[]";
                return o;
            });
            r.Post(nombre + "Api", c =>
            {
                var o = c.Objeto() ?? throw new Fallo("No se recibieron datos.");
                foreach (var (foto, url) in def.Fotos)
                {
                    if (o[foto] is JsonValue v && v.TryGetValue(out string b64) && b64.Length > 0)
                        o[url] = c.Abs(c.S.GuardarArchivo(Convert.FromBase64String(b64), $"historial-{c.U.Id}"));
                    o[foto] = null;
                }
                o["IdPaciente"] = c.U.Id;
                c.U.Historial[nombre] = o;
                return c.U.Id;
            });
        }
    }

    static object SignUp(Ctx c)
    {
        var d = c.Cuerpo<Registro>() ?? throw new Fallo("No se recibieron datos.");
        if (string.IsNullOrWhiteSpace(d.Correo) || !d.Correo.Contains('@')) throw new Fallo("Ingresa un correo electrónico válido.");
        if (c.S.PorCorreo(d.Correo) != null) throw new Fallo("Ya existe una cuenta con ese correo.");
        if (string.IsNullOrEmpty(d.Password)) throw new Fallo("Debe ingresar la contraseña.");
        if (d.Password != d.ConfirmPassword) throw new Fallo("Las contraseñas no coinciden.");
        var u = NuevoUsuario(c, d, d.Correo.Trim(), d.Password, null);
        return new Sobre(false, u.Correo, (int)u.Id);
    }

    static Usuario NuevoUsuario(Ctx c, Registro d, string login, string password, long? padre)
    {
        var u = new Usuario
        {
            Id = c.S.NuevoId(), Correo = login, Password = password, IdUserPadre = padre,
            Perfil = new Perfil
            {
                Nombres = d.Nombres?.Trim(), ApellidoPaterno = d.ApellidoPaterno?.Trim(), ApellidoMaterno = d.ApellidoMaterno?.Trim(),
                TelefonoMovil = d.TelefonoMovil, CountryCode = d.CountryCode?.TrimStart('+'),
                FechaNacimiento = d.FechaNacimiento is DateTime f && f > DateTime.MinValue && f.Date < DateTime.Today ? f : null
            }
        };
        u.Foto = c.S.GuardarArchivo(d.Foto, $"usuario-{u.Id}");
        c.S.Agregar(u);
        return u;
    }

    static object Recuperar(Ctx c)
    {
        var correo = c.Texto("correo").Trim();
        var u = c.S.PorCorreo(correo) ?? c.S.PorCorreo(correo.Replace(' ', '+'))
            ?? throw new Fallo("No existe una cuenta con ese correo electrónico.");
        var temporal = "Fv" + Convert.ToHexString(RandomNumberGenerator.GetBytes(4)).ToLowerInvariant();
        c.S.CambiarPassword(u, temporal);
        var mensaje = $"Para: {u.Correo} | Asunto: Recuperación de contraseña | Tu contraseña temporal es {temporal}";
        c.S.Buzon.Add(mensaje);
        Console.WriteLine("[correo] " + mensaje);
        return true;
    }

    /// <summary>ProfileUser; the photo goes out as the FotoUrl link, never as bytes (size limit).</summary>
    static JsonObject Perfil(Ctx c, Usuario u)
    {
        var o = JsonSerializer.SerializeToNode(u.Perfil, BackendServer.Json).AsObject();
        o["Correo"] = u.Correo;
        o["NombreCompleto"] = u.NombreCompleto;
        o["Foto"] = null;
        o["FotoUrl"] = c.Abs(u.Foto);
        return o;
    }

    /// <summary>Changes only the profile fields present in the body, so fields the client does not know survive.</summary>
    static object GuardarPerfil(Ctx c)
    {
        var cambios = c.Objeto() ?? throw new Fallo("No se recibieron datos.");
        if (cambios["Foto"] is JsonValue v && v.TryGetValue(out string b64) && b64.Length > 0)
            c.U.Foto = c.S.GuardarArchivo(Convert.FromBase64String(b64), $"usuario-{c.U.Id}");
        var actual = JsonSerializer.SerializeToNode(c.U.Perfil, BackendServer.Json).AsObject();
        foreach (var (k, val) in cambios)
        {
            var campo = actual.Select(p => p.Key).FirstOrDefault(p => p.Equals(k, StringComparison.OrdinalIgnoreCase));
            if (campo != null) actual[campo] = val?.DeepClone();
        }
        var p = actual.Deserialize<Perfil>(BackendServer.Json);
        if (string.IsNullOrWhiteSpace(p.Nombres) || string.IsNullOrWhiteSpace(p.ApellidoPaterno)) throw new Fallo("El nombre y el apellido paterno son obligatorios.");
        p.CountryCode = p.CountryCode?.TrimStart('+');
        c.U.Perfil = p;
        return c.U.Id;
    }

    static object Familia(Ctx c)
    {
        var raiz = c.S.Usuario(c.Num("idUser") is > 0 and var id ? id : c.U.IdUserPadre ?? c.U.Id) ?? throw new Fallo("La cuenta no existe.");
        if (raiz.Id != c.U.Id && raiz.Id != c.U.IdUserPadre) throw new Fallo("No tienes acceso a estas cuentas.");
        return c.S.D.Usuarios.Where(u => u.IdUserPadre == raiz.Id).Prepend(raiz)
            .Select(u => new { IdUserHijo = u.Id, u.NombreCompleto, Foto = c.Abs(u.Foto), CuentaPadre = u == raiz }).ToList();
    }

    static object NuevaCuentaAsociada(Ctx c)
    {
        if (c.U.IdUserPadre != null) throw new Fallo("Una cuenta asociada no puede registrar otras cuentas.");
        var d = c.Cuerpo<Registro>() ?? throw new Fallo("No se recibieron datos.");
        if (string.IsNullOrWhiteSpace(d.Nombres) || string.IsNullOrWhiteSpace(d.ApellidoPaterno)) throw new Fallo("El nombre y el apellido paterno son obligatorios.");
        var login = d.Correo?.Trim();
        if (string.IsNullOrEmpty(login) || !login.Contains('@') || c.S.PorCorreo(login) != null)
        {
            var (local, dominio) = (c.U.Correo.Split('@')[0], c.U.Correo.Split('@').ElementAtOrDefault(1) ?? "fenvivia.example");
            var n = 1;
            while (c.S.PorCorreo($"{local}.{n}@{dominio}") != null) n++;
            login = $"{local}.{n}@{dominio}";
        }
        var u = NuevoUsuario(c, d, login, Convert.ToHexString(RandomNumberGenerator.GetBytes(8)), c.U.Id);
        return new Sobre(false, "Cuenta registrada", (int)u.Id);
    }
}

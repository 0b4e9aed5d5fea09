// Stand-in for the FenviVia clinic server's database: an in-memory store, loaded from seed.json at
// every start, that the endpoints in Api*.cs read and change.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace FenviVia.Backend;

public class Usuario
{
    public long Id { get; set; }
    public string Correo { get; set; }                       // nombre de inicio de sesión
    public string Password { get; set; }
    [JsonIgnore] public string PasswordHash { get; set; }
    public string TipoPersona { get; set; } = "paciente";
    public long? IdUserPadre { get; set; }
    public int IdEstacion { get; set; }
    public int IdOrganizacion { get; set; }                  // médico: organización por defecto
    public string Especialidad { get; set; }
    public string Foto { get; set; }                         // ruta /files/...
    public List<int> Organizaciones { get; set; } = new();   // paciente: organizaciones con acceso concedido
    public List<int> CuestionariosContestados { get; set; } = new();
    public Perfil Perfil { get; set; } = new();
    public Dictionary<string, JsonObject> Historial { get; set; } = new(StringComparer.OrdinalIgnoreCase);
    public JsonObject Facturacion { get; set; }
    public string NombreCompleto => string.Join(" ", new[] { Perfil.Nombres, Perfil.ApellidoPaterno, Perfil.ApellidoMaterno }.Where(x => !string.IsNullOrWhiteSpace(x)));
}

public class Perfil
{
    public string Nombres { get; set; }
    public string ApellidoPaterno { get; set; }
    public string ApellidoMaterno { get; set; }
    public DateTime? FechaNacimiento { get; set; }
    public string Genero { get; set; }
    public string EstadoCivil { get; set; }
    public string Ocupacion { get; set; }
    public string Pais { get; set; }
    public string Estado { get; set; }
    public string Estatura { get; set; }
    public string Peso { get; set; }
    public string CountryCode { get; set; }
    public string TelefonoMovil { get; set; }
    public string NombreContactoEmergencia { get; set; }
    public string CountryCodeContactoEmergencia { get; set; }
    public string TelefonoContactoEmergencia { get; set; }
    public string NombreMedicoCabecera { get; set; }
    public string CountryCodeMedicoCabecera { get; set; }
    public string TelefonoMedicoCabecera { get; set; }
    public string Domicilio { get; set; }
    public string CodigoPostal { get; set; }
    public string Ciudad { get; set; }
}

public class Organizacion
{
    public int IdOrganizacion { get; set; }
    public string Nombre { get; set; }
    public string Descripcion { get; set; }
    public string Imagen { get; set; }
    public string AvisoPrivacidad { get; set; }
    public List<Permiso> Permisos { get; set; } = new();
    public List<long> Medicos { get; set; } = new();
    public List<Pregunta> Preguntas { get; set; } = new();
}

public record Permiso(string NombrePermisos, string Antecedentes);

public class Pregunta
{
    public long IdPregunta { get; set; }
    public string Nombre { get; set; }
    public string Descripcion { get; set; }
    public bool Multiple { get; set; }
    public bool Abierta { get; set; }
    public bool Obligatorio { get; set; }
    public int Orden { get; set; }
    public string Grupo { get; set; }
    public List<Opcion> Opciones { get; set; } = new();
    [JsonIgnore] public int IdOrganizacion { get; set; }
    [JsonIgnore] public long IdEncuesta { get; set; }
}

public class Opcion
{
    public long IdPreguntaOpcion { get; set; }
    public string Nombre { get; set; }
    public bool TextoExtra { get; set; }
    public int Orden { get; set; }
}

public class Encuesta
{
    public long IdEncuesta { get; set; }
    public string Nombre { get; set; }
    public long IdEvento { get; set; }
    public List<Pregunta> Preguntas { get; set; } = new();
}

public class Evento
{
    public long IdEvento { get; set; }
    public int IdOrganizacion { get; set; }
    public string Nombre { get; set; }
    public string Descripcion { get; set; }
    public List<string> Fotos { get; set; } = new();
    public List<Sede> Sedes { get; set; } = new();
    public DateTime Inicio => Sedes.Count == 0 ? DateTime.MaxValue : Sedes.Min(s => s.Inicio);
}

public class Sede
{
    public long IdSede { get; set; }
    public string Nombre { get; set; }
    public string Descripcion { get; set; }
    public string Direccion { get; set; }
    public decimal Latitud { get; set; }
    public decimal Longitud { get; set; }
    public int Dias { get; set; }                 // días a partir de hoy
    public TimeSpan Hora { get; set; }
    public List<Sesion> Sesiones { get; set; } = new();
    [JsonIgnore] public Evento Evento { get; set; }
    [JsonIgnore] public DateTime Inicio => DateTime.Today.AddDays(Dias) + Hora;
}

public class Sesion
{
    public long IdSesion { get; set; }
    public string Nombre { get; set; }
    public string Descripcion { get; set; }
    public string PersonaImparte { get; set; }
    public long IdUserImparte { get; set; }
    public string Lugar { get; set; }
    public int Tipo { get; set; }
    public TimeSpan HoraInicio { get; set; }
    public TimeSpan HoraFin { get; set; }
    public bool Reservable { get; set; }
    public int Cupo { get; set; }
    [JsonIgnore] public Sede Sede { get; set; }
}

public class Notificacion
{
    public long IdNotificacion { get; set; }
    public long IdUser { get; set; }
    public string Titulo { get; set; }
    public string Descripcion { get; set; }
    public int Horas { get; set; }                // seed: horas respecto de ahora
    public DateTime Fecha { get; set; }
    public string Imagen { get; set; }
    public string Pdf { get; set; }
    public long IdEvento { get; set; }
    public string PageToOpen { get; set; } = "notificacion";
    public JsonObject Parameters { get; set; }
    public bool Archivada { get; set; }
    public bool Leida { get; set; }
}

public class Plantilla
{
    public long IdPlantilla { get; set; }
    public string Nombre { get; set; }
    public int IdTipo { get; set; }
    public List<ItemPlantilla> Items { get; set; } = new();
}

public class ItemPlantilla
{
    public long IdChartTemplateItem { get; set; }
    public int IdChartItem { get; set; }
    public bool Obligatorio { get; set; }
    public JsonObject Configuracion { get; set; }
}

public record Asignacion(long IdPlantilla, long IdPaciente, long IdMedico, int IdOrganizacion, int Dias);

public class ChartEntry
{
    public long IdChartEnty { get; set; }
    public long IdPaciente { get; set; }
    public string Nombre { get; set; }
    public DateTime Fecha { get; set; }
    public int Orden { get; set; }
    public bool Activo { get; set; } = true;
    public int IdTipo { get; set; }
    public bool Favorito { get; set; }
    public int? IdMedicoTratante { get; set; }
    public string NombreMedico { get; set; }
    [JsonIgnore] public int IdOrganizacion { get; set; }
    [JsonIgnore] public List<ChartEntryItem> Items { get; set; } = new();
}

public class ChartEntryItem
{
    public long IdChartEntryItem { get; set; }
    public long IdChartEntry { get; set; }
    public int IdChartItem { get; set; }          // antes que ValorConfiguracion
    public string Valor { get; set; }
    public bool Activo { get; set; } = true;
    public long? IdChartTemplateItem { get; set; }
    public int Orden { get; set; }
    public bool Obligatorio { get; set; }
    public string ValorConfiguracion { get; set; }
    public bool Contestado { get; set; }
}

public class AreaTratamiento
{
    public long IdAreaTratamiento { get; set; }
    public string Nombre { get; set; }
    public string Descripcion { get; set; }
    public string Area { get; set; }
}

public class Tratamiento
{
    public long IdTratamiento { get; set; }
    public long IdAreaTratamiento { get; set; }
    public int Lidoca1Bicarb { get; set; }
    public int Dextrose5 { get; set; }
    public int Dextrose15 { get; set; }
    public int Dextrose25 { get; set; }
    public int Prp { get; set; }
    public long IdDiagnostico { get; set; }
    public string Observaciones { get; set; }
    public string Diagnostico { get; set; }
    public int NivelElegible { get; set; }
    public bool BloqueNervio { get; set; }
    public long? IdMedico { get; set; }
    public string MedicoOtro { get; set; }
    public int Dolor { get; set; }
    [JsonIgnore] public bool ConDosis => Lidoca1Bicarb + Dextrose5 + Dextrose15 + Dextrose25 + Prp > 0;
}

public class Diagnostico
{
    public long IdDiagnostico { get; set; }
    public long IdPaciente { get; set; }
    public long IdEvento { get; set; }
    public long IdMedico { get; set; }
    public DateTime Fecha { get; set; }
    public List<Tratamiento> Tratamientos { get; set; } = new();
}

public record Respuesta(long IdUser, long IdPregunta, long IdPreguntaOpcion, string TextoExtra);
public record UsuarioSede(long IdUser, long IdSede);
public record UsuarioSesion(long IdUser, long IdSesion);
public record CheckIn(long IdUser, long IdSede, long IdSesion, int IdEstacion, DateTime Fecha);
public record Calificacion(long IdUser, long IdEvento, short CalificacionGeneral, string Observaciones, DateTime Fecha);
public record Estado(long IdEstado, string Nombre);
public record Archivo(string Nombre, string Tipo, string Base64, string Texto);

/// <summary>The seed file's shape.</summary>
public class Semilla
{
    public List<Usuario> Usuarios { get; set; } = new();
    public List<Organizacion> Organizaciones { get; set; } = new();
    public List<Encuesta> Encuestas { get; set; } = new();
    public List<Evento> Eventos { get; set; } = new();
    public Dictionary<int, string> TiposSesion { get; set; } = new();
    public List<UsuarioSede> Asistencias { get; set; } = new();
    public List<UsuarioSesion> Reservas { get; set; } = new();
    public List<Respuesta> Respuestas { get; set; } = new();
    public List<Plantilla> Plantillas { get; set; } = new();
    public List<Asignacion> Asignaciones { get; set; } = new();
    public List<Notificacion> Notificaciones { get; set; } = new();
    public List<AreaTratamiento> AreasTratamiento { get; set; } = new();
    public List<Estado> Estados { get; set; } = new();
    public List<Archivo> Archivos { get; set; } = new();
}

public class Store
{
    public Semilla D { get; private set; }
    public List<Pregunta> Preguntas { get; } = new();
    public List<ChartEntry> Seguimientos { get; } = new();
    public List<Diagnostico> Diagnosticos { get; } = new();
    public List<CheckIn> CheckIns { get; } = new();
    public List<Calificacion> Calificaciones { get; } = new();
    public HashSet<UsuarioSede> Asistencias { get; private set; }
    public HashSet<UsuarioSesion> Reservas { get; private set; }
    public HashSet<UsuarioSesion> Favoritos { get; } = new();
    public HashSet<(long IdUser, long IdEncuesta)> EncuestasContestadas { get; } = new();
    public Dictionary<string, long> Tokens { get; } = new();
    public Dictionary<string, (long IdUser, DateTime Expira)> Codigos { get; } = new();
    public Dictionary<string, (string Tipo, byte[] Datos)> Archivos { get; } = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>Mails the real server would send (password recovery); tests and the console read them here.</summary>
    public List<string> Buzon { get; } = new();
    long _ultimoId = 10000;

    public static Store Cargar(string ruta)
    {
        var d = JsonSerializer.Deserialize<Semilla>(File.ReadAllText(ruta), BackendServer.Json);
        var s = new Store { D = d, Asistencias = d.Asistencias.ToHashSet(), Reservas = d.Reservas.ToHashSet() };
        foreach (var u in d.Usuarios) u.PasswordHash = Hash(u);
        foreach (var o in d.Organizaciones)
            foreach (var p in o.Preguntas) { p.IdOrganizacion = o.IdOrganizacion; s.Preguntas.Add(p); }
        foreach (var e in d.Encuestas)
            foreach (var p in e.Preguntas) { p.IdEncuesta = e.IdEncuesta; s.Preguntas.Add(p); }
        foreach (var e in d.Eventos)
            foreach (var sede in e.Sedes)
            {
                sede.Evento = e;
                foreach (var ses in sede.Sesiones) ses.Sede = sede;
            }
        foreach (var n in d.Notificaciones) { n.Fecha = DateTime.Now.AddHours(n.Horas); n.Parameters ??= new JsonObject(); }
        foreach (var a in d.Asignaciones) s.Asignar(a);
        foreach (var a in d.Archivos)
            s.Archivos[a.Nombre] = (a.Tipo, a.Base64 != null ? Convert.FromBase64String(a.Base64) : Encoding.UTF8.GetBytes(a.Texto ?? ""));
        return s;
    }

    public long NuevoId() => ++_ultimoId;

    /// <summary>The sub-account "password" handed out by CredencialSubCuentaApi; changes with the password.</summary>
    public static string Hash(Usuario u) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes($"fenvivia:{u.Id}:{u.Password}"))).ToLowerInvariant();

    public Usuario Usuario(long id) => D.Usuarios.FirstOrDefault(u => u.Id == id);
    public Usuario PorCorreo(string correo) =>
        D.Usuarios.FirstOrDefault(u => string.Equals(u.Correo, correo?.Trim(), StringComparison.OrdinalIgnoreCase));
    public Organizacion Organizacion(long id) => D.Organizaciones.FirstOrDefault(o => o.IdOrganizacion == id);
    public Evento Evento(long id) => D.Eventos.FirstOrDefault(e => e.IdEvento == id);
    public IEnumerable<Sede> Sedes => D.Eventos.SelectMany(e => e.Sedes);
    public Sede Sede(long id) => Sedes.FirstOrDefault(s => s.IdSede == id);
    public IEnumerable<Sesion> Sesiones => Sedes.SelectMany(s => s.Sesiones);
    public Sesion Sesion(long id) => Sesiones.FirstOrDefault(s => s.IdSesion == id);
    public IEnumerable<int> OrganizacionesDe(Usuario medico) =>
        D.Organizaciones.Where(o => o.Medicos.Contains(medico.Id)).Select(o => o.IdOrganizacion);

    public Usuario Login(string usuario, string password)
    {
        var u = PorCorreo(usuario);
        return u != null && !string.IsNullOrEmpty(password) && (password == u.Password || password == u.PasswordHash) ? u : null;
    }

    public string NuevoToken(Usuario u)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        Tokens[token] = u.Id;
        return token;
    }

    public void CambiarPassword(Usuario u, string password)
    {
        u.Password = password;
        u.PasswordHash = Hash(u);
    }

    public void Agregar(Usuario u)
    {
        u.PasswordHash = Hash(u);
        D.Usuarios.Add(u);
    }

    /// <summary>Copies a chart template onto a patient as a new follow-up.</summary>
    public ChartEntry Asignar(Asignacion a)
    {
        var p = D.Plantillas.First(x => x.IdPlantilla == a.IdPlantilla);
        var medico = Usuario(a.IdMedico);
        var c = new ChartEntry
        {
            IdChartEnty = NuevoId(), IdPaciente = a.IdPaciente, Nombre = p.Nombre, Fecha = DateTime.Now.AddDays(a.Dias),
            Orden = Seguimientos.Count(x => x.IdPaciente == a.IdPaciente) + 1, IdTipo = p.IdTipo,
            IdMedicoTratante = (int?)medico?.Id, NombreMedico = medico?.NombreCompleto, IdOrganizacion = a.IdOrganizacion
        };
        c.Items = p.Items.Select((i, n) => new ChartEntryItem
        {
            IdChartEntryItem = NuevoId(), IdChartEntry = c.IdChartEnty, IdChartItem = i.IdChartItem, IdChartTemplateItem = i.IdChartTemplateItem,
            Orden = n + 1, Obligatorio = i.Obligatorio, ValorConfiguracion = i.Configuracion?.ToJsonString(BackendServer.Json) ?? ""
        }).ToList();
        Seguimientos.Add(c);
        return c;
    }

    public Notificacion Notificar(long idUser, string titulo, string descripcion, string pagina = "notificacion", long idEvento = 0, JsonObject parametros = null)
    {
        var n = new Notificacion
        {
            IdNotificacion = NuevoId(), IdUser = idUser, Titulo = titulo, Descripcion = descripcion, Fecha = DateTime.Now,
            PageToOpen = pagina, IdEvento = idEvento, Parameters = parametros ?? new JsonObject()
        };
        D.Notificaciones.Add(n);
        return n;
    }

    /// <summary>Keeps uploaded bytes (photos, receipts) and gives back their /files path.</summary>
    public string GuardarArchivo(byte[] datos, string nombre)
    {
        if (datos == null || datos.Length == 0) return null;
        var png = datos.Length > 3 && datos[0] == 0x89 && datos[1] == 0x50;
        nombre = $"{nombre}-{NuevoId()}{(png ? ".png" : ".jpg")}";
        Archivos[nombre] = (png ? "image/png" : "image/jpeg", datos);
        return "/files/" + nombre;
    }

    public static int? Edad(Usuario u)
    {
        if (u.Perfil.FechaNacimiento is not DateTime f) return null;
        var hoy = DateTime.Today;
        var edad = hoy.Year - f.Year;
        return f.Date > hoy.AddYears(-edad) ? edad - 1 : edad;
    }

    static bool Lleno(string s) => !string.IsNullOrWhiteSpace(s);

    /// <summary>The fields PerfilViewModel.Guardar requires, and every linked organisation's questionnaire.</summary>
    public bool PerfilCompleto(Usuario u)
    {
        var p = u.Perfil;
        var datos = Lleno(p.Nombres) && Lleno(p.ApellidoPaterno) && p.FechaNacimiento?.Date < DateTime.Today && Lleno(p.Peso)
            && (p.Genero == "F" || p.Genero == "M") && Lleno(p.EstadoCivil) && Lleno(p.Ocupacion)
            && Lleno(p.NombreContactoEmergencia) && Lleno(p.CountryCode) && Lleno(p.TelefonoMovil);
        return datos && u.Organizaciones.All(o => u.CuestionariosContestados.Contains(o) || !Preguntas.Any(p => p.IdOrganizacion == o));
    }

    public bool SeguimientoPendiente(Usuario u) =>
        Seguimientos.Any(c => c.IdPaciente == u.Id && c.Activo && c.Items.Any(i => i.Activo && i.Obligatorio && !i.Contestado));
}

// Stand-in for the FenviVia clinic server's organisation endpoints: catalogue and access links, permissions,
// questionnaires and their answers, surveys.
namespace FenviVia.Backend;

/// <summary>AnswersPaciente as the client posts it.</summary>
public class Contestacion
{
    public long IdOrganizacion { get; set; }
    public DateTime? FechaNacimiento { get; set; }
    public string Peso { get; set; }
    public string Ocupacion { get; set; }
    public string Domicilio { get; set; }
    public string CodigoPostal { get; set; }
    public string Ciudad { get; set; }
    public string EstadoCivil { get; set; }
    public string ContactoEmergencia { get; set; }
    public string ContactoEmergenciaTelefono { get; set; }
    public string Sexo { get; set; }
    public List<OpcionElegida> Respuestas { get; set; }
    public List<PreguntaContestada> Preguntas { get; set; }
}

public class PreguntaContestada
{
    public long IdPregunta { get; set; }
    public string Respuestas { get; set; }
    public List<IdsAndExtras> IdsRespuestas { get; set; }
}

public record IdsAndExtras(long IdRespuesta, string TextoExtra);
public record OpcionElegida(long IdPreguntaOpcion, string TextoExtra);   // RespuestaPaciente / EncuestaRespuesta
public record RespuestaEncuesta(long IdPreguntaOpcion, string TextoExtra, long IdPregunta);   // an open question's answer has no option

public static class ApiOrganizaciones
{
    public static void Map(Rutas r)
    {
        r.Get("OrganizacionesApi", c =>
        {
            IEnumerable<Organizacion> orgs = c.S.D.Organizaciones;
            if (c.Tiene("tipoPersona"))
            {
                var tipo = string.IsNullOrWhiteSpace(c.Texto("tipoPersona")) ? c.U.TipoPersona : c.Texto("tipoPersona").Trim();
                orgs = tipo.Equals("medico", StringComparison.OrdinalIgnoreCase)
                    ? orgs.Where(o => o.Medicos.Contains(c.U.Id))
                    : orgs.Where(o => c.U.Organizaciones.Contains(o.IdOrganizacion));
            }
            return orgs.Select(o => new
            {
                o.IdOrganizacion, o.Nombre, o.Descripcion, Imagen = c.Abs(o.Imagen), AvisoPrivacidad = c.Abs(o.AvisoPrivacidad),
                CuestionarioCompleto = c.U.CuestionariosContestados.Contains(o.IdOrganizacion), Selected = false
            }).ToList();
        });
        r.Post("OrganizacionesApi", c =>
        {
            var o = c.S.Organizacion(c.Num("idOrganizacion")) ?? throw new Fallo("La organización no existe.");
            if (!c.U.Organizaciones.Contains(o.IdOrganizacion))
            {
                c.U.Organizaciones.Add(o.IdOrganizacion);
                c.S.Notificar(c.U.Id, "Acceso concedido", $"Concediste a {o.Nombre} acceso a tu historial clínico. Puedes revocarlo desde tu perfil.");
            }
            return 1;
        });
        r.Delete("OrganizacionesApi", c =>
        {
            var id = (int)c.Num("idOrganizacion");
            if (!c.U.Organizaciones.Remove(id)) throw new Fallo("No has concedido acceso a esa organización.");
            return 1;
        });
        r.Get("OrganizacionesPermisosApi", c =>
            (c.S.Organizacion(c.Num("IdOrganizacion")) ?? throw new Fallo("La organización no existe.", Array.Empty<object>())).Permisos);
        r.Get("PreguntasApi", c =>
            (c.S.Organizacion(c.Num("idOrganizacion")) ?? throw new Fallo("La organización no existe.", Array.Empty<object>()))
                .Preguntas.OrderBy(p => p.Orden).Select(p => Pregunta(c.S, p, 0)).ToList());
        r.Get("PreguntaOpcionesApi", c =>
        {
            var p = c.S.Preguntas.FirstOrDefault(x => x.IdPregunta == c.Num("idPregunta")) ?? throw new Fallo("La pregunta no existe.", Array.Empty<object>());
            return p.Opciones.OrderBy(o => o.Orden).Select(o => new { o.IdPreguntaOpcion, p.IdPregunta, o.Nombre, o.TextoExtra, o.Orden }).ToList();
        });
        r.Get("PreguntasPacienteApi", Cuestionario);
        r.Post("PreguntasPacienteApi", Contestar);
        r.Get("PreguntasPacienteContestadasApi", c => c.S.PerfilCompleto(c.U));
        r.Get("EncuestasApi", c =>
        {
            var e = c.S.D.Encuestas.FirstOrDefault(x => x.IdEncuesta == c.Num("idEncuesta")) ?? throw new Fallo("La encuesta no existe.");
            return new { e.IdEncuesta, e.Nombre, Preguntas = e.Preguntas.OrderBy(p => p.Orden).Select(p => Pregunta(c.S, p, c.U.Id)).ToList() };
        });
        r.Post("EncuestasApi", ContestarEncuesta);
    }

    /// <summary>A Pregunta with the user's stored answer: display text plus the chosen option ids.</summary>
    static object Pregunta(Store s, Pregunta p, long idUser)
    {
        var r = s.D.Respuestas.Where(x => x.IdUser == idUser && x.IdPregunta == p.IdPregunta).ToList();
        string Texto(Respuesta x)
        {
            var nombre = p.Opciones.FirstOrDefault(o => o.IdPreguntaOpcion == x.IdPreguntaOpcion)?.Nombre;
            return string.IsNullOrWhiteSpace(x.TextoExtra) ? nombre : $"{nombre} : {x.TextoExtra}";
        }
        return new
        {
            p.IdPregunta, p.Nombre, p.Descripcion, p.Multiple, p.Abierta, p.Obligatorio, p.Orden, p.Grupo,
            Respuestas = p.Abierta ? r.FirstOrDefault()?.TextoExtra : r.Count == 0 ? null : string.Join(", ", r.Select(Texto)),
            IdsRespuestas = r.Where(x => !p.Abierta).Select(x => new IdsAndExtras(x.IdPreguntaOpcion, x.TextoExtra)).ToList()
        };
    }

    static object Cuestionario(Ctx c)
    {
        var org = c.S.Organizacion(c.Num("idOrganizacion")) ?? throw new Fallo("La organización no existe.");
        var idUser = c.Num("idUser");
        var u = idUser == 0 || idUser == c.U.Id ? c.U : c.PacienteDelMedico(idUser, org.IdOrganizacion);
        var p = u.Perfil;
        return new
        {
            org.IdOrganizacion, FechaNacimiento = p.FechaNacimiento ?? DateTime.Today, p.Peso, p.Ocupacion, p.Domicilio, p.CodigoPostal, p.Ciudad,
            p.EstadoCivil, ContactoEmergencia = p.NombreContactoEmergencia, ContactoEmergenciaTelefono = p.TelefonoContactoEmergencia,
            Sexo = p.Genero, u.NombreCompleto, Respuestas = Array.Empty<object>(),
            Preguntas = org.Preguntas.OrderBy(q => q.Orden).Select(q => Pregunta(c.S, q, u.Id)).ToList()
        };
    }

    /// <summary>
    /// Stores the fixed fields on the profile and the answers per question. The authoritative answer is
    /// Preguntas[i].IdsRespuestas (or Preguntas[i].Respuestas for open questions); the flat list is a fallback.
    /// </summary>
    static object Contestar(Ctx c)
    {
        var a = c.Cuerpo<Contestacion>() ?? throw new Fallo("No se recibieron respuestas.");
        var org = c.S.Organizacion(a.IdOrganizacion) ?? throw new Fallo("La organización no existe.");
        if (!c.U.Organizaciones.Contains(org.IdOrganizacion)) throw new Fallo("Primero concede acceso a la organización.");
        var nuevas = new List<Respuesta>();
        foreach (var p in org.Preguntas)
        {
            var env = a.Preguntas?.FirstOrDefault(x => x.IdPregunta == p.IdPregunta);
            if (p.Abierta)
            {
                if (!string.IsNullOrWhiteSpace(env?.Respuestas)) nuevas.Add(new(c.U.Id, p.IdPregunta, 0, env.Respuestas.Trim()));
                continue;
            }
            var ids = env?.IdsRespuestas is { Count: > 0 } l ? l.Select(x => new OpcionElegida(x.IdRespuesta, x.TextoExtra)) : a.Respuestas ?? [];
            var elegidas = ids.Where(x => p.Opciones.Any(o => o.IdPreguntaOpcion == x.IdPreguntaOpcion))
                .GroupBy(x => x.IdPreguntaOpcion).Select(g => g.Last()).ToList();
            if (!p.Multiple) elegidas = elegidas.TakeLast(1).ToList();
            nuevas.AddRange(elegidas.Select(x => new Respuesta(c.U.Id, p.IdPregunta, x.IdPreguntaOpcion, string.IsNullOrWhiteSpace(x.TextoExtra) ? null : x.TextoExtra.Trim())));
        }
        var faltan = org.Preguntas.Where(p => p.Obligatorio && nuevas.All(n => n.IdPregunta != p.IdPregunta)).Select(p => p.Nombre).ToList();
        if (faltan.Count > 0) throw new Fallo("Faltan preguntas obligatorias: " + string.Join("; ", faltan));

        var perfil = c.U.Perfil;
        if (a.FechaNacimiento is DateTime f && f > DateTime.MinValue && f.Date < DateTime.Today) perfil.FechaNacimiento = f;
        string Si(string nuevo, string viejo) => string.IsNullOrWhiteSpace(nuevo) ? viejo : nuevo.Trim();
        perfil.Peso = Si(a.Peso, perfil.Peso);
        perfil.Ocupacion = Si(a.Ocupacion, perfil.Ocupacion);
        perfil.Domicilio = Si(a.Domicilio, perfil.Domicilio);
        perfil.CodigoPostal = Si(a.CodigoPostal, perfil.CodigoPostal);
        perfil.Ciudad = Si(a.Ciudad, perfil.Ciudad);
        perfil.EstadoCivil = Si(a.EstadoCivil, perfil.EstadoCivil);
        perfil.NombreContactoEmergencia = Si(a.ContactoEmergencia, perfil.NombreContactoEmergencia);
        perfil.TelefonoContactoEmergencia = Si(a.ContactoEmergenciaTelefono, perfil.TelefonoContactoEmergencia);
        perfil.Genero = Si(a.Sexo, perfil.Genero);

        c.S.D.Respuestas.RemoveAll(x => x.IdUser == c.U.Id && org.Preguntas.Any(p => p.IdPregunta == x.IdPregunta));
        c.S.D.Respuestas.AddRange(nuevas);
        if (!c.U.CuestionariosContestados.Contains(org.IdOrganizacion)) c.U.CuestionariosContestados.Add(org.IdOrganizacion);
        return 1;
    }

    /// <summary>
    /// The body carries option ids (an open question's typed text comes under its IdPregunta): the survey is
    /// found through option → question → survey.
    /// </summary>
    static object ContestarEncuesta(Ctx c)
    {
        var lista = c.Cuerpo<List<RespuestaEncuesta>>() ?? [];
        if (lista.Count == 0) throw new Fallo("Selecciona al menos una respuesta.");
        var pares = lista.Select(x => (x, p: c.S.Preguntas.FirstOrDefault(p => p.IdEncuesta > 0 && (x.IdPreguntaOpcion == 0
            ? p.Abierta && p.IdPregunta == x.IdPregunta : p.Opciones.Any(o => o.IdPreguntaOpcion == x.IdPreguntaOpcion))))).ToList();
        if (pares.Any(t => t.p == null)) throw new Fallo("Alguna respuesta no pertenece a una encuesta.");
        var ids = pares.Select(t => t.p.IdEncuesta).Distinct().ToList();
        if (ids.Count > 1) throw new Fallo("Las respuestas pertenecen a encuestas distintas.");
        var e = c.S.D.Encuestas.First(x => x.IdEncuesta == ids[0]);
        var nuevas = pares.GroupBy(t => t.p).SelectMany(g => (g.Key.Multiple ? g.AsEnumerable() : g.TakeLast(1))
            .Select(t => new Respuesta(c.U.Id, g.Key.IdPregunta, t.x.IdPreguntaOpcion, string.IsNullOrWhiteSpace(t.x.TextoExtra) ? null : t.x.TextoExtra.Trim())))
            .DistinctBy(x => (x.IdPregunta, x.IdPreguntaOpcion)).ToList();
        var faltan = e.Preguntas.Where(p => p.Obligatorio && nuevas.All(n => n.IdPregunta != p.IdPregunta)).Select(p => p.Nombre).ToList();
        if (faltan.Count > 0) throw new Fallo("Faltan preguntas obligatorias: " + string.Join("; ", faltan));
        c.S.D.Respuestas.RemoveAll(x => x.IdUser == c.U.Id && e.Preguntas.Any(p => p.IdPregunta == x.IdPregunta));
        c.S.D.Respuestas.AddRange(nuevas);
        c.S.EncuestasContestadas.Add((c.U.Id, e.IdEncuesta));
        return 1;
    }
}

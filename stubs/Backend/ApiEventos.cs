// Stand-in for the FenviVia clinic server's event endpoints: events, venues and attendance, sessions
// (favourites, seats), access codes and check-in, ratings.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace FenviVia.Backend;

public record CalificacionEnviada(long IdEvento, short CalificacionGeneral, string Observaciones);

public static class Formato
{
    static readonly string[] Meses = ["enero", "febrero", "marzo", "abril", "mayo", "junio", "julio", "agosto", "septiembre", "octubre", "noviembre", "diciembre"];
    public static string Fecha(DateTime d) => $"{d.Day} de {Meses[d.Month - 1]} de {d.Year}";
    public static string FechaHora(DateTime d) => $"{Fecha(d)} {d:HH:mm}";
}

public static class ApiEventos
{
    public static void Map(Rutas r)
    {
        r.Get("EventosApi", c =>
        {
            if (c.Tiene("idEvento"))
            {
                var e = c.S.Evento(c.Num("idEvento")) ?? throw new Fallo("El evento no existe.");
                return ConFotos(c, e, new
                {
                    e.IdEvento, e.Nombre, e.Descripcion, e.Inicio, FechaInicio = Formato.Fecha(e.Inicio),
                    Sedes = e.Sedes.OrderBy(s => s.Inicio).Select(s => SedeCorta(c, s)).ToList()
                });
            }
            var org = (int)c.Num("idOrganizacion");
            return c.S.D.Eventos.Where(e => e.Sedes.Any(s => s.Inicio.Date >= DateTime.Today) && (org == 0 || e.IdOrganizacion == org))
                .OrderBy(e => e.Inicio)
                .Select(e => new { e.IdEvento, e.Nombre, FechaInicio = Formato.Fecha(e.Inicio), Foto1 = c.Abs(e.Fotos.FirstOrDefault()), e.Inicio }).ToList();
        });

        r.Get("SedesApi", c =>
        {
            if (!c.Tiene("idSede"))
                return c.S.Sedes.Where(s => c.S.Asistencias.Contains(new(c.U.Id, s.IdSede))).OrderBy(s => s.Inicio).Select(s => SedeDetalle(c, s)).ToList();
            return SedeDetalle(c, c.S.Sede(c.Num("idSede")) ?? throw new Fallo("La sede no existe."));
        });
        r.Post("SedesApi", c =>
        {
            var s = c.S.Sede(c.Num("idSede")) ?? throw new Fallo("La sede no existe.");
            if (c.Bool("asistira")) c.S.Asistencias.Add(new(c.U.Id, s.IdSede));
            else c.S.Asistencias.Remove(new(c.U.Id, s.IdSede));
            return 1;
        });

        r.Get("SesionesApi", c =>
        {
            if (!c.Tiene("idSesion"))
                return c.S.Sesiones.Where(s => c.S.Favoritos.Contains(new(c.U.Id, s.IdSesion))).Select(s => SesionDetalle(c, s)).ToList();
            var ses = c.S.Sesion(c.Num("idSesion")) ?? throw new Fallo("La sesión no existe.");
            if (!c.Tiene("favorito")) return SesionDetalle(c, ses);
            if (c.Bool("favorito")) c.S.Favoritos.Add(new(c.U.Id, ses.IdSesion));
            else c.S.Favoritos.Remove(new(c.U.Id, ses.IdSesion));
            return 1;
        });
        r.Post("SesionesApi", c =>
        {
            var ses = c.S.Sesion(c.Num("idSesion")) ?? throw new Fallo("La sesión no existe.");
            var clave = new UsuarioSesion(c.U.Id, ses.IdSesion);
            if (!c.Bool("reservacion")) { c.S.Reservas.Remove(clave); return 1; }
            if (c.S.Reservas.Contains(clave)) return 1;
            if (!ses.Reservable) throw new Fallo("Esta sesión no requiere reservación.");
            if (Libres(c.S, ses) <= 0) throw new Fallo("Sin lugares disponibles.");
            c.S.Reservas.Add(clave);
            c.S.Notificar(c.U.Id, "Reservación confirmada", $"Tu lugar en \"{ses.Nombre}\" ({Formato.FechaHora(ses.Sede.Inicio.Date + ses.HoraInicio)}, {ses.Lugar}) está reservado.", idEvento: 0);
            return 1;
        });
        r.Get("MisSesionesApi", c =>
            c.S.Sesiones.Where(s => c.S.Reservas.Contains(new(c.U.Id, s.IdSesion))).OrderBy(s => s.Sede.Inicio.Date + s.HoraInicio).Select(s => SesionDetalle(c, s)).ToList());

        r.Get("CodigoAccesoApi", c =>
        {
            foreach (var k in c.S.Codigos.Where(x => x.Value.IdUser == c.U.Id).Select(x => x.Key).ToList()) c.S.Codigos.Remove(k);
            var hash = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            var expira = DateTime.Now.AddMinutes(2);
            c.S.Codigos[hash] = (c.U.Id, expira);
            return new { Hash = hash, FechaExpira = expira };
        });
        r.Get("RegistroVisitantesApi", c => c.Num("tipo") switch
        {
            1 => c.S.D.Eventos.Where(e => e.Sedes.Any(s => s.Inicio.Date >= DateTime.Today)).OrderBy(e => e.Inicio).Select(e => new { Id = e.IdEvento, e.Nombre }).ToList(),
            2 => (c.S.Evento(c.Num("id")) ?? throw new Fallo("El evento no existe.")).Sedes.OrderBy(s => s.Inicio).Select(s => new { Id = s.IdSede, s.Nombre }).ToList(),
            3 => (c.S.Sede(c.Num("id")) ?? throw new Fallo("La sede no existe.")).Sesiones.OrderBy(s => s.HoraInicio).Select(s => new { Id = s.IdSesion, s.Nombre }).ToList(),
            _ => throw new Fallo("Tipo de catálogo no válido.")
        });
        r.Post("RegistroVisitantesApi", Registrar);

        r.Post("CalificacionesApi", c =>
        {
            var d = c.Cuerpo<CalificacionEnviada>() ?? throw new Fallo("No se recibió la calificación.");
            var e = c.S.Evento(d.IdEvento) ?? throw new Fallo("El evento no existe.");
            // RatingView: two points a star, so 1 to 10.
            if (d.CalificacionGeneral < 1 || d.CalificacionGeneral > 10) throw new Fallo("Selecciona una calificación de 1 a 5 estrellas.");
            c.S.Calificaciones.RemoveAll(x => x.IdUser == c.U.Id && x.IdEvento == e.IdEvento);
            c.S.Calificaciones.Add(new(c.U.Id, e.IdEvento, d.CalificacionGeneral, d.Observaciones, DateTime.Now));
            return true;
        });
    }

    static int Libres(Store s, Sesion ses) => ses.Cupo - s.Reservas.Count(x => x.IdSesion == ses.IdSesion);

    static object SedeCorta(Ctx c, Sede s) => new
    {
        s.IdSede, s.Evento.IdEvento, s.Nombre, s.Descripcion, s.Direccion, Fecha = Formato.Fecha(s.Inicio), s.Latitud, s.Longitud, s.Inicio,
        Asistira = c.S.Asistencias.Contains(new(c.U.Id, s.IdSede))
    };

    static object SedeDetalle(Ctx c, Sede s) => new
    {
        s.IdSede, s.Evento.IdEvento, s.Nombre, NombreEvento = s.Evento.Nombre, s.Descripcion, s.Direccion, Fecha = Formato.Fecha(s.Inicio),
        FechaHoraInicio = Formato.FechaHora(s.Inicio), s.Inicio, s.Latitud, s.Longitud, Asistira = c.S.Asistencias.Contains(new(c.U.Id, s.IdSede)),
        Sesiones = s.Sesiones.OrderBy(x => x.HoraInicio).Select(x => new
        {
            x.IdSesion, s.IdSede, x.Reservable, Capacidad = !x.Reservable || Libres(c.S, x) > 0, x.HoraInicio, x.HoraFin,
            x.Nombre, x.Descripcion, x.PersonaImparte, x.Lugar, x.Tipo
        }).ToList()
    };

    static JsonObject SesionDetalle(Ctx c, Sesion x) => ConFotos(c, x.Sede.Evento, new
    {
        x.Sede.Evento.IdEvento, NombreEvento = x.Sede.Evento.Nombre, x.Sede.IdSede, NombreSede = x.Sede.Nombre, DireccionSede = x.Sede.Direccion,
        x.Sede.Latitud, x.Sede.Longitud, Inicio = x.Sede.Inicio.Date + x.HoraInicio, Fin = x.Sede.Inicio.Date + x.HoraFin, x.IdSesion, x.Reservable,
        Capacidad = !x.Reservable || Libres(c.S, x) > 0, x.HoraInicio, x.HoraFin, NombreSesion = x.Nombre, DescripcionSesion = x.Descripcion,
        x.PersonaImparte, x.Lugar, Tipo = c.S.D.TiposSesion.GetValueOrDefault(x.Tipo, ""),
        Reservo = c.S.Reservas.Contains(new(c.U.Id, x.IdSesion)), Favorito = c.S.Favoritos.Contains(new(c.U.Id, x.IdSesion)),
        IsMySesion = x.IdUserImparte == c.U.Id
    });

    /// <summary>EventoDetail and SesionDetail carry the event's photos as Foto1..Foto10 (absolute URLs).</summary>
    static JsonObject ConFotos(Ctx c, Evento e, object datos)
    {
        var o = JsonSerializer.SerializeToNode(datos, BackendServer.Json)!.AsObject();
        for (var i = 0; i < 10; i++) o[$"Foto{i + 1}"] = c.Abs(e.Fotos.ElementAtOrDefault(i));
        return o;
    }

    /// <summary>
    /// Check-in: an unexpired access code becomes an attendance record. The attendee then gets
    /// a "calificacion" notification for the event and, when the event has an unanswered survey, an "encuesta" one.
    /// </summary>
    static object Registrar(Ctx c)
    {
        var codigo = c.Texto("codigo").Trim();
        if (!c.S.Codigos.TryGetValue(codigo, out var cod) || cod.Expira < DateTime.Now) throw new Fallo("Código inválido o expirado.");
        var u = c.S.Usuario(cod.IdUser);
        var sede = c.S.Sede(c.Num("idSede")) ?? throw new Fallo("La sede no existe.");
        var idSesion = c.Num("idSesion");
        var ses = idSesion == 0 ? null : sede.Sesiones.FirstOrDefault(s => s.IdSesion == idSesion) ?? throw new Fallo("La sesión no pertenece a esta sede.");
        if (ses is { Reservable: true } && !c.S.Reservas.Contains(new(u.Id, ses.IdSesion))) throw new Fallo($"{u.NombreCompleto} no tiene reservación para esta sesión.");

        string estado;
        if (c.S.CheckIns.Any(x => x.IdUser == u.Id && x.IdSede == sede.IdSede && x.IdSesion == idSesion)) estado = "Ya registrado";
        else
        {
            estado = c.S.Asistencias.Contains(new(u.Id, sede.IdSede)) || ses != null ? "Registrado" : "Registrado sin confirmación de asistencia";
            c.S.CheckIns.Add(new(u.Id, sede.IdSede, idSesion, (int)c.Num("idEstacion"), DateTime.Now));
            var e = sede.Evento;
            bool Avisado(string pagina, string clave, long id) => c.S.D.Notificaciones.Any(n => n.IdUser == u.Id && n.PageToOpen == pagina && (long?)n.Parameters[clave] == id);
            if (!c.S.Calificaciones.Any(x => x.IdUser == u.Id && x.IdEvento == e.IdEvento) && !Avisado("calificacion", "IdEvento", e.IdEvento))
                c.S.Notificar(u.Id, $"Califica {e.Nombre}", "Gracias por asistir. Cuéntanos qué te pareció el evento.", "calificacion", e.IdEvento,
                    new JsonObject { ["IdEvento"] = e.IdEvento, ["TiempoEspera"] = 0 });
            foreach (var enc in c.S.D.Encuestas.Where(x => x.IdEvento == e.IdEvento && !c.S.EncuestasContestadas.Contains((u.Id, x.IdEncuesta)) && !Avisado("encuesta", "IdEncuesta", x.IdEncuesta)))
                c.S.Notificar(u.Id, enc.Nombre, "Responde la encuesta del evento, solo toma un minuto.", "encuesta", e.IdEvento,
                    new JsonObject { ["IdEncuesta"] = enc.IdEncuesta, ["TiempoEspera"] = 0 });
        }
        return new { UserId = u.Id, FechaExpiraCodigo = cod.Expira, Nombre = u.NombreCompleto, Foto = c.Abs(u.Foto), Estado = estado };
    }
}

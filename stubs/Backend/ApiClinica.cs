// Stand-in for the FenviVia clinic server's clinical endpoints: notifications, follow-up charts, and the doctor's
// patient search, doctor list and diagnosis with treatments.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace FenviVia.Backend;

/// <summary>The DiagnosticoApi POST body: {IdDiagnostico, Fecha, Tratamientos}.</summary>
/// <summary>The SeguimientosApi POST body: {"idChartEntryItem", "valor"} (camelCase, read case-insensitively).</summary>
public record RespuestaSeguimiento(long IdChartEntryItem, string Valor);

public record DiagnosticoEnviado(long IdDiagnostico, DateTime? Fecha, List<Tratamiento> Tratamientos);

public static class ApiClinica
{
    public static void Map(Rutas r)
    {
        r.Get("NotificacionesApi", c =>
        {
            var mias = c.S.D.Notificaciones.Where(n => n.IdUser == c.U.Id && !n.Archivada);
            if (c.Tiene("idNotificacion"))
            {
                var n = mias.FirstOrDefault(x => x.IdNotificacion == c.Num("idNotificacion")) ?? throw new Fallo("La notificación no existe.");
                n.Leida = true;
                return Notificacion(c, n);
            }
            var tam = (int)Math.Clamp(c.Tiene("pageSize") ? c.Num("pageSize") : 20, 1, 50);
            var lista = mias.OrderByDescending(n => n.Fecha).ThenByDescending(n => n.IdNotificacion).ToList();
            var pagina = lista.Skip((int)Math.Max(0, c.Num("page")) * tam).Take(tam).Select(n => Notificacion(c, n)).ToList();
            return new Sobre(false, null, pagina, (lista.Count + tam - 1) / tam);
        });
        r.Delete("NotificacionesApi", c =>
        {
            var n = c.S.D.Notificaciones.FirstOrDefault(x => x.IdUser == c.U.Id && !x.Archivada && x.IdNotificacion == c.Num("idNotificacion"))
                ?? throw new Fallo("La notificación no existe.");
            n.Archivada = true;
            return 1;
        });

        r.Get("SeguimientosApi", c =>
        {
            if (!c.Tiene("idChartEntry"))
                return c.S.Seguimientos.Where(x => x.IdPaciente == c.U.Id && x.Activo && x.Items.Any(i => i.Activo && !i.Contestado))
                    .OrderByDescending(x => x.Fecha).ToList();
            var ch = c.S.Seguimientos.FirstOrDefault(x => x.IdChartEnty == c.Num("idChartEntry") && x.IdPaciente == c.U.Id)
                ?? throw new Fallo("El seguimiento no existe.", Array.Empty<object>());
            return ch.Items.Where(i => i.Activo).OrderBy(i => i.Orden).ToList();
        });
        r.Post("SeguimientosApi", c =>
        {
            var d = c.Cuerpo<RespuestaSeguimiento>() ?? throw new Fallo("No se recibió la respuesta.");
            var item = c.S.Seguimientos.Where(x => x.IdPaciente == c.U.Id).SelectMany(x => x.Items).FirstOrDefault(i => i.IdChartEntryItem == d.IdChartEntryItem)
                ?? throw new Fallo("La pregunta del seguimiento no existe.");
            var valor = d.Valor;
            try { if (JsonNode.Parse(valor ?? "") is not JsonObject) throw new JsonException(); }
            catch (JsonException) { throw new Fallo("La respuesta no es válida."); }
            item.Valor = valor;
            item.Contestado = true;
            return 1;
        });
        r.Get("SeguimientosOrganizacionApi", c =>
        {
            if (c.Tiene("idChartEntry"))
            {
                var ch = c.S.Seguimientos.FirstOrDefault(x => x.IdChartEnty == c.Num("idChartEntry") && x.IdPaciente == c.Num("idUser"))
                    ?? throw new Fallo("El seguimiento no existe.", Array.Empty<object>());
                c.PacienteDelMedico(ch.IdPaciente, ch.IdOrganizacion);
                return ch.Items.Where(i => i.Activo).OrderBy(i => i.Orden).ToList();
            }
            var org = (int)c.Num("idOrganizacion");
            var p = c.PacienteDelMedico(c.Num("idUser"), org);
            return c.S.Seguimientos.Where(x => x.IdPaciente == p.Id && x.IdOrganizacion == org && x.Activo).OrderByDescending(x => x.Fecha).ToList();
        });

        r.Get("PacientesApi", c =>
        {
            var medico = c.Medico();
            var sede = c.S.Sede(c.Num("idSede")) ?? throw new Fallo("La sede no existe.", Array.Empty<object>());
            var orgs = c.S.OrganizacionesDe(medico).ToList();
            var busqueda = Plano(c.Texto("busqueda"));
            var ids = c.S.Asistencias.Where(a => a.IdSede == sede.IdSede).Select(a => a.IdUser)
                .Concat(c.S.CheckIns.Where(x => x.IdSede == sede.IdSede).Select(x => x.IdUser)).Distinct();
            return ids.Select(c.S.Usuario)
                .Where(u => u != null && u.Organizaciones.Any(orgs.Contains) && Plano(u.NombreCompleto).Contains(busqueda))
                .OrderBy(u => u.NombreCompleto).Select(u => Paciente(c, u)).ToList();
        });
        r.Get("BuscarMedicosApi", c =>
        {
            var e = c.S.Evento(c.Num("idEvento")) ?? throw new Fallo("El evento no existe.", Array.Empty<object>());
            return c.S.Organizacion(e.IdOrganizacion).Medicos.Select(c.S.Usuario).Where(m => m != null)
                .Select(m => new { IdMedico = m.Id, Nombre = m.NombreCompleto, m.Especialidad }).ToList();
        });
        r.Get("DiagnosticoApi", c =>
        {
            var (p, e) = PacienteEvento(c);
            var d = c.S.Diagnosticos.FirstOrDefault(x => x.IdPaciente == p.Id && x.IdEvento == e.IdEvento);
            return new
            {
                Paciente = Paciente(c, p),
                Diagnostico = new { IdDiagnostico = d?.IdDiagnostico ?? 0, Fecha = d?.Fecha ?? DateTime.Now, Tratamientos = Array.Empty<object>() },
                Tratamientos = c.S.D.AreasTratamiento.Select(a =>
                {
                    var t = d?.Tratamientos.FirstOrDefault(x => x.IdAreaTratamiento == a.IdAreaTratamiento) ?? new Tratamiento { IdAreaTratamiento = a.IdAreaTratamiento };
                    var o = JsonSerializer.SerializeToNode(t, BackendServer.Json)!.AsObject();
                    o["Area"] = JsonSerializer.SerializeToNode(new { a.IdAreaTratamiento, a.Nombre, a.Descripcion, a.Area, Seleccionado = t.ConDosis }, BackendServer.Json);
                    return o;
                }).ToList()
            };
        });
        r.Post("DiagnosticoApi", c =>
        {
            var (p, e) = PacienteEvento(c);
            var b = c.Cuerpo<DiagnosticoEnviado>() ?? throw new Fallo("No se recibió el diagnóstico.");
            var d = c.S.Diagnosticos.FirstOrDefault(x => x.IdPaciente == p.Id && x.IdEvento == e.IdEvento);
            if (d == null) c.S.Diagnosticos.Add(d = new Diagnostico { IdDiagnostico = c.S.NuevoId(), IdPaciente = p.Id, IdEvento = e.IdEvento });
            d.IdMedico = c.U.Id;
            d.Fecha = b.Fecha is DateTime f && f > DateTime.MinValue ? f : DateTime.Now;
            d.Tratamientos = (b.Tratamientos ?? [])
                .Where(t => c.S.D.AreasTratamiento.Any(a => a.IdAreaTratamiento == t.IdAreaTratamiento))
                .GroupBy(t => t.IdAreaTratamiento).Select(g => g.Last()).ToList();
            foreach (var t in d.Tratamientos)
            {
                t.IdDiagnostico = d.IdDiagnostico;
                if (t.IdTratamiento == 0) t.IdTratamiento = c.S.NuevoId();
            }
            return d.IdDiagnostico;
        });
    }

    static (Usuario, Evento) PacienteEvento(Ctx c)
    {
        var p = c.PacienteDelMedico(c.Num("idPaciente"));
        var e = c.S.Evento(c.Num("idEvento")) ?? throw new Fallo("El evento no existe.");
        return (p, e);
    }

    static object Notificacion(Ctx c, Notificacion n) => new
    {
        n.IdNotificacion, n.IdEvento, n.Titulo, n.Descripcion, n.Fecha, FechaString = Formato.FechaHora(n.Fecha),
        Imagen = c.Abs(n.Imagen), Pdf = c.Abs(n.Pdf), HasImagen1 = !string.IsNullOrWhiteSpace(n.Imagen), HasAdjunto1 = !string.IsNullOrWhiteSpace(n.Pdf),
        n.PageToOpen, Parameters = (n.Parameters ?? new JsonObject()).ToJsonString(), Leida = n.Leida
    };

    /// <summary>The patient's id is the user id, sent both as IdPaciente and IdUsuario.</summary>
    static object Paciente(Ctx c, Usuario u) => new
    {
        IdPaciente = u.Id, IdUsuario = u.Id, Nombre = u.NombreCompleto, Foto = c.Abs(u.Foto), NombreBusqueda = u.NombreCompleto,
        EdadString = Store.Edad(u) is int edad ? $"{edad} años" : ""
    };

    /// <summary>Lower case without accents, for the patient search.</summary>
    static string Plano(string s) => new((s ?? "").Trim().ToLowerInvariant()
        .Select(ch => "áàäâéèëêíìïîóòöôúùüûñ".IndexOf(ch) is var i and >= 0 ? "aaaaeeeeiiiioooouuuun"[i] : ch).ToArray());
}

/*
 * Models one item inside a chart entry; IdChartItem picks its kind: note, checkbox, dropdown,
 * files or range. ValorConfiguracion holds the item's setup as JSON, and Nombre reads the title or
 * description back out of it. Valor holds the patient's answer as JSON, and Respuesta turns it
 * into display text only while Contestado is true. The ValorConfiguracion setter reads IdChartItem
 * to choose a default for blank input. So IdChartItem must already be set when ValorConfiguracion
 * is assigned; otherwise a blank value falls to the default case and becomes an empty string.
 */
using System;
using System.Linq;
using FenviVia.Entities.ChartItems;
using FenviVia.Resources;
using FenviVia.Views.Shared;
using Newtonsoft.Json;
namespace FenviVia.Entities
{
    public class ChartEntryItem 
    {
        public long IdChartEntryItem { get; set; }
        public long IdChartEntry { get; set; }
        public int IdChartItem { get; set; }
        public string Valor { get; set; }
        public bool Activo { get; set; }
        public long? IdChartTemplateItem { get; set; }
        public int Orden { get; set; }
        public bool Obligatorio { get; set; }
        private string _valorConfiguracion;
        public string ValorConfiguracion
        {
            get => _valorConfiguracion;
            set
            {
                // Blank or whitespace input is replaced by a default. A note gets a serialized
                // NotaGet with the localized note title and empty default text. A file item gets
                // an ArchivosGet with the localized add-a-file prompt. Every other kind gets "". A
                // non-blank value is stored exactly as given.
                if (string.IsNullOrWhiteSpace(value))
                {
                    switch (IdChartItem)
                    {
                        case (int)ChartItemsIds.Nota:
                            var Nota = new NotaGet() { Titulo = AppResources.Nota, DefaultText = "" };
                            // The JSON is indented, and any dates are written in the local time
                            // zone.
                            _valorConfiguracion = Newtonsoft.Json.JsonConvert.SerializeObject(Nota, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local });
                            break;
                        case (int)ChartItemsIds.Checkbox:
                            _valorConfiguracion = "";
                            break;
                        case (int)ChartItemsIds.Dropdown:
                            _valorConfiguracion = "";
                            break;
                        case (int)ChartItemsIds.Archivos:
                            var gallery = new ArchivosGet() { Descripcion = AppResources.AgregueUnArchivo };
                            _valorConfiguracion = Newtonsoft.Json.JsonConvert.SerializeObject(gallery, Formatting.Indented, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Local });
                            break;
                        case (int)ChartItemsIds.Range:
                            _valorConfiguracion = "";
                            break;
                        default:
                            _valorConfiguracion = "";
                            break;
                    }
                }
                else
                {
                    _valorConfiguracion = value;

                }
            }
        }
        public bool Contestado { get; set; }
        /// <summary>
        /// Deserializes ValorConfiguracion again on every read. Checkbox, dropdown and range use ?.
        /// so a null parse result gives a null name. Note and file kinds read the field directly
        /// and depend on the non-blank default JSON the setter stores for them.
        /// </summary>
        public string Nombre { 
            get 
            {
                switch (IdChartItem)
                {
                    case (int)ChartItemsIds.Nota:
                        var Nota = Newtonsoft.Json.JsonConvert.DeserializeObject<NotaGet>(ValorConfiguracion);
                        return Nota.Titulo;
                    case (int)ChartItemsIds.Checkbox:
                        var Checkbox = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckboxGet>(ValorConfiguracion);
                        return Checkbox?.Titulo;
                    case (int)ChartItemsIds.Dropdown:
                        var Dropdown = Newtonsoft.Json.JsonConvert.DeserializeObject<DropdownGet>(ValorConfiguracion);
                        return Dropdown?.Titulo;
                    case (int)ChartItemsIds.Archivos:
                        var gallery = Newtonsoft.Json.JsonConvert.DeserializeObject<ArchivosGet>(ValorConfiguracion);
                        return gallery.Descripcion;
                    case (int)ChartItemsIds.Range:
                        var Range = Newtonsoft.Json.JsonConvert.DeserializeObject<RangeGet>(ValorConfiguracion);
                        return Range?.Titulo;
                    default:
                        return string.Empty;
                }
            } 
        }

        /// <summary>
        /// Unknown kinds fall back to the note icon, so each item always has some icon.
        /// </summary>
        public string Icono { 
            get 
            {
                switch (IdChartItem)
                {
                    case (int)ChartItemsIds.Nota:
                        return Icon.FANota;
                    case (int)ChartItemsIds.Checkbox:
                        return Icon.FACheckbox;
                    case (int)ChartItemsIds.Dropdown:
                        return Icon.FADropdown;
                    case (int)ChartItemsIds.Archivos:
                        return Icon.FAArchivos;
                    case (int)ChartItemsIds.Range:
                        return Icon.FARange;
                    default:
                        return Icon.FANota;
                }
            } 
        }
        /// <summary>
        /// Parses Valor into the Post type that matches the kind; when Contestado is false it
        /// returns empty text whatever Valor holds.
        /// </summary>
        public string Respuesta
        {
            get
            {
                if (Contestado)
                {
                    switch (IdChartItem)
                    {
                        case (int)ChartItemsIds.Nota:
                            var Nota = Newtonsoft.Json.JsonConvert.DeserializeObject<NotaPost>(Valor);
                            return Nota.Text;
                        case (int)ChartItemsIds.Checkbox:
                            var Checkbox = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckboxPost>(Valor);
                            // Each checked entry shows as Descripcion, plus ":" and its Nota when
                            // Nota is non-empty, and the entries are joined with " | ". For
                            // example, entries A with note "x" and B with no note give "A:x | B".
                            return string.Join(" | ", Checkbox.Lista.Select(x => x.Descripcion + (string.IsNullOrEmpty(x.Nota) ? string.Empty : ":"+ x.Nota)).ToArray());
                        case (int)ChartItemsIds.Dropdown:
                            var Dropdown = Newtonsoft.Json.JsonConvert.DeserializeObject<DropdownPost>(Valor);
                            return Dropdown.Descripcion;
                        case (int)ChartItemsIds.Archivos:
                            var gallery = Newtonsoft.Json.JsonConvert.DeserializeObject<ArchivosPost>(Valor);
                            // Path.GetExtension keeps the dot, so a Url ending in "scan.pdf" gives
                            // the localized file-loaded text, a space, then ".pdf".
                            return AppResources.SeCargoElArchivo + " " + System.IO.Path.GetExtension(gallery.Url);
                        case (int)ChartItemsIds.Range:
                            var Range = Newtonsoft.Json.JsonConvert.DeserializeObject<RangePost>(Valor);
                            return Range.Descripcion;
                        default:
                            return string.Empty;
                    }
                }
                return string.Empty;
            }
        }
    }
}

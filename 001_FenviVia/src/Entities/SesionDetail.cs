/*
 * Flattens event, venue and session data into one display object. Several read-only properties
 * derive their values on every read. Images gathers up to ten photo slots into a numbered
 * collection. SedeMapa builds a map URI from the coordinates. FehaHoraInicio, Duracion and Imparte
 * format the times and the presenter text. None of these results are cached.
 */
using System;
using System.Collections.ObjectModel;
using FenviVia.Resources;

namespace FenviVia.Entities
{
    public class SesionDetail
    {
		public int IdEvento { get; set; }

		public string NombreEvento { 
			get => _nombreEvento;
			set {
				_nombreEvento = value;
			}
		}

		public string Foto1 { get; set; }

		public string Foto2 { get; set; }

		public string Foto3 { get; set; }

		public string Foto4 { get; set; }

		public string Foto5 { get; set; }

		public string Foto6 { get; set; }

		public string Foto7 { get; set; }

		public string Foto8 { get; set; }

		public string Foto9 { get; set; }

		public string Foto10 { get; set; }

		private string _nombreEvento;
		private string _nombreSede;
		private string _nombreSesion;
		private string _descripcionSesion;

		/// <summary>
		/// Builds a new collection on each read. It checks Foto1 to Foto10 in order and skips null,
		/// empty or whitespace-only slots. Changes made to a returned collection are therefore not
		/// kept.
		/// </summary>
		public ObservableCollection<Images> Images {
			get {
				ObservableCollection<Images> images= new ObservableCollection<Images>();

				int numeroFotos = 0;
				if(!string.IsNullOrWhiteSpace(Foto1))
				{
					images.Add(new Images { Foto = Foto1 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto2))
				{
					images.Add(new Images { Foto = Foto2 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto3))
				{
					images.Add(new Images { Foto = Foto3 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto4))
				{
					images.Add(new Images { Foto = Foto4 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto5))
				{
					images.Add(new Images { Foto = Foto5 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto6))
				{
					images.Add(new Images { Foto = Foto6 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto7))
				{
					images.Add(new Images { Foto = Foto7 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto8))
				{
					images.Add(new Images { Foto = Foto8 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto9))
				{
					images.Add(new Images { Foto = Foto9 });
					numeroFotos++;
				}
				if (!string.IsNullOrWhiteSpace(Foto10))
				{
					images.Add(new Images { Foto = Foto10 });
					numeroFotos++;
				}

				// Numbering runs only after all ten slots are checked, because numeroFotos must
				// hold the final count. For example, with Foto1 and Foto3 set and Foto2 blank, the
				// two items get "1/2" and "2/2".
				int indice = 1;

				foreach(var image in images) 
				{
					image.Indicador = $"{indice}/{numeroFotos}";
					indice++;
				}

				// When no slot has a photo, the result is an empty collection.
				return numeroFotos > 0 ? images : new ObservableCollection<Images>();
			}
		}

		public int IdSede { get; set; }

		public string NombreSede {
			get => _nombreSede;
			set 
			{
				_nombreSede = value;
			}
		}

		public string DireccionSede { get; set; }
		public decimal Latitud { get; set; }

		public decimal Longitud { get; set; }

		public DateTime Inicio { get; set; }

		public DateTime Fin { get; set; }

		public string SedeMapa
		{
			get {
				// The decimal coordinates are cast to double for MapImage, and the URI string is
				// rebuilt on every read.
				MapImage mapImage = new MapImage((double)Latitud, (double)Longitud);
				return mapImage.GetUri();
			}
		}

		public int IdSesion { get; set; }
		public bool Reservable { get; set; }
		public bool Capacidad { get; set; }
		public TimeSpan HoraInicio { get; set; }
		public TimeSpan HoraFin { get; set; }
		public string NombreSesion { 
			get {
				return _nombreSesion;
			} 
			set {
				_nombreSesion = value;
			}
		}

		public string DescripcionSesion {
			get { 
				return _descripcionSesion; 
			} 
			set 
			{
				_descripcionSesion = value;
			}
		}

		public string PersonaImparte { get; set; }

		public string Lugar { get; set; }

		public string Tipo { get; set; }

		public bool Reservo { get; set; }

		public bool Favorito { get; set; }

		/// <summary>
		/// Joins the resource label and PersonaImparte with one space. A null presenter leaves the
		/// label followed by a trailing space.
		/// </summary>
		public string Imparte => $"{AppResources.ExpositorLabel} {PersonaImparte}";

		public string FehaHoraInicio 
		{
			get 
			{
				// Takes only the date part of Inicio and adds HoraInicio as a time of day. A
				// HoraInicio of 09:30 therefore gives that date at 09:30, whatever time Inicio
				// itself holds. Fin and HoraFin are not used here.
				var dateTime = Inicio.Date.Add(HoraInicio);
				
				// The "f" format gives the long date with a short time in the current culture.
				return $"{dateTime:f}";
			}
		}

		public string Duracion 
		{ 
			get {
				// Subtracts the start minutes from the end minutes. For example, 09:00 to 10:30
				// gives "90 min". An end earlier than the start yields a negative number.
				return $"{(HoraFin.TotalMinutes - HoraInicio.TotalMinutes)} min";
			}
		}

		public bool IsMySesion { get; set; }
	}
}

/*
 * Holds one session's schedule and text fields. Duracion and HoraInicioString are computed from
 * the two TimeSpan values on each read. Unlike SesionDetail, the ids here are long and Tipo is an
 * int.
 */
using System;

namespace FenviVia.Entities
{
	public class Sesiones
    {
		public long IdSesion { get; set; }
		public long IdSede { get; set; }
		public bool Reservable { get; set; }
		public bool Capacidad { get; set; }
		public TimeSpan HoraInicio { get; set; }

		public TimeSpan HoraFin { get; set; }

		public string Nombre { 
			get =>_nombre;
			set
			{
				_nombre = value;
			} 
		}

		public string Descripcion {
			get => _descripcion;
			set
			{
				_descripcion = value;
			}
		}

		public string PersonaImparte { get; set; }

		public string Lugar { get; set; }

		public int Tipo { get; set; }

		/// <summary>
		/// End minus start, in minutes. For example, 14:00 to 15:15 gives 75. An end earlier than
		/// the start gives a negative value.
		/// </summary>
		public double Duracion {
			get {
				return HoraFin.TotalMinutes - HoraInicio.TotalMinutes;
			}
		}

		public string HoraInicioString {
			get {
				// Anchors HoraInicio to today so it can be formatted with "hh:mm tt", a 12-hour
				// clock with the current culture's AM/PM designator. For example, 14:05 becomes
				// 02:05 PM where that designator is PM.
				var today = DateTime.Today;
				today = today.Add(HoraInicio);

				return today.ToString("hh:mm tt");
			}
		}
		private string _nombre;
		private string _descripcion;
	}
}

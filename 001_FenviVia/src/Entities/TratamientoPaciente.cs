/*
 * Groups one Paciente and one Diagnostico with their Tratamiento list, which stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace FenviVia.Entities
{
	public class TratamientoPaciente
	{
		public Paciente Paciente { get; set; }
		public Diagnostico Diagnostico { get; set; }
		public List<Tratamiento> Tratamientos { get; set; }
	}
}

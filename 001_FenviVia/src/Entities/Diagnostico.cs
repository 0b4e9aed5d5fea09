/*
 * One diagnosis with its date and treatments; the treatment list starts empty, so callers can add
 * to it without a null check.
 */
using System;
using System.Collections.Generic;

namespace FenviVia.Entities
{
    public class Diagnostico
    {
        public long IdDiagnostico { get; set; }
        public DateTime Fecha { get; set; }
        public List<Tratamiento> Tratamientos { get; set; } = new List<Tratamiento>();
    }
}

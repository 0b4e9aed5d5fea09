/*
 * A data record of a hash string and the time it expires.
 */
using System;
namespace FenviVia.Entities
{
    public class Codigo
    {
        public string Hash { get; set; }
        public DateTime FechaExpira { get; set; }
    }
}

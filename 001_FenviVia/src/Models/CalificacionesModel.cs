/*
 * Posts a Calificacion to the CalificacionesApi controller through a new ModelBase and returns its
 * boolean envelope unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class CalificacionesModel
    {
        private const string ApiControllerName = "CalificacionesApi";

        public async Task<RootObject<bool>> PostAsync(Calificacion calificacion)
        {
            var modelBase = new ModelBase<bool>(ApiControllerName);
            return await modelBase.PostAsync(calificacion);
        }
    }
}

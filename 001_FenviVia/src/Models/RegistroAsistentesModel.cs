/*
 * Posts a code with its site and session ids to RegistroVisitantesApi and reads the reply as an
 * Asistencia.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
  internal class RegistroAsistentesModel
    {
        private const string ApiControllerName = "RegistroVisitantesApi";

        /// <summary>
        /// Shares its controller with QrLectorModel.PostAsync but sends no idEstacion and expects a
        /// different payload type. The query keys appear in the order codigo, idSesion, idSede.
        /// </summary>
        public async Task<RootObject<Asistencia>> PostAsync(string codigo, long idSede, long idSesion)
        {
            var modelBase = new ModelBase<Asistencia>(ApiControllerName);
            var param = new Dictionary<string, object>
            {
                {"codigo", codigo },
                {"idSesion", idSesion},
                { "idSede", idSede},
            };
           
            return await modelBase.PostAsync(null, param);
        }
    }
}

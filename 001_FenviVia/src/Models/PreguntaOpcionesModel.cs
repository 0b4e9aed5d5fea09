/*
 * Fetches the PreguntaOpcion list for one idPregunta from PreguntaOpcionesApi.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class PreguntaOpcionesModel
    {
        private const string ApiControllerName = "PreguntaOpcionesApi";

        /// <summary>
        /// The long id is sent as its decimal text, for example "idPregunta=12", and the list
        /// arrives inside the RootObject envelope.
        /// </summary>
        public async Task<RootObject<List<PreguntaOpcion>>> GetListAsync(long idPregunta)
        {
            var modelBase = new ModelBase<List<PreguntaOpcion>>(ApiControllerName);
            var param = new Dictionary<string, object>()
            {
                {"idPregunta", idPregunta}
            };

            return await modelBase.GetAsync(param);
        }
    }
}

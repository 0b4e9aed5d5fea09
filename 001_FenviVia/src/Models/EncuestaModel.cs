/*
 * Loads one survey by idEncuesta from EncuestasApi and posts its answers back as a list of
 * EncuestaRespuesta, which returns an int. Each call makes a new ModelBase and hands back the
 * envelope as received, so callers check Error.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class EncuestaModel
    {
        private const string ApiControllerName = "EncuestasApi";

        public async Task<RootObject<Encuesta>> GetAsync(long idEncuesta)
        {
            var modelBase = new ModelBase<Encuesta>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object> { { "idEncuesta", idEncuesta } });
        }

        public async Task<RootObject<int>> PostAsync(List<EncuestaRespuesta> respuestas)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            return await modelBase.PostAsync(respuestas);
        }
    }
}

/*
 * Reads and submits an AnswersPaciente set for an organization through PreguntasPacienteApi. It
 * also asks a separate controller for a bool with no parameters.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class PreguntasSocioModel
    {
        private const string ApiControllerName = "PreguntasPacienteApi";

        /// <summary>
        /// idUser defaults to 0 and is still sent, so a call without it gives
        /// "idOrganizacion=3&amp;idUser=0"; the key is never omitted.
        /// </summary>
        public async Task<RootObject<AnswersPaciente>> GetListAsync(int idOrganizacion, long idUser = 0)
        {

            var modelBase = new ModelBase<AnswersPaciente>(ApiControllerName);
            var param = new Dictionary<string, object>()
            {
                 {"idOrganizacion", idOrganizacion},
                 {"idUser", idUser}
            };
            return await modelBase.GetAsync(param);
        }

        public async Task<RootObject<int>> PostAsync(AnswersPaciente respuestas)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            return await modelBase.PostAsync(respuestas);
        }

        /// <summary>
        /// Uses PreguntasPacienteContestadasApi instead of this class's controller constant, with
        /// no parameters, so the bare URI is requested.
        /// </summary>
        public async Task<RootObject<bool>> ContestoPreguntasUsuario()
        {
            var modelBase = new ModelBase<bool>("PreguntasPacienteContestadasApi");
            var param = new Dictionary<string, object>();
            return await modelBase.GetAsync(param);
        }
    }
}

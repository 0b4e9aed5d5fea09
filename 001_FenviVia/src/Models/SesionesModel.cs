/*
 * Wraps SesionesApi: SesionDetail by id, a parameterless SesionDetail list, a GET that sends a
 * favorito flag, and a POST that sends a reservacion flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class SesionesModel
    {
        private const string ApiControllerName = "SesionesApi";
       
        public async Task<RootObject<SesionDetail>> GetAsync(long idSesion)
        {
            var modelBase = new ModelBase<SesionDetail>(ApiControllerName);

            var param = new Dictionary<string, object>
            {
                {"idSesion", idSesion}
            };

            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// Empty parameters give the bare controller URI, and the list items share the SesionDetail
        /// type with the single-item call.
        /// </summary>
        public async Task<RootObject<List<SesionDetail>>> GetFavoritosListAsync()
        {
            var modelBase = new ModelBase<List<SesionDetail>>(ApiControllerName);

            var param = new Dictionary<string, object>
            {
              
            };

            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// This is a GET, told apart from the detail overload by the extra bool. The query reads,
        /// for example, "idSesion=8&amp;favorito=True", and the payload is an int.
        /// </summary>
        public async Task<RootObject<int>> GetAsync(long idSesion, bool favorito)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);

            var param = new Dictionary<string, object>
            {
                {"idSesion", idSesion},
                { "favorito", favorito}
            };

            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// idSesion is an int here, while the GET overloads take a long. The JSON body is the
        /// literal null.
        /// </summary>
        public async Task<RootObject<int>> PostAsync(int idSesion, bool reservacion)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);

            var param = new Dictionary<string, object>
            {
                {"idSesion", idSesion},
                { "reservacion", reservacion}
            };

            return await modelBase.PostAsync(null, param);
        }
    }
}

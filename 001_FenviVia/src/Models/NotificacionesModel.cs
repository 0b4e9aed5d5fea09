/*
 * Wraps the NotificacionesApi controller: a paged Notificacion list, one item by id, and deletion
 * by id, each through a new ModelBase typed for its reply.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class NotificacionesModel
    {
        private const string ApiControllerName = "NotificacionesApi";

        /// <summary>
        /// Page size is fixed at 20, so asking for page 3 sends "page=3&amp;pageSize=20". How pages
        /// are numbered is up to the server.
        /// </summary>
        public async Task<RootObject<List<Notificacion>>> GetListAsync(int page)
        {
            var modelBase = new ModelBase<List<Notificacion>>(ApiControllerName);
            var param = new Dictionary<string, object>
            {
                { "page", page },
                { "pageSize", 20 }
            };

            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// Uses the same controller and verb as the list call; only the idNotificacion key
        /// distinguishes this request.
        /// </summary>
        public async Task<RootObject<Notificacion>> GetAsycn(long idNotificacion)
        {
            var modelBase = new ModelBase<Notificacion>(ApiControllerName);
            var param = new Dictionary<string, object>
            {
                { "idNotificacion", idNotificacion }
            };
            return await modelBase.GetAsync(param);
        }

        /// <summary>
        /// The id travels in the query string of a DELETE, and the reply payload is read as an int.
        /// </summary>
        public async Task<RootObject<int>> DeleteAsync(long idNotificacion)
        {
            var modelBase = new ModelBase<int>(ApiControllerName);
            var parameters = new Dictionary<string, object>
            {
                {"idNotificacion", idNotificacion}
            };
            return await modelBase.DeleteAsync(parameters);
        }
    }
}

/*
 * Serves both the event list and a single event from the same EventosApi controller. GetListAsync
 * sends no parameters, and GetAsync sends idEvento and expects an EventoDetail. Each call builds
 * its own ModelBase.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenviVia.Entities;

namespace FenviVia.Models
{
    public class EventosModel
    {
        private const string ApiControllerName = "EventosApi";

        public async Task<RootObject<List<Eventos>>> GetListAsync()
        {
            var modelBase = new ModelBase<List<Eventos>>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object>());
        }

        public async Task<RootObject<EventoDetail>> GetAsync(long idEvento)
        {
            var modelBase = new ModelBase<EventoDetail>(ApiControllerName);
            return await modelBase.GetAsync(new Dictionary<string, object> { { "idEvento", idEvento } });
        }
    }
}

/*
 * Reads TratamientoPaciente data and posts a Diagnostico, both for one patient and event, against
 * the DiagnosticoApi controller through ModelBase.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class TratamientosModel
	{
        private const string ApiControllerName = "DiagnosticoApi";
       
        public async Task<RootObject<TratamientoPaciente>> GetAsync(long idPaciente, long idEvento)
        {
            var modelBase = new ModelBase<TratamientoPaciente>(ApiControllerName);
            // Both ids go as named parameters; for example, idPaciente 12 and idEvento 3 give two
            // entries.
            Dictionary<string, object> param = new Dictionary<string, object> { { "idPaciente", idPaciente }, { "idEvento", idEvento } };

            return await modelBase.GetAsync(param); 
        }


        public async Task<RootObject<long>> PostAsync(Diagnostico diagnostico, long idPaciente, long idEvento)
        {
            var modelBase = new ModelBase<long>(ApiControllerName);
            Dictionary<string, object> parameters = new Dictionary<string, object> { { "idPaciente", idPaciente }, { "idEvento", idEvento } };
            // Only IdDiagnostico, Fecha and a list copy of Tratamientos are sent, so other
            // Diagnostico members are left out. A null Tratamientos makes ToList throw before any
            // request is made.
            var data = new { diagnostico.IdDiagnostico, diagnostico.Fecha, Tratamientos = diagnostico.Tratamientos.ToList() };
            return await modelBase.PostAsync(data, parameters);
        }
       
    }
}

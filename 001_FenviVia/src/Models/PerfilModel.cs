/*
 * Reads a ProfileUser from ProfileApi with no parameters, so only the bearer token identifies the
 * request, and posts an edited ProfileUser back.
 */
using FenviVia.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    public class PerfilModel
    {
        private const string ApiControllerName = "ProfileApi";

        /// <summary>
        /// The user object becomes the indented JSON body, and the reply payload is read as a long.
        /// </summary>
        public async Task<RootObject<long>> PostAsync(ProfileUser user)
        {
            var modelBase = new ModelBase<long>(ApiControllerName);
            return await modelBase.PostAsync(user);
        }

        /// <summary>
        /// Empty parameters give the bare controller URI.
        /// </summary>
        public async Task<RootObject<ProfileUser>> GetAsync()
        {
            var modelBase = new ModelBase<ProfileUser>(ApiControllerName);
            var parameters = new Dictionary<string, object>
            {
              
            };

            return await modelBase.GetAsync(parameters);
        }
    }
}

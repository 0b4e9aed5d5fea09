/*
 * Logs in by posting a form-encoded password grant and, when the status is a success, copying the
 * token's fields into Settings; LogOutAsync later clears the token. No failure escapes
 * AutenticarUsuarioAsync: a non-success answer or any exception becomes an envelope with Error set
 * and Result left at 0. The holder's own user, password, id and name are written only for a login
 * that is not into a linked account, so they survive a switch into one.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using FenviVia.Entities;
using FenviVia.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FenviVia.Models
{
    /// <summary>
    /// Password grant against Settings.TokenUri. On success the token and the user's data are
    /// stored in Settings, where every later call and page reads them.
    /// </summary>
    public class LoginModel
    {
        public async Task<RootObject<int>> AutenticarUsuarioAsync(string user, string password, bool isCuentaAsociada)
        {
            var res = new RootObject<int>();
            // A new HttpClient on every call, with the response body capped at 256000 bytes.
            var client = new HttpClient { MaxResponseContentBufferSize = 256000 };
            // Sends the two-letter code of the UI culture as Accept-Language, for example "es"
            // under a Spanish culture.
            client.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
            // A null user or password goes into the form as an empty field.
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                {"grant_type", "password"},
                {"username", user ?? string.Empty},
                {"password", password ?? string.Empty}
            });
            try
            {
                var response = await client.PostAsync(Settings.TokenUri, form);
                var body = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    res.Error = true;
                    // Reads error_description from a JSON body and falls back to the generic
                    // message when that field is missing. A body that is not JSON throws here and
                    // ends in the catch, which reports the parser's message.
                    res.ErrorDescription = (string)JObject.Parse(body)["error_description"] ?? AppResources.GenericError;
                    return res;
                }

                var token = JsonConvert.DeserializeObject<TokenResult>(body);
                // Entering a linked account keeps the holder's session to come back to.
                if (!isCuentaAsociada)
                {
                    Settings.UserPadre = user;
                    Settings.PasswordPadre = password;
                    Settings.IdUserPadre = token.IdUser;
                    Settings.NombreCompletoPadre = token.NombreCompleto;
                }
                Settings.Token = token.AccessToken;
                Settings.FechaExpiracionToken = token.Expires;
                Settings.TipoPersona = token.TipoPersona;
                Settings.IdUser = token.IdUser;
                Settings.NombreCompleto = token.NombreCompleto;
                Settings.IdEstacion = token.IdEstacion;
                Settings.IdOrganizacionActual = token.IdOrganizacion;
                Settings.NombreOrganizacionActual = token.NombreOrganizacion;
                // User and Password always follow the account last entered, whether linked or not.
                Settings.User = user;
                Settings.Password = password;
                Settings.IsCuentaAsociada = isCuentaAsociada;
            }
            catch (Exception ex)
            {
                res.Error = true;
                // A network failure shows the localized connection message; any other exception,
                // parse errors included, shows its own text.
                res.ErrorDescription = ex is HttpRequestException ? AppResources.ConnectFailure : ex.Message;
            }
            return res;
        }

        /// <summary>
        /// Forgets the token and the confirmation; User, Password and IsCuentaAsociada stay so the
        /// login page can be filled in again.
        /// </summary>
        public Task LogOutAsync()
        {
            Settings.Token = string.Empty;
            Settings.Confirmado = false;
            return Task.CompletedTask;
        }
    }
}

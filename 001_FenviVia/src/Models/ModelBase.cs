/*
 * Generic REST helper that sends GET, POST, PUT and DELETE requests to one API controller and
 * returns the reply wrapped in a RootObject<T>. Each call builds a new HttpClient carrying the
 * bearer token from Settings.Token and the current UI language. It appends the parameters
 * dictionary as a query string to Settings.ApiUri plus the controller name, and reads the JSON
 * reply with Newtonsoft.Json. Failures inside the try blocks are turned into the returned object's
 * Error and ErrorDescription, so callers check Error rather than catching. The only state kept
 * between calls is the controller name and the buffer limit given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using FenviVia.Entities;
using FenviVia.Resources;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace FenviVia.Models
{
    /// <summary>
    /// T is the payload type expected inside the RootObject envelope, for example
    /// List&lt;Notificacion&gt; or int.
    /// </summary>
    public class ModelBase<T>
    {
        public string ApiControllerName { get; }
        /// <summary>
        /// Upper bound in bytes for each HttpClient's response buffer. A reply larger than this
        /// makes the read fail, and the catch block reports that exception's message.
        /// </summary>
        public long MaxResponseContentBufferSize { get; }

        /// <summary>
        /// The 256000-byte default applies when callers pass only the controller name, which is how
        /// most model classes here create it.
        /// </summary>
        public ModelBase(string apiControllerName, long maxResponseContentBufferSize = 256000)
        {
            ApiControllerName = apiControllerName;
            MaxResponseContentBufferSize = maxResponseContentBufferSize;
        }

        /// <summary>
        /// parameters must not be null, because a null dictionary makes Select throw inside the try
        /// and the call returns Error with that message. On success the deserialized envelope is
        /// returned as the server sent it. A non-success status, or a body that deserializes to
        /// null, yields a fresh RootObject with Error set and the generic error text.
        /// </summary>
        public async Task<RootObject<T>> GetAsync(Dictionary<string, object> parameters)
        {
            var res = new RootObject<T>();

            var client = new HttpClient()
            {
                MaxResponseContentBufferSize = MaxResponseContentBufferSize
            };

            // The token is read from Settings on every call, so a new token takes effect on the
            // next request without rebuilding this object.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.Token);

            // Sends the UI culture's two-letter code, for example "es" for a Spanish culture, as
            // the Accept-Language header.
            client.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
            try
            {
                // Each pair is joined as key=value using the value's default string form, so
                // {page=2, pageSize=20} gives "page=2&pageSize=20". An empty dictionary gives an
                // empty string.
                var queryString = string.Join("&", parameters.Select(kvp => $"{kvp.Key}={kvp.Value}"));
              
                // ApiUri and the controller name are concatenated directly, with no separator
                // added. The "?" is appended only when at least one pair exists, for example
                // ApiUri + "SedesApi?idSede=5".
                var uri = string.IsNullOrWhiteSpace(queryString) ? new Uri(Settings.ApiUri + ApiControllerName) : new Uri(Settings.ApiUri + ApiControllerName + "?" + queryString);
                
                var response = await client.GetAsync(uri).ConfigureAwait(false);

                if (response.IsSuccessStatusCode)
                {
                    // Local makes Json.NET convert parsed DateTime values to the device's local
                    // time zone.
                    var jsonSettings = new JsonSerializerSettings()
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Local
                    };

                    var body = await response.Content.ReadAsStringAsync();

                    var result = JsonConvert.DeserializeObject<RootObject<T>>(body, jsonSettings);

                    if (result != null)
                    {
                        res = result;
                        return res;
                    }
                }

                // Reached on a non-success status or a null deserialization result, since the
                // success path returns early above.
                res.Error = true;
                res.ErrorDescription = AppResources.GenericError;
            }
            catch (Exception ex)
            {
                res.Error = true;
                // ToString includes the exception type, message, inner exceptions and stack trace,
                // so these two words are matched anywhere in that text and mapped to the
                // connection-failure resource. Any other exception surfaces its own Message.
                res.ErrorDescription = ex.ToString().Contains("ConnectFailure") || ex.ToString().Contains("NameResolutionFailure")
                    ? AppResources.ConnectFailure
                    : ex.Message;
            }

            return res;
        }

        /// <summary>
        /// data becomes an indented JSON body with local date handling, and a null data is
        /// serialized as the JSON literal null, which is how the parameter-only callers post.
        /// parameters may be null, in which case no query string is added. Unlike GetAsync, a
        /// non-success status reports the save-error resource. A successful reply is returned as
        /// deserialized with default settings, without the null check or the local date option.
        /// </summary>
        public async Task<RootObject<T>> PostAsync(object data, Dictionary<string, object> parameters = null)
        {
            var res = new RootObject<T>();

            var client = new HttpClient
            {
                MaxResponseContentBufferSize = MaxResponseContentBufferSize
            };

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.Token);

            client.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
            // Serialization runs before the try, so an exception thrown while serializing data
            // reaches the caller instead of becoming an Error result.
            var json = JsonConvert.SerializeObject(data, Formatting.Indented, new JsonSerializerSettings()
            {
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            });
            try
            {
                var queryString = parameters == null ? string.Empty : string.Join("&", parameters.Select(kvp => $"{kvp.Key}={kvp.Value}"));
              
                var uri = string.IsNullOrWhiteSpace(queryString) ? new Uri(Settings.ApiUri + ApiControllerName) : new Uri(Settings.ApiUri + ApiControllerName + "?" + queryString);

                var content = new StringContent(json, Encoding.UTF8, "application/json");
                
                var response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var body = await response.Content.ReadAsStringAsync();

                    res = JsonConvert.DeserializeObject<RootObject<T>>(body);
                }
                else
                {
                    res.Error = true;
                    res.ErrorDescription = AppResources.GuardadoError;
                }
            }
            catch (Exception ex)
            {
                res.Error = true;
                res.ErrorDescription = ex.ToString().Contains("ConnectFailure") || ex.ToString().Contains("NameResolutionFailure")
                    ? AppResources.ConnectFailure
                    : ex.Message;
            }

            return res;
        }

        /// <summary>
        /// Follows the same flow as PostAsync but sends PUT. The body is serialized with default
        /// settings: compact and without the local date option.
        /// </summary>
        public async Task<RootObject<T>> PutAsync(object data, Dictionary<string, object> parameters = null)
        {
            var res = new RootObject<T>();

            var client = new HttpClient()
            {
                MaxResponseContentBufferSize = MaxResponseContentBufferSize
            };
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.Token);
            client.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
            var json = JsonConvert.SerializeObject(data);

            try
            {
                var queryString = parameters == null ? string.Empty : string.Join("&", parameters.Select(kvp => $"{kvp.Key}={kvp.Value}"));
               
                var uri = string.IsNullOrWhiteSpace(queryString) ? new Uri(Settings.ApiUri + ApiControllerName) : new Uri(Settings.ApiUri + ApiControllerName + "?" + queryString);

                var content = new StringContent(json, Encoding.UTF8, "application/json");
                
                var response = await client.PutAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var body = await response.Content.ReadAsStringAsync();

                    res = JsonConvert.DeserializeObject<RootObject<T>>(body);
                }
                else
                {
                    res.Error = true;
                    res.ErrorDescription = AppResources.GuardadoError;
                }
            }
            catch (Exception ex)
            {
                res.Error = true;
                res.ErrorDescription = ex.ToString().Contains("ConnectFailure") || ex.ToString().Contains("NameResolutionFailure")
                    ? AppResources.ConnectFailure
                    : ex.Message;
            }
            
            return res;
        }

        /// <summary>
        /// Sends DELETE with the parameters only in the query string. Like GetAsync it needs a
        /// non-null dictionary and treats a null deserialized reply as failure, but it reports the
        /// save-error text rather than the generic one.
        /// </summary>
        public async Task<RootObject<T>> DeleteAsync(Dictionary<string, object> parameters)
        {
            var res = new RootObject<T>();

            var client = new HttpClient()
            {
                MaxResponseContentBufferSize = MaxResponseContentBufferSize
            };

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Settings.Token);

            client.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
            try
            {
                var queryString = string.Join("&", parameters.Select(kvp => $"{kvp.Key}={kvp.Value}"));
               
                var uri = string.IsNullOrWhiteSpace(queryString) ? new Uri(Settings.ApiUri + ApiControllerName) : new Uri(Settings.ApiUri + ApiControllerName + "?" + queryString);
                
                var response = await client.DeleteAsync(uri).ConfigureAwait(false);
              
                if (response.IsSuccessStatusCode)
                {
                    var body = await response.Content.ReadAsStringAsync();

                    // Parsed with default settings, so dates are not converted to local time as
                    // they are in GetAsync.
                    var result = JsonConvert.DeserializeObject<RootObject<T>>(body);

                    if (result != null)
                    {
                        res = result;
                        return result;
                    }
                }

                res.Error = true;
                res.ErrorDescription = AppResources.GuardadoError;
            }
            catch (Exception ex)
            {
                res.Error = true;
                res.ErrorDescription = ex.ToString().Contains("ConnectFailure") || ex.ToString().Contains("NameResolutionFailure")
                    ? AppResources.ConnectFailure
                    : ex.Message;
            }

            return res;
        }
    }
}

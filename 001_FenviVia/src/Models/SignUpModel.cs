/*
 * Posts a SignUpUser as JSON to SignUpApi under Settings.ApiUri. It returns a RootObject<int> that
 * is either parsed from a successful reply or marked as an error with a readable description.
 */
using FenviVia.Entities;
using FenviVia.Resources;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace FenviVia.Models
{
	public class SignUpModel
    {
        public async Task<RootObject<int>> PostAsync (SignUpUser user)
        {
            RootObject<int> res = new RootObject<int>();
            HttpClient client = new HttpClient();
            // Response bodies over 256000 bytes make the request throw, which lands in the catch
            // below.
            client.MaxResponseContentBufferSize = 256000;
            client.DefaultRequestHeaders.AcceptLanguage.Add(new StringWithQualityHeaderValue(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));

            // Serialization sits outside the try, so its failures reach the caller instead of
            // becoming an error result.
            var json = JsonConvert.SerializeObject(user);
            try
            {
                var uri = string.Format("{0}{1}", Settings.ApiUri, "SignUpApi");
                HttpContent content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                HttpResponseMessage response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    var body = await response.Content.ReadAsStringAsync();
                    res = JsonConvert.DeserializeObject<RootObject<int>>(body);
                }
                else
                {
                    // A non-success status discards the body and reports the localized sign-up
                    // error.
                    res.Error = true;
                    res.ErrorDescription = AppResources.SignUpError;
                }
            }
            catch (Exception ex)
            {
                res.Error = true;
                // Connection and name-resolution failures are detected by text in the exception's
                // full string and mapped to the localized ConnectFailure message. Any other
                // failure shows the raw exception message.
                res.ErrorDescription = ex.ToString().Contains("ConnectFailure") || ex.ToString().Contains("NameResolutionFailure") ? AppResources.ConnectFailure : ex.Message;
            }

            return res;
        }

    }
}

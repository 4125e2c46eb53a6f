/*
 * Talks to a remote license registry through one HttpClient whose base address is fixed when the
 * object is constructed. ValidateLicenseAsync posts the license as JSON and turns every outcome
 * into a LicenseValidationResult instead of throwing, including error statuses, unparseable
 * replies, network failures and timeouts. The usage methods report activity: one sends a GET with
 * the key in the path, and the other two post a serialized tool-usage record. Every call sets the
 * process-wide TLS 1.2 setting before it sends.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text;
using System.Net;
using Newtonsoft.Json;
using VelveLor.dtos;



namespace VelveLor.Helpers
{
    class ApiValidateKey
    {
        private readonly HttpClient _httpClient;
        public ApiValidateKey(string baseUrl)
        {
            // Relative paths such as license/validateInExecution resolve against BaseAddress by
            // standard URI rules, so a path segment in baseUrl is kept only when baseUrl ends with
            // a slash.
            _httpClient = new HttpClient
            {
                BaseAddress = new Uri(baseUrl)
            };
        }
        /// <summary>
        /// Validates a license key against the license registry.
        /// Returns a <see cref="LicenseValidationResult"/> that always encodes
        /// the outcome explicitly — callers must never infer status from the
        /// absence of an exception.
        /// </summary>
        public async Task<LicenseValidationResult> ValidateLicenseAsync(licenseDto license)
        {
            try
            {
                // ServicePointManager.SecurityProtocol is static, so this assignment replaces the
                // allowed protocols for every connection in the process, not just for this client.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                string json = JsonConvert.SerializeObject(license);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = await _httpClient.PostAsync("license/validateInExecution", content);

                if (!response.IsSuccessStatusCode)
                {
                    // Surface the HTTP status so the caller can log / display it.
                    int statusCode = (int)response.StatusCode;
                    // The raw response body goes into the message unchanged; for example, a 500
                    // response with body boom gives API error 500: boom.
                    string errorBody = await response.Content.ReadAsStringAsync();
                    return new LicenseValidationResult
                    {
                        IsValid = false,
                        Message = $"API error {statusCode}: {errorBody}"
                    };
                }

                string responseContent = await response.Content.ReadAsStringAsync();
                // The key is valid only when the body parses as the boolean true, ignoring case:
                // true and True pass, while a JSON-quoted string, 1, or an empty body are all
                // invalid.
                bool isValid = bool.TryParse(responseContent, out bool parsedResult) && parsedResult;

                return new LicenseValidationResult
                {
                    IsValid = isValid,
                    Message = isValid ? string.Empty : "License is invalid."
                };
            }
            catch (HttpRequestException httpEx)
            {
                return new LicenseValidationResult
                {
                    IsValid = false,
                    Message = "HTTP request failed: " + httpEx.Message
                };
            }
            catch (TaskCanceledException)
            {
                // This is reached when HttpClient's timeout expires, which it reports as
                // TaskCanceledException; the clause has to stay ahead of the general Exception
                // catch.
                return new LicenseValidationResult
                {
                    IsValid = false,
                    Message = "Request timed out. Please try again."
                };
            }
            catch (Exception ex)
            {
               
                return new LicenseValidationResult
                {
                    IsValid = false,
                    Message = "Unexpected error: " + ex.Message
                };
            }  
        }
        

        public async Task updateUsage (string licensekey)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // GetAsync does not throw on error status codes, so only failures in sending the
                // request reach the catch below.
                var response = await _httpClient.GetAsync("license/updateUsage/" + licensekey);

            }
            catch (Exception ex)
            {
                
                throw ex;
            }
        }

        public void update_tool_usage(toolUsageDto toolUsage)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                string json = JsonConvert.SerializeObject(toolUsage);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                _httpClient.PostAsync("tool-usage", content);
              
              
            }
            catch (Exception ex)
            {
               
                throw ex;
            }
        }
        public void update_tool_usagev2(toolUsageDto toolUsage)
        {
            
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                string json = JsonConvert.SerializeObject(toolUsage);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                 // The method returns as soon as the post starts; the continuation later writes
                 // any failure to the console, and task.Exception there is an AggregateException
                 // that wraps the actual error.
                 _httpClient.PostAsync("tool-usage", content).ContinueWith(task =>
                {
                    if (task.IsFaulted)
                    {
                        
                        Console.WriteLine("API call failed: " + task.Exception?.Message);
                    }
                });
               

        }
    }
}

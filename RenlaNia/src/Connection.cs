using Newtonsoft.Json;
using RenlaNia.Enums;
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace RenlaNia
{
    /// <summary>
    /// This class is used to handle the connection to DorleNor
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// The used API KEY, CAN ONLY BE SET BY MILATOR!
        /// </summary>
        public static string API_KEY = "";

        /// <summary>
        /// The username for the sent user
        /// </summary>
        public static string USERNAME = "";

        /// <summary>
        /// The password for the sent user
        /// </summary>
        public static string PASSWORD = "";

        /// <summary>
        /// The API_ID that is used, which is application specific
        /// </summary>
        public static string API_ID = "";
        
        /// <summary>
        /// The production url to DorleNor
        /// </summary>
        private static string PROD_URL = "https://www.bookapi.example/api/v1/json/";
        /// <summary>
        /// The development URL to DorleNor
        /// </summary>
        private static string DEV_URL = "http://localhost:81/api/v1/json/";

        /// <summary>
        /// If the application is prodction or development environment
        /// </summary>
        public static bool IS_DEV_ENVIRONMENT = false;

        /// <summary>
        /// The timeout in milliseconds for every call to the API
        /// </summary>
        public static int TIMEOUT_MILLISECONDS = 240000; //4 minutes

        /// <summary>
        /// Generates a correct URL for the API
        /// </summary>
        /// <param name="method">The method to use</param>
        /// <returns>A correct URL</returns>
        protected static string GetURL(string method)
        {
            // Builds base + API key + "/" + method. For example, with key "K", GetURL("getnews")
            // gives ".../api/v1/json/K/getnews". The base switches on IS_DEV_ENVIRONMENT at every
            // call.
            return string.Format((IS_DEV_ENVIRONMENT ? DEV_URL : PROD_URL) + "{0}/{1}", API_KEY, method);
        }

        /// <summary>
        /// Generates a correct URL for the API, to be used for connecting to DorleNor
        /// </summary>
        /// <param name="method">The method that will be used</param>
        /// <returns>A correct URL</returns>
        protected static string GetConnectURL(string method)
        {
            // Connect URLs carry no API key: GetConnectURL("createcompany") gives
            // ".../api/v1/json/connect/createcompany".
            return string.Format((IS_DEV_ENVIRONMENT ? DEV_URL : PROD_URL) + "connect/{0}", method);
        }

        /// <summary>
        /// Converts a .NET object into a JSON object
        /// </summary>
        /// <param name="obj">The object to convert to JSON</param>
        /// <returns>A string representation of the .NET object in JSON format</returns>
        protected static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Converts from a JSON object to a .NET object
        /// </summary>
        /// <typeparam name="T">The response type expected</typeparam>
        /// <param name="Json">The JSON string that should be converted into a .NET object</param>
        /// <returns>A .NET object of type T</returns>
        public static T FromJson<T>(string Json)
        {
            return JsonConvert.DeserializeObject<T>(Json);
        }

        /// <summary>
        /// Method used for testing the connection to DorleNor
        /// </summary>
        /// <typeparam name="T">The expected response object type</typeparam>
        /// <returns>An answer from DorleNor</returns>
        protected static APIResponse<T> TestConnection<T>()
        {
            return MakeRequestGet<T>("TestConnectivity");
            
        }

        /// <summary>
        /// Makes a post request to DorleNor
        /// </summary>
        /// <typeparam name="T">The expected response object type</typeparam>
        /// <param name="url">The URL that will be used, use GetConnectURL(METHODENAME) or GetURL(METHODNAME) to create it</param>
        /// <param name="post_data">The request POST data as JSON string</param>
        /// <returns>An object of type T</returns>
        protected static APIResponse<T> MakeRequestPost<T>(string url, string post_data)
        {
            // The full request body is passed to DEBUG, including any login data serialized into
            // it.
            DEBUG("POST: " + url + System.Environment.NewLine + post_data);
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(url);
            objRequest.Method = "POST";
            // Credentials are read from the static fields on every call, so changing USERNAME or
            // PASSWORD affects the next request in any thread.
            string authInfo = CreateAuthorization(null, USERNAME, PASSWORD);
            objRequest.Headers["Authorization"] = "Basic " + authInfo;
            objRequest.Headers["Api-Id"] = API_ID;
            // Only POST requests send the Language header; PUT and GET do not.
            objRequest.Headers["Language"] = "sv-SE";

            Stream objStream = null;
            // ContentLength must be the UTF-8 byte count, not the character count. For example,
            // "å" is one character but two bytes.
            byte[] PostBuffer = new UTF8Encoding().GetBytes(post_data);

            objRequest.ContentLength = PostBuffer.Length;
            objRequest.ContentType = "text/plain";
            objRequest.Timeout = TIMEOUT_MILLISECONDS;

            try
            {
                objStream = objRequest.GetRequestStream();
                objStream.Write(PostBuffer, 0, PostBuffer.Length);
                objStream.Flush();
            }
            catch (Exception)
            {
                // Only a failure before the request stream was obtained becomes a synthetic 404
                // response. If the stream was already opened, the exception is not rethrown and
                // the response is still read below.
                if(objStream == null)
                {
                    //not found. fix response object since ther is no answer from the api.
                    return NoAnswer<T>(url);
                }
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                }
            }
            // The request stream must be closed before GetResponse so the body counts as complete.
            return HandleDeserialize<T>(HandleResponse<T>(objRequest));
        }

        /// <summary>
        /// Makes a put request to DorleNor
        /// </summary>
        /// <typeparam name="T">The expected response object type</typeparam>
        /// <param name="url">The URL that will be used, use GetConnectURL(METHODENAME) or GetURL(METHODNAME) to create it</param>
        /// <param name="post_data">The request POST data as JSON string</param>
        /// <returns>An object of type T</returns>
        protected static APIResponse<T> MakeRequestPut<T>(string url, string post_data)
        {
            DEBUG("PUT: " + url + System.Environment.NewLine + post_data);
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(url);
            objRequest.Method = "PUT";
            string authInfo = CreateAuthorization(null, USERNAME, PASSWORD);
            objRequest.Headers["Authorization"] = "Basic " + authInfo;
            objRequest.Headers["Api-Id"] = API_ID;

            Stream objStream = null;
            byte[] PostBuffer = new UTF8Encoding().GetBytes(post_data);

            objRequest.ContentLength = PostBuffer.Length;
            objRequest.ContentType = "text/plain";
            objRequest.Timeout = TIMEOUT_MILLISECONDS;

            try
            {
                objStream = objRequest.GetRequestStream();
                objStream.Write(PostBuffer, 0, PostBuffer.Length);
                objStream.Flush();
            }
            catch(Exception e)
            {
                // Unlike POST, PUT rethrows, so callers get an exception instead of an APIResponse
                // with Errors.
                throw e;
            }
            finally
            {
                if (objStream != null)
                {
                    objStream.Close();
                }
            }

            return HandleDeserialize<T>(HandleResponse<T>(objRequest));
        }

        /// <summary>
        /// Makes a get request to DorleNor
        /// </summary>
        /// <typeparam name="T">The expexted response object type</typeparam>
        /// <param name="url">The URL that will be used, use GetConnectURL(METHODENAME) or GetURL(METHODNAME) to create it</param>
        /// <returns>An object of type T</returns>
        protected static APIResponse<T> MakeRequestGet<T>(string url)
        {
            DEBUG("GET: " + url);
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(url);
            string authInfo = CreateAuthorization(null, USERNAME, PASSWORD);
            objRequest.Headers["Authorization"] = "Basic " + authInfo;
            objRequest.Headers["Api-Id"] = API_ID;
            objRequest.Method = "GET";
            objRequest.ContentType = "text/plain";
            objRequest.Timeout = TIMEOUT_MILLISECONDS;
            // GET sends no body, so ContentLength is left unset.
            return HandleDeserialize<T>(HandleResponse<T>(objRequest));
        }


        /// <summary>
        /// Handles the deserialization of the JSON string back into an object
        /// </summary>
        /// <typeparam name="T">The expected response object type</typeparam>
        /// <param name="response">The response string as JSON</param>
        /// <returns>A APIResponse object of type T</returns>
        private static APIResponse<T> HandleDeserialize<T>(string response)
        {
            APIResponse<T> objResponse;
            try
            {
                // Status, Errors and Data all come from the server's JSON envelope.
                objResponse = JsonConvert.DeserializeObject<APIResponse<T>>(response);
            }
            catch (JsonSerializationException jse)
            {
                // If Data does not fit T, the same text is read again with object as the data
                // type, so the envelope fields survive. Status is then forced to 400, and the
                // serializer message is the only error.
                APIResponse<object> errorResponse = JsonConvert.DeserializeObject<APIResponse<object>>(response);
                objResponse = new APIResponse<T>
                {
                    API_Name = errorResponse.API_Name,
                    API_Version = errorResponse.API_Version,
                    Method = errorResponse.Method,
                    ResponseType = errorResponse.ResponseType,
                    Server_Time = errorResponse.Server_Time,
                    Status = 400,
                    Warnings = errorResponse.Warnings
                };
                objResponse.Errors = new List<ErrorResponse>();
                objResponse.Errors.Add(new ErrorResponse() { Message = jse.Message });
            }
            catch (JsonReaderException jre)
            {
                // A body that is not JSON, such as a proxy's error page, is an error result too.
                objResponse = new APIResponse<T> { Status = 400, Errors = new List<ErrorResponse> { new ErrorResponse() { Message = jre.Message } } };
            }
            // An empty body reads as null.
            return objResponse ?? new APIResponse<T> { Status = 400, Errors = new List<ErrorResponse> { new ErrorResponse() { Message = "Tomt svar" } } };
        }

        /// <summary>
        /// Handles the actual WEB response from DorleNor
        /// </summary>
        /// <typeparam name="T">The expected response object type</typeparam>
        /// <param name="objRequest">The request object</param>
        /// <returns>A string representing the HTTP response, hopefully in JSON format</returns>
        private static string HandleResponse<T>(HttpWebRequest objRequest)
        {
            try
            {
                // GetResponse throws WebException for non-success status codes, but the server's
                // JSON error body is still in we.Response, so it is read the same way.
                return ReadResponse((HttpWebResponse)objRequest.GetResponse());
            }
            catch (WebException we)
            {
                // With no answer at all (a timeout, a failed name lookup, a refused connection)
                // the same error as for a POST that cannot be sent is given.
                if (we.Response == null)
                {
                    return ToJson(NoAnswer<T>(objRequest.RequestUri.ToString()));
                }
                return ReadResponse((HttpWebResponse)we.Response);
            }
        }

        /// <summary>
        /// The error result given when the API at the url cannot be reached
        /// </summary>
        private static APIResponse<T> NoAnswer<T>(string url)
        {
            APIResponse<T> apiresponse = new APIResponse<T>();
            apiresponse.Errors = new List<ErrorResponse> { new ErrorResponse { Code = ErrorResponseCode.UNKNOWN, Field = url, Message = "Sidan "+url+" kunde ej hittas. Se över om url:n är korrekt eller om ni saknar internetåtkommst."} };
            apiresponse.Status = 404;
            return apiresponse;
        }

        /// <summary>
        /// Converts a HTTP response into a JSON string
        /// </summary>
        /// <param name="objResponse">The HTTP response object</param>
        /// <returns>The HTTP response object as JSON string</returns>
        protected static string ReadResponse(HttpWebResponse objResponse)
        {
            string strResult = "";
            using (StreamReader objReader = new StreamReader(objResponse.GetResponseStream()))
            {
                strResult = objReader.ReadToEnd();
                objReader.Close();
            }
            DEBUG("Response: " + System.Environment.NewLine + strResult);
            return strResult;
        }

        /// <summary>
        /// Generates a correct BASIC string for the request
        /// </summary>
        /// <param name="realm">Not in use</param>
        /// <param name="userName">The username</param>
        /// <param name="password">The password</param>
        /// <returns></returns>
        protected static string CreateAuthorization(string realm, string userName, string password)
        {
            // The "realm\" prefix is added only when realm is non-empty, and every caller here
            // passes null. For example, "user" and "pw" become "user:pw" before Base64.
            string strCredentials = ((realm?.Length > 0 ? realm + "\\" : "") + userName + ":" + password);
            // Encoding.Default is the machine's ANSI code page, so the bytes for non-ASCII
            // characters in credentials depend on the machine.
            strCredentials = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(strCredentials));
            return strCredentials;
        }

        /// <summary>
        /// Checks whether debug is turned on for the given message
        /// </summary>
        /// <param name="message">The text to log</param>
        protected static void DEBUG(string message)
        {
            // The body is empty, so nothing is written even when Config.DEBUG is true.
            if (Config.DEBUG)
            {
            }
        }

        /// <summary>
        /// This methods main purpose is to test the API in a standalone layer. Never use this in any implementations since everything
        /// is hardcoded.
        /// </summary>
        /// <param name="url">The URL of the method</param>
        /// <param name="urlType">The URL type, CONNECT or QUERY</param>
        /// <param name="method">The HTTP method to use</param>
        /// <param name="post_data">The POST data to send, as JSON</param>
        /// <returns>A JSON response</returns>
        public static string TestAPI(string url,string urlType,string method, string post_data)
        {
            if (urlType == "CONNECT")
            {
                // CONNECT uses the literal segment "Connect" in place of the API key; every other
                // type uses API_KEY.
                url = string.Format((IS_DEV_ENVIRONMENT ? DEV_URL : PROD_URL) + "{0}/{1}", "Connect", url);
            }
            else
            {
                url = string.Format((IS_DEV_ENVIRONMENT ? DEV_URL : PROD_URL) + "{0}/{1}", API_KEY, url);
            }
            DEBUG("TEST " + method + ": " + url);
            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(url);
            string authInfo = CreateAuthorization(null, USERNAME, PASSWORD);
            objRequest.Headers["Authorization"] = "Basic " + authInfo;
            objRequest.Headers["Api-Id"] = API_ID;
            objRequest.Method = method;
            objRequest.ContentType = "text/plain";
            objRequest.Timeout = TIMEOUT_MILLISECONDS;

            // Only POST and PUT write a body; any other method is sent without one.
            if (method == "POST" || method == "PUT")
            {
                Stream objStream = null;
                byte[] PostBuffer = new UTF8Encoding().GetBytes(post_data);

                objRequest.ContentLength = PostBuffer.Length;
                objRequest.ContentType = "text/plain";
                objRequest.Timeout = TIMEOUT_MILLISECONDS;

                try
                {
                    objStream = objRequest.GetRequestStream();
                    objStream.Write(PostBuffer, 0, PostBuffer.Length);
                    objStream.Flush();
                }
                catch (Exception e) { throw e; }
                finally { if (objStream != null) objStream.Close(); }
            }
            try
            {
                return ReadResponse((HttpWebResponse)objRequest.GetResponse());
            }
            catch (WebException we)
            {
                if (we.Response == null) throw;
                return ReadResponse((HttpWebResponse)we.Response);
            }
        }
    }
}

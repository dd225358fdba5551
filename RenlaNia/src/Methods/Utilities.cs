using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenlaNia.RequestObjects;

namespace RenlaNia.Methods
{
    /// <summary>
    /// Each overload only moves a blocking API call onto a thread-pool thread so callers can await
    /// it; no request is built here.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// <para>Creats a awaitable API-call task.</para>
        /// </summary>
        /// <param name="method">Function which creates a request</param>
        /// <returns>Response object of the API-call</returns>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<APIResponse<T>> method)
        {
            // The delegate runs on the pool thread, so an exception it throws surfaces when the
            // task is awaited, not at this call.
            return Task.Run(() => { return method(); });
        }

        /// <summary>
        /// <para>Creats a awaitable API-call task.</para>
        /// </summary>
        /// <param name="method">Function which creates a request</param>
        /// <param name="id">Id in the URL for the request</param>
        /// <returns>Response object of the API-call</returns>
        public static Task<APIResponse<T>> DoGetByIdAsync<T>(Func<string, APIResponse<T>> method, string id)
        {
            // The id is captured by the lambda and passed unchanged; a null id is still forwarded
            // to the method.
            return Task.Run(() => { return method(id); });
        }

        /// <summary>
        /// <para>Creats a awaitable API-call task.</para>
        /// </summary>
        /// <param name="method">Function which creates a request</param>
        /// <param name="id">Id in the URL for the request</param>
        /// <returns>Response object of the API-call</returns>
        public static Task<APIResponse<T>> DoGetByIdAsync<T>(Func<int, APIResponse<T>> method, int id)
        {
            return Task.Run(() => { return method(id); });
        }

        /// <summary>
        /// <para>Creats a awaitable API-call task.</para>
        /// </summary>
        /// <param name="method">Function which creates a request</param>
        /// <param name="id">Id in the URL for the request</param>
        /// <returns>Response object of the API-call</returns>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<int?, APIResponse<T>> method, int? id)
        {
            // The nullable id is forwarded as is, so a null reaches the method and the method
            // decides what null means.
            return Task.Run(() => { return method(id); });
        }

        /// <summary>
        /// <para>Creats a awaitable API-call task.</para>
        /// </summary>
        /// <param name="method">Function which creates a request</param>
        /// <param name="boolean">Flag in the URL for the request</param>
        /// <returns>Response object of the API-call</returns>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<bool, APIResponse<T>> method, bool boolean)
        {
            return Task.Run(() => { return method(boolean); });
        }

        /// <summary>
        /// <para>Creats a awaitable API-call task.</para>
        /// </summary>
        /// <param name="method">Function which creates a request</param>
        /// <param name="param1">Param1 in the URL for the request</param>
        /// <param name="param2">Param2 in the URL for the request</param>
        /// <returns>Response object of the API-call</returns>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<string, bool, APIResponse<T>> method, string param1, bool param2)
        {
            return Task.Run(() => { return method(param1, param2); });
        }

        /// <summary>
        /// <para>Creats a awaitable API-call task.</para>
        /// </summary>
        /// <param name="method">Function which creates a request</param>
        /// <param name="param1">Param1 in the URL for the request</param>
        /// <param name="param2">Param2 in the URL for the request</param>
        /// <returns>Response object of the API-call</returns>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<string, string, APIResponse<T>> method, string param1, string param2)
        {
            return Task.Run(() => { return method(param1, param2); });
        }

        /// <summary>
        /// Same wrapper for list calls taking an int id, search text, sort field, sort direction
        /// and an all flag, in that order.
        /// </summary>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<int, string, string, string, bool, APIResponse<T>> method, int id, string searchstring, string orderby, string ordertype, bool all)
        {
            return Task.Run(() => { return method(id, searchstring, orderby, ordertype, all); });
        }

        public static Task<APIResponse<T>> DoGetAsync<T>(Func<string, string, string, APIResponse<T>> method, string searchstring, string orderby, string ordertype)
        {
            return Task.Run(() => { return method(searchstring, orderby, ordertype); });
        }

        /// <summary>
        /// Matches the int-id overload but with a string id; overload selection follows the
        /// delegate's parameter types.
        /// </summary>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<string, string, string, string, bool, APIResponse<T>> method, string id, string searchstring, string orderby, string ordertype, bool all)
        {
            return Task.Run(() => { return method(id, searchstring, orderby, ordertype, all); });
        }

        /// <summary>
        /// All six arguments are strings, including page and all, so their parsing is left to the
        /// method.
        /// </summary>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<string, string, string, string, string, string, APIResponse<T>> method, string searchstring, string page, string orderby, string ordertype, string settings, string all)
        {
            return Task.Run(() => { return method(searchstring, page, orderby, ordertype, settings, all); });
        }

        /// <summary>
        /// The invoice object is captured by reference, so changes made to it before the task runs
        /// are seen by the method.
        /// </summary>
        public static Task<APIResponse<T>> DoGetAsync<T>(Func<InvoiceRequest, string, string, bool, APIResponse<T>> method, InvoiceRequest invoice, string email, string sendtype, bool send)
        {
            return Task.Run(() => { return method(invoice, email, sendtype, send); });
        }
    }
}

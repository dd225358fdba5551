/*
 * Generic envelope for one API reply: the typed payload in Data, with the status, errors and
 * warnings, and metadata describing the payload, API and server time.
 */
using RenlaNia.ResponseObjects;
using System;
using System.Collections.Generic;

namespace RenlaNia
{
    public class APIResponse<T>
    {
        public int Status { get; set; }
        public string Method { get; set; }

        public List<ErrorResponse> Errors { get; set; }
        public List<ErrorResponse> Warnings { get; set; }

        /// <summary>
        /// T is the requested payload type, such as a single response object or a list of them.
        /// </summary>
        public T Data { get; set; }

        public DataType DataType { get; set; }

        public string ResponseType { get; set; }
        public string API_Version { get; set; }
        public string API_Name { get; set; }

        public string Server_Time { get; set; }
    }

    public class DataType
    {
        public string Type { get; set; }
        public string ObjectType { get; set; }
    }
}

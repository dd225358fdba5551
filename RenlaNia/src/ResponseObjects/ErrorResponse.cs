/*
 * One error or warning entry: the field it concerns, a message and a typed code.
 */
using Newtonsoft.Json;
using RenlaNia.Enums;
using System;

namespace RenlaNia.ResponseObjects
{
    [Serializable]
    public class ErrorResponse
    {
        public string Field { get; set; }
        public string Message { get; set; }
        public ErrorResponseCode Code { get; set; }
    }
}

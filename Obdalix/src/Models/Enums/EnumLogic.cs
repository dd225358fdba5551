/*
 * Attaches a text to enum members through the StringValue attribute and reads it back by
 * reflection on the member's field.
 */
using System;

namespace Obdalix.Models.Enums
{
    public static class EnumLogic
    {
        public static string GetStringValue(Enum value)
        {
            string output = null;
            Type type = value.GetType();

            // ToString gives the member name, which is also the name of the field that declares
            // this value, so reflection can find it.
            var fi = type.GetField(value.ToString());


            StringValue[] attrs =
                fi.GetCustomAttributes(typeof(StringValue), false) as StringValue[];
            // A member without the attribute yields null; if there are several, only the first is
            // returned.
            if (attrs.Length > 0)
            {
                output = attrs[0].Value;
            }

            return output;
        }
    }

    public class StringValue : Attribute
    {
        private readonly string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }
    }

}

/*
 * Adds an extension that turns an enum value into the text of its DescriptionAttribute, falling
 * back to the value's name when it has none.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace GALMEZA.Common
{
    public static class EnumDescription
    {
        public static string GetDescription(this Enum value)
        {
            var fi = value.GetType().GetField(value.ToString());
            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            return value.ToString();
        }
    }
}

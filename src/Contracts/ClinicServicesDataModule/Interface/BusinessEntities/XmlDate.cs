using System;
using System.Xml;

namespace TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities
{
    /// <summary>
    /// Text form of DateTimeOffset values for the data file: XmlSerializer (on Mono) writes
    /// DateTimeOffset as an empty element, so entities carry such dates through a text property.
    /// </summary>
    internal static class XmlDate
    {
        /// <summary>
        /// The value as XML date-time text, or null.
        /// </summary>
        internal static string ToText(DateTimeOffset? value)
        {
            return value.HasValue ? XmlConvert.ToString(value.Value) : null;
        }

        /// <summary>
        /// The value of XML date-time text, or null for empty text.
        /// </summary>
        internal static DateTimeOffset? Parse(string text)
        {
            return string.IsNullOrEmpty(text) ? (DateTimeOffset?)null : XmlConvert.ToDateTimeOffset(text);
        }
    }
}

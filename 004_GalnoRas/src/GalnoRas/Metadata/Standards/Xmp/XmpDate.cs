/*
 * Wraps a DateTime together with the format string used to print it; the DateTime/format
 * constructor falls back to the ISO 8601 pattern when no format is given. GetXmpRepresentation
 * formats with invariant culture, and the nested parser matches a date string against a fixed list
 * of exact formats.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents an XMP date/time value.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public sealed partial class XmpDate : XmpValueBase
    {
        /// <summary>
        /// The ISO 8601 date/time format.
        /// </summary>
        public const string Iso8601Format = "yyyy-MM-ddTHH:mm:ss";

        private readonly string format;

        internal XmpDate(DateTime value, string format) : base(value)
        {
            this.format = format ?? Iso8601Format;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public DateTime Value
        {
            // DateTime.MinValue is passed to ToStruct as the fallback value.
            get { return base.ToStruct<DateTime>(DateTime.MinValue); }
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <value>
        /// The format.
        /// </value>
        public string Format
        {
            get { return format; }
        }

        /// <summary>
        /// Gets the XMP representation for this instance.
        /// </summary>
        /// <returns>The XMP representation of this value.</returns>
        public override string GetXmpRepresentation()
        {
            // With the default format, 14 May 2021 15:30:00 prints as "2021-05-14T15:30:00";
            // invariant culture keeps the output independent of the machine locale.
            if (Format != null)
                return Value.ToString(Format, CultureInfo.InvariantCulture);
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        private sealed partial class DateFormatParser
        {
            private DateTime parsedValue;
            private string matchedFormat;

            public DateFormatParser(string dateString)
            {
                if (string.IsNullOrEmpty(dateString))
                    throw new ArgumentNullException("dateString");

                // Formats are tried in list order with exact matching and the first match wins, so
                // "2021-05" matches only "yyyy-MM" and "2021-05-14" only "yyyy-MM-dd".
                foreach (var format in SupportedFormats)
                {
                    DateTime parsedDate;
                    if (DateTime.TryParseExact(dateString, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate))
                    {
                        SetDate(parsedDate);
                        SetFormat(format);
                        break;
                    }
                }

                // Reached with no format recorded when no pattern matched the string.
                if (GetFormat() == null)
                    throw new ArgumentException("Invalid date format");
            }

            /// <summary>
            /// "K" accepts a time-zone designator or none, and "FFFFFFF" accepts zero to seven
            /// fractional-second digits.
            /// </summary>
            private static readonly List<string> SupportedFormats = new List<string>
            {
                "yyyy",
                "yyyy-MM",
                "yyyy-MM-dd",
                "yyyy-MM-ddTHH:mmK",
                "yyyy-MM-ddTHH:mm:ss.FFFFFFFK"
            };
        }
    }
}

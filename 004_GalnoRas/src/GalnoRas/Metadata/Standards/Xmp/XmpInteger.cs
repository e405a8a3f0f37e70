using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents the object which encapsulates integer XMP type.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpInteger : XmpValueBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpInteger"/> class.
        /// </summary>
        public XmpInteger(Int64 value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmpInteger"/> class from the value's XMP text.
        /// </summary>
        public XmpInteger(string value)
            : this(Convert(value))
        {
        }

        /// <summary>
        /// Gets the Integer value.
        /// </summary>
        public Int64 Value
        {
            // 0 is passed as the default for the stored value.
            get { return ToStruct<Int64>(0L); }
        }

        /// <summary>
        /// Gets the XMP representation of the value.
        /// </summary>
        /// <returns>
        /// The XMP representation of the value.
        /// </returns>
        public override string GetXmpRepresentation()
        {
            // The invariant culture keeps the written digits and minus sign independent of the
            // machine's locale.
            return Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the raw value to value of type <see cref="Int64"/> object.
        /// </summary>
        /// <param name="value">The raw value.</param>
        /// <returns>
        /// Value of type <see cref="Int64"/> as an object.
        /// </returns>
        private static Int64 Convert(string value)
        {
            Guard.ThrowIfNullOrEmpty(value, "value");
            Int64 result;
            // TryParse uses the invariant culture and integer style, which allows surrounding
            // whitespace and a leading sign. Text outside the Int64 range fails to parse and
            // throws below. For example, "9223372036854775808" is one past Int64.MaxValue.
            if (Int64.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }

            throw CreateInvalidValueException();
        }
    }
}

using System;
using System.Globalization;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats;
using GalnoRas.Metadata.Formats.Xmp;
using GalnoRas.Metadata.Standards.Xmp.Dom;
using GalnoRas.Metadata.Standards.Xmp.Model;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents a Boolean (true or false) value. 
    /// The string representation of a Boolean property value is "True" or "False".
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpBoolean : XmpValueBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmpBoolean"/> class.
        /// </summary>
        public XmpBoolean(bool value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmpBoolean"/> class from the value's XMP text.
        /// </summary>
        public XmpBoolean(string value)
            : this(Convert(value))
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance is bool.
        /// </summary>
        public bool Value { get => ToStruct<bool>(); }

        /// <inheritdoc />
        public override string GetXmpRepresentation() => Value.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Parses stored text into a bool. bool.TryParse ignores case and surrounding whitespace,
        /// so "true" and " FALSE " both succeed. Null or empty text is rejected by the guard before
        /// parsing, and any other unparsable text throws the invalid-value exception.
        /// </summary>
        private static bool Convert(string value)
        {
            Guard.ThrowIfNullOrEmpty(value, nameof(value));
            if (!bool.TryParse(value, out var result))
                throw CreateInvalidValueException();
            return result;
        }
    }
}

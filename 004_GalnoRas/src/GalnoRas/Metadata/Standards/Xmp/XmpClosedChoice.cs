/*
 * Holds one fixed value of type T that is set once by assembly-internal code and never changed
 * afterwards. Equality, hashing and the string form all use only that wrapped value. Two instances
 * that hold equal values therefore compare equal and hash the same, and their text is the value
 * formatted with the invariant culture.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Xmp;
using GalnoRas.Metadata.Standards.Xmp.Model;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Represents closed choice.
    /// </summary>
    [ComVisible(false)]
    public abstract class XmpClosedChoice<T> : IEquatable<XmpClosedChoice<T>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T _value;

        /// <summary>
        /// The constructor is internal, so code outside the assembly cannot create new choices and
        /// can only use instances handed out by it.
        /// </summary>
        internal XmpClosedChoice(T value) => _value = value;

        internal T GetValue() => _value;

        /// <inheritdoc />
        public override int GetHashCode() => _value?.GetHashCode() ?? 0;

        /// <inheritdoc />
        public override bool Equals(object obj) => Equals(obj as XmpClosedChoice<T>);

        /// <inheritdoc />
        public bool Equals(XmpClosedChoice<T> other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // This resolves to the static object.Equals(object, object), so two null values count
            // as equal and otherwise the value's own Equals decides.
            return Equals(_value, other._value);
        }

        /// <inheritdoc />
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}", _value);
    }
}

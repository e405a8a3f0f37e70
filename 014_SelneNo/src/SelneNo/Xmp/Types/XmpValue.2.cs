/*
 * Immutable string value tagged with an XmpValueType, which defaults to Text. Equality and hashing
 * look only at the string. So two values with equal text but different types compare equal, and a
 * value also equals a plain string with the same text. Implicit conversions run both ways with
 * string.
 */
namespace SelneNo.Xmp.Types
{
    using System;

    public struct XmpValue : IEquatable<XmpValue>
    {
        /// <summary>
        /// Empty wraps a null string, so converting it to string yields null.
        /// </summary>
        internal static readonly XmpValue Empty = new XmpValue(null);

        private readonly string value;
        
        private readonly XmpValueType type;
        
        internal XmpValue(string value, XmpValueType type = XmpValueType.Text)
        {
            this.value = value;
            this.type = type;
        }

        public string Value
        {
            get
            {
                return this.value;
            }
        }

        public XmpValueType Type
        {
            get
            {
                return this.type;
            }
        }

        public static implicit operator string(XmpValue value)
        {
            return value.Value;
        }

        public static implicit operator XmpValue(string value)
        {
            return new XmpValue(value);
        }
        
        public bool Equals(XmpValue other)
        {
            return this.Value == other.Value;
        }

        public override bool Equals(object other)
        {
            if (other is XmpValue)
            {
                var val = (XmpValue)other;
                return this.Equals(val);
            }
            
            var str = other as string;
            // Any object that is neither an XmpValue nor a string, including null, compares
            // unequal.
            return str != null && this.Equals(new XmpValue(str));
        }

        public override int GetHashCode()
        {
            // Null text hashes to 0, matching Equals, which treats two null-valued instances as
            // equal.
            return this.Value?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return this.Value;
        }
    }
}

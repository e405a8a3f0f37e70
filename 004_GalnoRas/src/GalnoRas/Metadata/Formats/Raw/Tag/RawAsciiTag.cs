/*
 * Wraps a TIFF ASCII tag around one string, which the base tag gets twice: inside a PropertyValue
 * for the public value, and as the stored value that Equals reads. Equality is ordinal, compared
 * one character at a time.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Tag
{
    [ComVisible(false)]
    public sealed class RawAsciiTag : RawTag
    {
        internal RawAsciiTag(uint tagId, string value)
            : base(tagId, RawTagType.Ascii, new PropertyValue(value), value)
        {
        }

        /// <summary>
        /// Gets an ASCII string.
        /// </summary>
        /// 
        /// <value>
        /// An ASCII string terminated by a NULL byte.
        /// </value>
        public string TagValue
        {
            get
            {
                return (string) base.Value.RawValue;
            }
        }

        public override bool Equals (object obj)
        {
            string other;
            string current;

            // A null or non-RawAsciiTag argument gives a null `other`. A null stored string on
            // either side also makes the tags unequal.
            other = obj is RawAsciiTag ? ((RawAsciiTag) obj).GetStoredValue() as string : null;
            current = this.GetStoredValue() as string;
            if (other == null || current == null)
                return false;

            // Different lengths can never match, so the loop below only runs when both strings
            // have the same length.
            if (other.Length != current.Length)
                return false;

            for (int i = 0; i < other.Length; i++)
            {
                if (current[i] != other[i])
                    return false;
            }
            return true;
        }
    }
}

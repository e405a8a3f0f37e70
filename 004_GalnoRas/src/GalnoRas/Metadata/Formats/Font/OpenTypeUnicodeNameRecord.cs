/*
 * Models one name-table record whose platform is fixed to Unicode. The constructor passes the
 * platform, name and text to the base record, then stores the Unicode encoding under the key
 * NameUnicodeEncoding. The Encoding getter reads that key back. FetchKnownPropertyDescriptors
 * appends a read-only integer descriptor for the key after all the base descriptors.
 */
namespace GalnoRas.Metadata.Formats.Font
{
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using GalnoRas.Metadata.Common;

    /// <summary>
    /// Represents a Unicode name record.
    /// </summary>
    [ComVisible(false)]
    public class OpenTypeUnicodeNameRecord : OpenTypeBaseNameRecord
    {
        internal OpenTypeUnicodeNameRecord(OpenTypeName name, OpenTypeUnicodeEncoding encoding, string value)
            : base(OpenTypePlatform.Unicode, name, value)
        {
            this.SetEncoding(encoding);
        }

        /// <summary>
        /// Gets character encoding.
        /// </summary>
        public OpenTypeUnicodeEncoding Encoding
        {
            // SetEncoding stored the value as an int, so it is narrowed to ushort before the enum
            // cast.
            get { return (OpenTypeUnicodeEncoding)(ushort)this.GetValue("NameUnicodeEncoding").ToStruct(0); }
        }
        private void SetEncoding(OpenTypeUnicodeEncoding value)
        {
            this.SetValue("NameUnicodeEncoding", (int)(ushort)value);
        }

        /// <inheritdoc/>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            foreach (PropertyDescriptor pd in base.FetchKnownPropertyDescriptors())
            {
                yield return pd;
            }

            yield return new PropertyDescriptor("NameUnicodeEncoding", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeUnicodeEncoding)));
        }
    }
}

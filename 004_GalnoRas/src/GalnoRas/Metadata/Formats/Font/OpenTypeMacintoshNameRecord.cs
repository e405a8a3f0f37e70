/*
 * Models a name record for the Macintosh platform. The constructor fixes the platform as Macintosh
 * in the base record, then stores the Macintosh encoding and language under their own keys. The
 * Encoding and Language getters read those keys back as 16-bit enum values, and their descriptors
 * are appended after those of the base record.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Font
{
    /// <summary>
    /// Represents an OpenType name record suitable for the macintosh platform.
    /// </summary>
    [ComVisible(false)]
    public class OpenTypeMacintoshNameRecord : OpenTypeBaseNameRecord
    {
        /// <summary>
        /// Encoding and language can only be assigned here, because their setters are private.
        /// </summary>
        internal OpenTypeMacintoshNameRecord(OpenTypeName nameId, OpenTypeMacintoshEncoding encoding, OpenTypeMacintoshLanguage language, string value)
            : base(OpenTypePlatform.Macintosh, nameId, value)
        {
            SetEncoding(encoding);
            SetLanguage(language);
        }

        /// <summary>Gets the OpenType encoding.</summary>
        public OpenTypeMacintoshEncoding Encoding => (OpenTypeMacintoshEncoding)(ushort)GetValue("NameMacEncoding").ToStruct<int>(0);
        /// <summary>
        /// The value is narrowed to ushort before it is widened to int, so only its low 16 bits are
        /// kept.
        /// </summary>
        private void SetEncoding(OpenTypeMacintoshEncoding value) => SetValue("NameMacEncoding", (int)(ushort)value);

        /// <summary>Gets the language.</summary>
        public OpenTypeMacintoshLanguage Language => (OpenTypeMacintoshLanguage)(ushort)GetValue("NameMacLanguage").ToStruct<int>(0);
        private void SetLanguage(OpenTypeMacintoshLanguage value) => SetValue("NameMacLanguage", (int)(ushort)value);

#pragma warning disable 1591

        /// <summary>
        /// The base record's descriptors are yielded first, followed by the two Macintosh-specific
        /// keys, each read-only with an enum interpreter.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            foreach (var descriptor in base.FetchKnownPropertyDescriptors())
                yield return descriptor;

            yield return new PropertyDescriptor("NameMacEncoding", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeMacintoshEncoding)));
            yield return new PropertyDescriptor("NameMacLanguage", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeMacintoshLanguage)));
        }

#pragma warning restore 1591
    }
}

/*
 * Exposes one font's header, style and naming metadata as read-only properties kept in the
 * string-keyed value store inherited from CustomPackage, with internal setters that fill it. Each
 * setter writes under a key, and the matching getter reads the same key back through ToStruct
 * (with a default argument), ToArray or ToString, so the key strings must match on both sides.
 * Several keys differ from the property names: MacStyle backs Style, FsType backs
 * EmbeddingLicensingRights, and UsWeightClass and UsWidthClass back Weight and Width. Enum values
 * are narrowed to their 16- or 32-bit width and widened to int before storing, then narrowed back
 * on read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Font
{
    /// <summary>
    /// Provides information about an OpenType or TrueType font.
    /// </summary>
    [ComVisible(false)]
    public class OpenTypeFont : CustomPackage
    {
        /// <summary>Gets the OpenType version.</summary>
        public OpenTypeVersion SfntVersion => (OpenTypeVersion)(uint)GetValue("SfntVersion").ToStruct<int>(0x00010000);

        /// <summary>
        /// Casting through uint keeps the 32-bit pattern, so 0x00010000 is stored as 65536. A
        /// version of 0x80000000 or more becomes a negative int, and the getter's (uint) cast turns
        /// it back into the same bits.
        /// </summary>
        internal void SetSfntVersion(OpenTypeVersion value) => SetValue("SfntVersion", (int)(uint)value);

        /// <summary>Gets the major version.</summary>
        public ushort MajorVersion => (ushort)GetValue("MajorVersion").ToStruct<int>(1);

        internal void SetMajorVersion(ushort value) => SetValue("MajorVersion", value);

        /// <summary>Gets the minor version.</summary>
        public ushort MinorVersion => (ushort)GetValue("MinorVersion").ToStruct<int>(0);

        internal void SetMinorVersion(ushort value) => SetValue("MinorVersion", value);

        /// <summary>Gets the font's revision.</summary>
        public float FontRevision => GetValue("FontRevision").ToStruct<int>(0);

        /// <summary>
        /// The float is cast to int before storing, so the fraction is dropped: 2.75 is stored as
        /// 2, and FontRevision then returns 2.0.
        /// </summary>
        internal void SetFontRevision(float value) => SetValue("FontRevision", (int)value);

        /// <summary>Gets the OpenType flags.</summary>
        public OpenTypeFlags Flags => (OpenTypeFlags)(ushort)GetValue("Flags").ToStruct<int>(0);

        /// <summary>
        /// Casting to ushort first keeps only the low 16 bits, so the stored int always lies
        /// between 0 and 65535 and reads back unchanged.
        /// </summary>
        internal void SetFlags(OpenTypeFlags value) => SetValue("Flags", (int)(ushort)value);

        /// <summary>Gets the font's creation time.</summary>
        public DateTime Created => GetValue("Created").ToStruct<DateTime>(DateTime.MinValue);

        internal void SetCreated(DateTime value) => SetValue("Created", value);

        /// <summary>Gets the font's last modification time.</summary>
        public DateTime Modified => GetValue("Modified").ToStruct<DateTime>(DateTime.MinValue);

        internal void SetModified(DateTime value) => SetValue("Modified", value);

        /// <summary>Gets the font's minimal bounding rectangle.</summary>
        public Rectangle GlyphBounds => RectangleConverter.Convert(GetValue("GlyphBounds").ToStruct<long>(0L));

        /// <summary>
        /// RectangleConverter packs the rectangle into one long, and GlyphBounds unpacks that long.
        /// The getter passes 0L to ToStruct as its default.
        /// </summary>
        internal void SetGlyphBounds(Rectangle value) => SetValue("GlyphBounds", RectangleConverter.Convert(value));

        /// <summary>Gets the OpenType Mac style.</summary>
        public OpenTypeStyles Style => (OpenTypeStyles)(ushort)GetValue("MacStyle").ToStruct<int>(0);

        /// <summary>
        /// Style is stored under MacStyle, the same key that the Integer descriptor advertises.
        /// </summary>
        internal void SetStyle(OpenTypeStyles value) => SetValue("MacStyle", (int)(ushort)value);

        /// <summary>Gets the OpenType direction hint.</summary>
        public OpenTypeDirectionHint DirectionHint => (OpenTypeDirectionHint)(short)GetValue("FontDirectionHint").ToStruct<int>(0);

        /// <summary>
        /// Casting through short sign-extends, so a hint of -1 is stored as int -1, and the
        /// getter's (short) cast yields -1 again.
        /// </summary>
        internal void SetDirectionHint(OpenTypeDirectionHint value) => SetValue("FontDirectionHint", (int)(short)value);

        /// <summary>Gets the OpenType embedding licensing rights.</summary>
        public OpenTypeLicensingRights EmbeddingLicensingRights => (OpenTypeLicensingRights)(ushort)GetValue("FsType").ToStruct<int>(0);

        internal void SetEmbeddingLicensingRights(OpenTypeLicensingRights value) => SetValue("FsType", (int)(ushort)value);

        /// <summary>Gets the font's name records.</summary>
        public OpenTypeBaseNameRecord[] Names => GetValue("NameRecords").ToArray<OpenTypeBaseNameRecord>();

        internal void SetNames(OpenTypeBaseNameRecord[] value) => SetValue("NameRecords", value);

        /// <summary>Gets the font's family name.</summary>
        public string FontFamilyName => GetValue("FontFamilyName").ToString();

        internal void SetFontFamilyName(string value) => SetValue("FontFamilyName", value);

        /// <summary>Gets the font's subfamily name.</summary>
        public string FontSubfamilyName => GetValue("FontSubfamilyName").ToString();

        internal void SetFontSubfamilyName(string value) => SetValue("FontSubfamilyName", value);

        /// <summary>Gets the font's full name.</summary>
        public string FullFontName => GetValue("FullFontName").ToString();

        internal void SetFullFontName(string value) => SetValue("FullFontName", value);

        /// <summary>Gets the font's typographic family name.</summary>
        public string TypographicFamily => GetValue("TypographicFamily").ToString();

        internal void SetTypographicFamily(string value) => SetValue("TypographicFamily", value);

        /// <summary>Gets the font's typographic subfamily name.</summary>
        public string TypographicSubfamily => GetValue("TypographicSubfamily").ToString();

        internal void SetTypographicSubfamily(string value) => SetValue("TypographicSubfamily", value);

        /// <summary>Gets the OpenType weight.</summary>
        public OpenTypeWeight Weight => (OpenTypeWeight)(ushort)GetValue("UsWeightClass").ToStruct<int>(0);

        internal void SetWeight(OpenTypeWeight value) => SetValue("UsWeightClass", (int)(ushort)value);

        /// <summary>Gets the OpenType width.</summary>
        public OpenTypeWidth Width => (OpenTypeWidth)(ushort)GetValue("UsWidthClass").ToStruct<int>(0);

        internal void SetWidth(OpenTypeWidth value) => SetValue("UsWidthClass", (int)(ushort)value);

#pragma warning disable 1591

        /// <summary>
        /// Yields nine descriptors, all with read-only access. The two timestamps come first, tied
        /// to the standard time tags. Seven integer keys follow, each paired with an
        /// EnumValueInterpreter2 over the enum type that its getter casts to. The version numbers,
        /// revision, bounds and name properties have no descriptor here.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("Created", MetadataPropertyType.DateTime, PropertyAccessLevels.Read, Tags.Time.Created);
            yield return new PropertyDescriptor("Modified", MetadataPropertyType.DateTime, PropertyAccessLevels.Read, Tags.Time.Modified);

            yield return new PropertyDescriptor("SfntVersion", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeVersion)));
            yield return new PropertyDescriptor("Flags", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeFlags)));
            yield return new PropertyDescriptor("MacStyle", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeStyles)));
            yield return new PropertyDescriptor("FontDirectionHint", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeDirectionHint)));
            yield return new PropertyDescriptor("UsWeightClass", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeWeight)));
            yield return new PropertyDescriptor("UsWidthClass", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeWidth)));
            yield return new PropertyDescriptor("FsType", MetadataPropertyType.Integer, PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeLicensingRights)));
        }

#pragma warning restore 1591
    }
}

/*
 * Describes a fixed set of metadata properties as two lists of 32 descriptors, yielded lazily by
 * one iterator. The first list is keyed by numeric tag with a raw storage type, and the second is
 * keyed by name with a property type. Both lists run in the same order, so the nth numeric entry
 * and the nth named entry carry the same access level, PropertyTag values and interpreter type.
 * Raw Short lines up with Integer, Long with Long, Rational with Double, and the text entries with
 * String.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

/// <summary>
/// Holds no fields, so every enumeration rebuilds the whole sequence, interpreters included, with
/// fresh allocations.
/// </summary>
internal sealed class PropertyCollection : TagCollectionBase
{
    /// <summary>
    /// As an iterator this runs only as the caller advances, and a caller that stops early builds
    /// only a prefix. The numeric and named halves correspond only by position, so an entry added
    /// or moved in one half must be matched at the same place in the other.
    /// </summary>
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        // The numeric entries built with CreateTag take no raw type argument, and their named
        // counterparts further down are all typed String.
        yield return CreateTag(315u, PropertyAccessLevels.Update, Tags.Person.Creator);
        yield return CreateTag(33432u, PropertyAccessLevels.Update, Tags.Legal.Copyright);
        // Carries both the Created and Modified tags plus a DateTimeInterpreter, and is the one
        // numeric entry given an explicit Ascii raw type; its named counterpart DateTime repeats
        // the same interpreter type and tag pair.
        yield return CreateInterpretedTag(306u, RawTagType.Ascii, PropertyAccessLevels.Update, new DateTimeInterpreter(), Tags.Time.Created, Tags.Time.Modified);
        yield return CreateTag(270u, PropertyAccessLevels.Update, Tags.Content.Title, Tags.Content.Description);
        // These two consecutive Long entries carry only the Measure tag and differ only in number;
        // by position they pair with ImageHeight and ImageWidth, in that order.
        yield return CreateRawTag(257u, RawTagType.Long, PropertyAccessLevels.Update, Tags.PropertyType.Measure);
        yield return CreateRawTag(256u, RawTagType.Long, PropertyAccessLevels.Update, Tags.PropertyType.Measure);
        yield return CreateTag(271u, PropertyAccessLevels.Update, Tags.Tool.HardwareManufacturer);
        yield return CreateTag(272u, PropertyAccessLevels.Update, Tags.Tool.Hardware);
        yield return CreateTag(305u, PropertyAccessLevels.Update, Tags.Tool.Software, Tags.Tool.SoftwareVersion);
        // From here to the end of the numeric half, each entry passes Array.Empty<PropertyTag>()
        // and so carries no PropertyTag, leaving number, raw type, factory and interpreter as its
        // only distinguishing traits.
        yield return CreateAlternateTag(258u, RawTagType.Short, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        // Each interpreted entry gets its own new interpreter instance, and the matching named
        // entry below gets a separate instance of the same type rather than a shared one.
        yield return CreateInterpretedTag(259u, RawTagType.Short, PropertyAccessLevels.Update, new CompressionInterpreter(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(262u, RawTagType.Short, PropertyAccessLevels.Update, new PhotometricInterpreter(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(274u, RawTagType.Short, PropertyAccessLevels.Update, new OrientationNames(), Array.Empty<PropertyTag>());
        // A plain raw Short entry between the interpreted ones; by position it pairs with
        // SamplesPerPixel, typed Integer.
        yield return CreateRawTag(277u, RawTagType.Short, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(284u, RawTagType.Short, PropertyAccessLevels.Update, new PlanarConfigInterpreter(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(530u, RawTagType.Short, PropertyAccessLevels.Update, new ChromaSubsamplingInterpreter(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(531u, RawTagType.Short, PropertyAccessLevels.Update, new ChromaSitingTable(), Array.Empty<PropertyTag>());
        // These Rational entries line up with XResolution and YResolution, which are typed Double
        // in the named half.
        yield return CreateRawTag(282u, RawTagType.Rational, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateRawTag(283u, RawTagType.Rational, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(296u, RawTagType.Short, PropertyAccessLevels.Update, new FocalPlaneResolutionUnitInterpreter(), Array.Empty<PropertyTag>());
        // Alternate, raw and alternate Long entries follow in turn here; by position they pair
        // with StripOffset, RowsPerStrip and StripByteCounts, which are all plain Long descriptors
        // in the named half.
        yield return CreateAlternateTag(273u, RawTagType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateRawTag(278u, RawTagType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateAlternateTag(279u, RawTagType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateRawTag(513u, RawTagType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateRawTag(514u, RawTagType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        // This Alternate Short entry pairs with TransferFunction, and the four Alternate Rational
        // entries after it pair with WhitePoint, PrimaryChromaticities, YCbCrCoefficients and
        // ReferenceBlackWhite, all Double.
        yield return CreateAlternateTag(301u, RawTagType.Short, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateAlternateTag(318u, RawTagType.Rational, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateAlternateTag(319u, RawTagType.Rational, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateAlternateTag(529u, RawTagType.Rational, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return CreateAlternateTag(532u, RawTagType.Rational, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        // These last two numeric entries, like their named counterparts EXIF and GpsIfd, are the
        // only ones at PropertyAccessLevels.Read; every other entry is Update.
        yield return CreateRawTag(34665u, RawTagType.Long, PropertyAccessLevels.Read, Array.Empty<PropertyTag>());
        yield return CreateRawTag(34853u, RawTagType.Long, PropertyAccessLevels.Read, Array.Empty<PropertyTag>());
        // The named half begins here: a name replaces the numeric id and MetadataPropertyType
        // replaces RawTagType, while the access level and PropertyTag values repeat those of the
        // matching numeric entry.
        yield return new PropertyDescriptor("Artist", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Person.Creator);
        yield return new PropertyDescriptor("Copyright", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Legal.Copyright);
        // Uses the constructor form that takes an interpreter ahead of the tags, mirroring the
        // interpreted numeric entry it pairs with.
        yield return new PropertyDescriptor("DateTime", MetadataPropertyType.String, PropertyAccessLevels.Update, new DateTimeInterpreter(), Tags.Time.Created, Tags.Time.Modified);
        yield return new PropertyDescriptor("ImageDescription", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Content.Title, Tags.Content.Description);
        yield return new PropertyDescriptor("ImageHeight", MetadataPropertyType.Long, PropertyAccessLevels.Update, Tags.PropertyType.Measure);
        yield return new PropertyDescriptor("ImageWidth", MetadataPropertyType.Long, PropertyAccessLevels.Update, Tags.PropertyType.Measure);
        yield return new PropertyDescriptor("Make", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Tool.HardwareManufacturer);
        yield return new PropertyDescriptor("Model", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Tool.Hardware);
        yield return new PropertyDescriptor("Software", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Tool.Software, Tags.Tool.SoftwareVersion);
        // BitsPerSample passes an empty tag array explicitly, whereas the interpreted entries
        // right after it pass only an interpreter and no tag argument.
        yield return new PropertyDescriptor("BitsPerSample", MetadataPropertyType.Integer, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("Compression", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CompressionInterpreter());
        yield return new PropertyDescriptor("PhotometricInterpretation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PhotometricInterpreter());
        yield return new PropertyDescriptor("Orientation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OrientationNames());
        yield return new PropertyDescriptor("SamplesPerPixel", MetadataPropertyType.Integer, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("PlanarConfiguration", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PlanarConfigInterpreter());
        yield return new PropertyDescriptor("YCbCrSubSampling", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ChromaSubsamplingInterpreter());
        yield return new PropertyDescriptor("YCbCrPositioning", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ChromaSitingTable());
        // XResolution and YResolution take no interpreter, unlike ResolutionUnit just after them.
        yield return new PropertyDescriptor("XResolution", MetadataPropertyType.Double, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("YResolution", MetadataPropertyType.Double, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("ResolutionUnit", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocalPlaneResolutionUnitInterpreter());
        yield return new PropertyDescriptor("StripOffset", MetadataPropertyType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("RowsPerStrip", MetadataPropertyType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("StripByteCounts", MetadataPropertyType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("JpegInterchangeFormat", MetadataPropertyType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("JpegInterchangeFormatLength", MetadataPropertyType.Long, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        // TransferFunction is typed Integer, matching the Short raw type of the numeric entry in
        // the same position.
        yield return new PropertyDescriptor("TransferFunction", MetadataPropertyType.Integer, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("WhitePoint", MetadataPropertyType.Double, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("PrimaryChromaticities", MetadataPropertyType.Double, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("YCbCrCoefficients", MetadataPropertyType.Double, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("ReferenceBlackWhite", MetadataPropertyType.Double, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        // EXIF and GpsIfd close the list as read-only Long entries, mirroring the last two numeric
        // entries.
        yield return new PropertyDescriptor("EXIF", MetadataPropertyType.Long, PropertyAccessLevels.Read, Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("GpsIfd", MetadataPropertyType.Long, PropertyAccessLevels.Read, Array.Empty<PropertyTag>());
    }
}

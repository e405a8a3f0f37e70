/*
 * Produces the Exif property descriptors as a lazily built sequence in two passes. The first pass
 * has seventy-seven entries keyed by numeric Exif tag number and built through factory helpers
 * from TagCollectionBase. The second pass has seventy-eight PropertyDescriptor instances keyed by
 * property name. The named list follows the numeric list entry for entry, in the same order and
 * with the same interpreter types and semantic tags, and then adds one final entry. Changing a
 * property therefore means editing both lists at matching positions. Nothing is cached, so every
 * enumeration builds its descriptors and interpreters again.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

/// <summary>
/// Provides descriptors of the properties defined by the Exif specification.
/// </summary>
internal sealed class ExifDescriptorProvider : TagCollectionBase
{
    /// <summary>
    /// This is a C# iterator, so each call returns a new enumerator and each yield line runs only
    /// when the consumer advances to it. A consumer that stops early never builds the later
    /// descriptors. Enumerating twice creates fresh descriptor and interpreter objects both times.
    /// The numeric entry and the named entry for one property get separate interpreter instances,
    /// because each comes from its own new expression.
    /// </summary>
    public override IEnumerator<PropertyDescriptor> GetEnumerator() {
        // The numeric section starts here. Each uint is an Exif tag number, and every entry is
        // given the Update access level. This entry pairs by position with CameraOwnerName, and
        // both carry the Tags.Person.Creator semantic tag.
        yield return CreateTag(42032u, PropertyAccessLevels.Update, Tags.Person.Creator);
        yield return CreateTag(42033u, PropertyAccessLevels.Update, Tags.Tool.HardwareVersion);
        // CreateAlternateTag is used for Undefined or Short tags that have no interpreter. Every
        // named partner of an alternate tag is declared as Integer with no interpreter, as
        // CFAPattern is here.
        yield return CreateAlternateTag(41730u, RawTagType.Undefined, PropertyAccessLevels.Update);
        // CreateInterpretedTag attaches an interpreter to the raw value. The named partner
        // (ExifVersion) gets its own FourCharInterpreter, so the same property can be read through
        // the interpreter either by tag number or by name.
        yield return CreateInterpretedTag(36864u, RawTagType.Undefined, PropertyAccessLevels.Update, new FourCharInterpreter());
        yield return CreateAlternateTag(40960u, RawTagType.Undefined, PropertyAccessLevels.Update);
        yield return CreateInterpretedTag(40961u, RawTagType.Short, PropertyAccessLevels.Update, new ColorSpace4());
        // CreateRawTag entries with Rational or SRational types have named partners typed Double.
        // Here 42240 pairs with Gamma.
        yield return CreateRawTag(42240u, RawTagType.Rational, PropertyAccessLevels.Update);
        // Long raw tags keep a Long named type. This entry and the next pair with PixelXDimension
        // and PixelYDimension, in that order.
        yield return CreateRawTag(40962u, RawTagType.Long, PropertyAccessLevels.Update);
        yield return CreateRawTag(40963u, RawTagType.Long, PropertyAccessLevels.Update);
        // This entry uses ByteArrayStringInterpreter2, not the ByteArrayStringInterpreter used two
        // lines below. The same split appears on the named side, with ComponentsConfiguration and
        // UserComment.
        yield return CreateInterpretedTag(37121u, RawTagType.Undefined, PropertyAccessLevels.Update, new ByteArrayStringInterpreter2());
        yield return CreateAlternateTag(37500u, RawTagType.Undefined, PropertyAccessLevels.Update);
        // An interpreter and a semantic tag can be combined. The comment tag placed after the
        // interpreter is the same one attached to the UserComment entry.
        yield return CreateInterpretedTag(37510u, RawTagType.Undefined, PropertyAccessLevels.Update, new ByteArrayStringInterpreter(), Tags.Content.Comment);
        // CreateTag is given no raw type. Its named partners are all String, for example
        // RelatedSoundFile, the OffsetTime and SubSecTime groups, SpectralSensitivity,
        // ImageUniqueID and the lens fields.
        yield return CreateTag(40964u, PropertyAccessLevels.Update);
        // Ascii date values go through DateTimeInterpreter. Both this tag and 36868 carry the
        // Created and Modified time tags, so a query by either time tag matches both the original
        // and the digitized timestamp.
        yield return CreateInterpretedTag(36867u, RawTagType.Ascii, PropertyAccessLevels.Update, new DateTimeInterpreter(), Tags.Time.Created, Tags.Time.Modified);
        yield return CreateInterpretedTag(36868u, RawTagType.Ascii, PropertyAccessLevels.Update, new DateTimeInterpreter(), Tags.Time.Created, Tags.Time.Modified);
        // The next six CreateTag entries, 36880–36882 and 37520–37522, pair in order with the
        // three OffsetTime names and the three SubSecTime names.
        yield return CreateTag(36880u, PropertyAccessLevels.Update);
        yield return CreateTag(36881u, PropertyAccessLevels.Update);
        yield return CreateTag(36882u, PropertyAccessLevels.Update);
        yield return CreateTag(37520u, PropertyAccessLevels.Update);
        yield return CreateTag(37521u, PropertyAccessLevels.Update);
        yield return CreateTag(37522u, PropertyAccessLevels.Update);
        // The exposure tags start here. 33434 and 33437 are Rational and pair with ExposureTime
        // and FNumber as Double.
        yield return CreateRawTag(33434u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(33437u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateInterpretedTag(34850u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureProgramInterpreter());
        yield return CreateTag(34852u, PropertyAccessLevels.Update);
        // An alternate tag with type Short. It pairs with PhotographicSensitivity, which is
        // Integer with no interpreter, just like the Undefined alternates.
        yield return CreateAlternateTag(34855u, RawTagType.Short, PropertyAccessLevels.Update);
        yield return CreateAlternateTag(34856u, RawTagType.Undefined, PropertyAccessLevels.Update);
        yield return CreateInterpretedTag(34864u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureSensitivity());
        // The five consecutive Long tags 34865–34869 pair in order with StandardOutputSensitivity,
        // RecommendedExposureIndex, ISOSpeed and the two ISOSpeedLatitude names.
        yield return CreateRawTag(34865u, RawTagType.Long, PropertyAccessLevels.Update);
        yield return CreateRawTag(34866u, RawTagType.Long, PropertyAccessLevels.Update);
        yield return CreateRawTag(34867u, RawTagType.Long, PropertyAccessLevels.Update);
        yield return CreateRawTag(34868u, RawTagType.Long, PropertyAccessLevels.Update);
        yield return CreateRawTag(34869u, RawTagType.Long, PropertyAccessLevels.Update);
        // A signed rational. It becomes Double on the named side (ShutterSpeedValue), just as the
        // unsigned Rational tags do.
        yield return CreateRawTag(37377u, RawTagType.SRational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37378u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37379u, RawTagType.SRational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37380u, RawTagType.SRational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37381u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37382u, RawTagType.Rational, PropertyAccessLevels.Update);
        // These Short tags hold coded values that are decoded by their interpreters. Their named
        // partners (MeteringMode, LightSource, Flash) are Integer and carry the same interpreter
        // types.
        yield return CreateInterpretedTag(37383u, RawTagType.Short, PropertyAccessLevels.Update, new MeteringModeCatalog());
        yield return CreateInterpretedTag(37384u, RawTagType.Short, PropertyAccessLevels.Update, new LightSourceNameTable());
        yield return CreateInterpretedTag(37385u, RawTagType.Short, PropertyAccessLevels.Update, new FlashModeDescriptions());
        yield return CreateAlternateTag(37396u, RawTagType.Short, PropertyAccessLevels.Update);
        // 37386 and 41483 are adjacent in the list but not in tag number. By position they pair
        // with FocalLength and FlashEnergy.
        yield return CreateRawTag(37386u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(41483u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateAlternateTag(41484u, RawTagType.Undefined, PropertyAccessLevels.Update);
        yield return CreateRawTag(41486u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(41487u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateInterpretedTag(41488u, RawTagType.Short, PropertyAccessLevels.Update, new FocalPlaneResolutionUnitInterpreter());
        yield return CreateAlternateTag(41492u, RawTagType.Short, PropertyAccessLevels.Update);
        yield return CreateRawTag(41493u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateInterpretedTag(41495u, RawTagType.Short, PropertyAccessLevels.Update, new SensorTypeCatalog());
        yield return CreateInterpretedTag(41728u, RawTagType.Undefined, PropertyAccessLevels.Update, new FileSourceInterpreter());
        // The ImageDescriptions interpreter belongs to the entry that the named list calls
        // SceneType. The pairing comes from list position, not from the interpreter's name.
        yield return CreateInterpretedTag(41729u, RawTagType.Undefined, PropertyAccessLevels.Update, new ImageDescriptions());
        yield return CreateInterpretedTag(41985u, RawTagType.Short, PropertyAccessLevels.Update, new CustomRenderedInterpreter());
        yield return CreateInterpretedTag(41986u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureMode());
        yield return CreateInterpretedTag(41987u, RawTagType.Short, PropertyAccessLevels.Update, new WhiteBalanceInterpreter());
        yield return CreateRawTag(41988u, RawTagType.Rational, PropertyAccessLevels.Update);
        // This Short tag uses CreateRawTag rather than an interpreter or alternate helper. Its
        // partner, FocalLengthIn35mmFilm, is Integer.
        yield return CreateRawTag(41989u, RawTagType.Short, PropertyAccessLevels.Update);
        yield return CreateInterpretedTag(41990u, RawTagType.Short, PropertyAccessLevels.Update, new SceneTypeNames());
        yield return CreateInterpretedTag(41991u, RawTagType.Short, PropertyAccessLevels.Update, new GainLabelSet());
        // By position, SofthessLevelNames goes with the named entry Contrast, and ModeNameTable on
        // the next line goes with Sharpness. Both named entries carry those same interpreter
        // types.
        yield return CreateInterpretedTag(41992u, RawTagType.Short, PropertyAccessLevels.Update, new SofthessLevelNames());
        yield return CreateInterpretedTag(41994u, RawTagType.Short, PropertyAccessLevels.Update, new ModeNameTable());
        yield return CreateAlternateTag(41995u, RawTagType.Undefined, PropertyAccessLevels.Update);
        // Only the first of the three composite-image tags is interpreted. 42081 and 42082 are
        // alternate tags, and their named partners are Integer with no interpreter.
        yield return CreateInterpretedTag(42080u, RawTagType.Short, PropertyAccessLevels.Update, new CompositeImageInterpreter());
        yield return CreateAlternateTag(42081u, RawTagType.Short, PropertyAccessLevels.Update);
        yield return CreateAlternateTag(42082u, RawTagType.Undefined, PropertyAccessLevels.Update);
        // The environment group 37888–37893 mixes SRational and Rational types. All six become
        // Double on the named side, from Temperature through CameraElevationAngle.
        yield return CreateRawTag(37888u, RawTagType.SRational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37889u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37890u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37891u, RawTagType.SRational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37892u, RawTagType.Rational, PropertyAccessLevels.Update);
        yield return CreateRawTag(37893u, RawTagType.SRational, PropertyAccessLevels.Update);
        // Tags.PropertyType.Identifier is attached to one numeric and one named entry,
        // ImageUniqueID.
        yield return CreateTag(42016u, PropertyAccessLevels.Update, Tags.PropertyType.Identifier);
        yield return CreateTag(42035u, PropertyAccessLevels.Update, Tags.Tool.HardwareManufacturer);
        // This is the second numeric entry tagged HardwareVersion, after 42033 near the top. A
        // search by that tag returns both the body serial number and the lens model descriptors.
        yield return CreateTag(42036u, PropertyAccessLevels.Update, Tags.Tool.HardwareVersion);
        yield return CreateTag(42037u, PropertyAccessLevels.Update, Tags.Tool.Hardware);

        // The named section starts here. The arguments are the name, the value type, the access
        // level, then an optional interpreter and any semantic tags, in the same order the numeric
        // entries above use.
        yield return new PropertyDescriptor("CameraOwnerName", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Person.Creator);
        yield return new PropertyDescriptor("BodySerialNumber", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Tool.HardwareVersion);
        // The partner of an alternate tag, declared Integer with no interpreter.
        yield return new PropertyDescriptor("CFAPattern", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        // This is a new FourCharInterpreter instance, separate from the one created for tag 36864.
        yield return new PropertyDescriptor("ExifVersion", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FourCharInterpreter());
        yield return new PropertyDescriptor("FlashpixVersion", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ColorSpace", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ColorSpace4());
        // A Rational on the numeric side is exposed here as Double.
        yield return new PropertyDescriptor("Gamma", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("PixelXDimension", MetadataPropertyType.Long, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("PixelYDimension", MetadataPropertyType.Long, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ComponentsConfiguration", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ByteArrayStringInterpreter2());
        yield return new PropertyDescriptor("MakerNote", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        // This entry combines an interpreter with Tags.Content.Comment, like its numeric partner.
        yield return new PropertyDescriptor("UserComment", MetadataPropertyType.String, PropertyAccessLevels.Update, new ByteArrayStringInterpreter(), Tags.Content.Comment);
        yield return new PropertyDescriptor("RelatedSoundFile", MetadataPropertyType.String, PropertyAccessLevels.Update);
        // Both date entries carry Created and Modified, just as their numeric partners do.
        yield return new PropertyDescriptor("DateTimeOriginal", MetadataPropertyType.String, PropertyAccessLevels.Update, new DateTimeInterpreter(), Tags.Time.Created, Tags.Time.Modified);
        yield return new PropertyDescriptor("DateTimeDigitized", MetadataPropertyType.String, PropertyAccessLevels.Update, new DateTimeInterpreter(), Tags.Time.Created, Tags.Time.Modified);
        yield return new PropertyDescriptor("OffsetTime", MetadataPropertyType.String, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("OffsetTimeOriginal", MetadataPropertyType.String, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("OffsetTimeDigitized", MetadataPropertyType.String, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SubSecTime", MetadataPropertyType.String, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SubSecTimeOriginal", MetadataPropertyType.String, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SubSecTimeDigitized", MetadataPropertyType.String, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ExposureTime", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("FNumber", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ExposureProgram", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureProgramInterpreter());
        yield return new PropertyDescriptor("SpectralSensitivity", MetadataPropertyType.String, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("PhotographicSensitivity", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("OECF", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SensitivityType", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureSensitivity());
        yield return new PropertyDescriptor("StandardOutputSensitivity", MetadataPropertyType.Long, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("RecommendedExposureIndex", MetadataPropertyType.Long, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ISOSpeed", MetadataPropertyType.Long, PropertyAccessLevels.Update);
        // The names ending in yyy and zzz pair by position with tags 34868 and 34869, both Long.
        yield return new PropertyDescriptor("ISOSpeedLatitudeyyy", MetadataPropertyType.Long, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ISOSpeedLatitudezzz", MetadataPropertyType.Long, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ShutterSpeedValue", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ApertureValue", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("BrightnessValue", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ExposureBiasValue", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("MaxApertureValue", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SubjectDistance", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        // These three coded fields keep Integer values, and each has an interpreter matching the
        // one on its numeric partner.
        yield return new PropertyDescriptor("MeteringMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MeteringModeCatalog());
        yield return new PropertyDescriptor("LightSource", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new LightSourceNameTable());
        yield return new PropertyDescriptor("Flash", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FlashModeDescriptions());
        yield return new PropertyDescriptor("SubjectArea", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("FocalLength", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("FlashEnergy", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SpatialFrequencyResponse", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("FocalPlaneXResolution", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("FocalPlaneYResolution", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("FocalPlaneResolutionUnit", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocalPlaneResolutionUnitInterpreter());
        yield return new PropertyDescriptor("SubjectLocation", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("ExposureIndex", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SensingMethod", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SensorTypeCatalog());
        yield return new PropertyDescriptor("FileSource", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FileSourceInterpreter());
        yield return new PropertyDescriptor("SceneType", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ImageDescriptions());
        yield return new PropertyDescriptor("CustomRendered", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CustomRenderedInterpreter());
        yield return new PropertyDescriptor("ExposureMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureMode());
        yield return new PropertyDescriptor("WhiteBalance", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new WhiteBalanceInterpreter());
        yield return new PropertyDescriptor("DigitalZoomRatio", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("FocalLengthIn35mmFilm", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SceneCaptureType", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SceneTypeNames());
        yield return new PropertyDescriptor("GainControl", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new GainLabelSet());
        // Contrast uses SofthessLevelNames and Sharpness uses ModeNameTable, as on the numeric
        // side.
        yield return new PropertyDescriptor("Contrast", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SofthessLevelNames());
        yield return new PropertyDescriptor("Sharpness", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeNameTable());
        yield return new PropertyDescriptor("DeviceSettingDescription", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("CompositeImage", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CompositeImageInterpreter());
        yield return new PropertyDescriptor("SourceImageNumberOfCompositeImage", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("SourceExposureTimesOfCompositeImage", MetadataPropertyType.Integer, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("Temperature", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("Humidity", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("Pressure", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("WaterDepth", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("Acceleration", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        yield return new PropertyDescriptor("CameraElevationAngle", MetadataPropertyType.Double, PropertyAccessLevels.Update);
        // This entry carries the identifier semantic tag.
        yield return new PropertyDescriptor("ImageUniqueID", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.PropertyType.Identifier);
        yield return new PropertyDescriptor("LensMake", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Tool.HardwareManufacturer);
        // LensModel shares Tags.Tool.HardwareVersion with BodySerialNumber above.
        yield return new PropertyDescriptor("LensModel", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Tool.HardwareVersion);
        yield return new PropertyDescriptor("LensSerialNumber", MetadataPropertyType.String, PropertyAccessLevels.Update, Tags.Tool.Hardware);
        // This is the last value the iterator yields, and it has no numeric partner. It is also
        // the only descriptor in either list with AddOrUpdate instead of Update access. After it
        // the enumeration ends.
        yield return new PropertyDescriptor("ImageType", MetadataPropertyType.String, PropertyAccessLevels.AddOrUpdate);
    }
}

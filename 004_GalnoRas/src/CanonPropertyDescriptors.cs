/*
 * Declares the Canon metadata properties as a lazily yielded sequence of descriptors, built in two
 * groups of 25. The first group addresses each value by a raw numeric tag, stored as an unsigned
 * 16-bit list. The second group exposes the same values under readable names as integers. Entries
 * are paired by position: the Nth numeric entry and the Nth named entry take a new instance of the
 * same interpreter class. Every descriptor in both groups is created with update access. Each
 * enumeration constructs fresh descriptors and interpreters, so no interpreter object is shared
 * between the two groups or between enumerations.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

internal sealed class CanonPropertyDescriptors : TagCollectionBase
{
    /// <summary>
    /// The method is an iterator, so nothing is built until a caller enumerates it, and each new
    /// enumeration runs the body again from the top. Consumers get the numeric-tag entries first,
    /// then the named entries. Code that relies on that order, or on the 25/25 split, must change
    /// if entries are added or reordered.
    /// </summary>
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        // The raw tag numbers are ascending but not contiguous: 2, 6, 8, 15, 16 and others are
        // skipped. A value is only interpreted if its tag appears in this list. Adding a tag here
        // without a matching named entry below breaks the one-to-one pairing between the two
        // groups.
        yield return CreateInterpretedTag(1, RawTagType.Int16uList, PropertyAccessLevels.Update, new MacroMode());
        yield return CreateInterpretedTag(3, RawTagType.Int16uList, PropertyAccessLevels.Update, new ImageQualityLabels());
        yield return CreateInterpretedTag(4, RawTagType.Int16uList, PropertyAccessLevels.Update, new FlashModeNames());
        yield return CreateInterpretedTag(5, RawTagType.Int16uList, PropertyAccessLevels.Update, new DriveModeNames());
        yield return CreateInterpretedTag(7, RawTagType.Int16uList, PropertyAccessLevels.Update, new FocusModeNames2());
        yield return CreateInterpretedTag(9, RawTagType.Int16uList, PropertyAccessLevels.Update, new RawFormatNames());
        yield return CreateInterpretedTag(10, RawTagType.Int16uList, PropertyAccessLevels.Update, new PaperSizeCatalog());
        yield return CreateInterpretedTag(11, RawTagType.Int16uList, PropertyAccessLevels.Update, new CameraSceneModes());
        yield return CreateInterpretedTag(12, RawTagType.Int16uList, PropertyAccessLevels.Update, new SampleCountOptions());
        yield return CreateInterpretedTag(13, RawTagType.Int16uList, PropertyAccessLevels.Update, new StatusNameSet());
        yield return CreateInterpretedTag(14, RawTagType.Int16uList, PropertyAccessLevels.Update, new ModeNameTable2());
        yield return CreateInterpretedTag(17, RawTagType.Int16uList, PropertyAccessLevels.Update, new MeteringMode());
        yield return CreateInterpretedTag(18, RawTagType.Int16uList, PropertyAccessLevels.Update, new FocusModeNames3());
        yield return CreateInterpretedTag(19, RawTagType.Int16uList, PropertyAccessLevels.Update, new AFPoint());
        yield return CreateInterpretedTag(20, RawTagType.Int16uList, PropertyAccessLevels.Update, new ExposureModeNames());
        yield return CreateInterpretedTag(22, RawTagType.Int16uList, PropertyAccessLevels.Update, new LensType());
        yield return CreateInterpretedTag(29, RawTagType.Int16uList, PropertyAccessLevels.Update, new FlashModeInterpreter());
        yield return CreateInterpretedTag(32, RawTagType.Int16uList, PropertyAccessLevels.Update, new FocusContinuous());
        yield return CreateInterpretedTag(33, RawTagType.Int16uList, PropertyAccessLevels.Update, new AeModes());
        yield return CreateInterpretedTag(34, RawTagType.Int16uList, PropertyAccessLevels.Update, new DriveMode());
        yield return CreateInterpretedTag(39, RawTagType.Int16uList, PropertyAccessLevels.Update, new FocusModeNames());
        yield return CreateInterpretedTag(40, RawTagType.Int16uList, PropertyAccessLevels.Update, new ColorModeTable());
        yield return CreateInterpretedTag(41, RawTagType.Int16uList, PropertyAccessLevels.Update, new ManualFlashOutput());
        yield return CreateInterpretedTag(43, RawTagType.Int16uList, PropertyAccessLevels.Update, new StatusNameMap());
        yield return CreateInterpretedTag(47, RawTagType.Int16uList, PropertyAccessLevels.Update, new RawModeSetting());

        // The named entries follow the same order as the numeric ones above. For example,
        // "MacroMode" pairs with tag 1, and "SRAWQuality" pairs with tag 47. Each entry takes its
        // own new interpreter instance of the same class as its numeric partner. Reordering one
        // group without the other changes which tag a name is aligned with.
        yield return new PropertyDescriptor("MacroMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MacroMode());
        yield return new PropertyDescriptor("Quality", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ImageQualityLabels());
        yield return new PropertyDescriptor("CanonFlashMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FlashModeNames());
        yield return new PropertyDescriptor("ContinuousDrive", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DriveModeNames());
        yield return new PropertyDescriptor("FocusMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusModeNames2());
        yield return new PropertyDescriptor("RecordMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new RawFormatNames());
        yield return new PropertyDescriptor("CanonImageSize", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PaperSizeCatalog());
        yield return new PropertyDescriptor("EasyMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CameraSceneModes());
        yield return new PropertyDescriptor("DigitalZoom", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new SampleCountOptions());
        yield return new PropertyDescriptor("Contrast", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StatusNameSet());
        yield return new PropertyDescriptor("Saturation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeNameTable2());
        yield return new PropertyDescriptor("MeteringMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new MeteringMode());
        yield return new PropertyDescriptor("FocusRange", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusModeNames3());
        yield return new PropertyDescriptor("AFPoint", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AFPoint());
        yield return new PropertyDescriptor("CanonExposureMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureModeNames());
        yield return new PropertyDescriptor("LensType", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new LensType());
        yield return new PropertyDescriptor("FlashBits", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FlashModeInterpreter());
        yield return new PropertyDescriptor("FocusContinuous", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusContinuous());
        yield return new PropertyDescriptor("AESetting", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new AeModes());
        yield return new PropertyDescriptor("ImageStabilization", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DriveMode());
        yield return new PropertyDescriptor("SpotMeteringMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new FocusModeNames());
        yield return new PropertyDescriptor("PhotoEffect", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ColorModeTable());
        yield return new PropertyDescriptor("ManualFlashOutput", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ManualFlashOutput());
        yield return new PropertyDescriptor("ColorTone", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StatusNameMap());
        yield return new PropertyDescriptor("SRAWQuality", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new RawModeSetting());
    }
}

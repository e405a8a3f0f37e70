/*
 * Lists the metadata property descriptors for a set of CR2 file-info fields, all updatable. First
 * come eleven descriptors for numeric tags of raw type Short. Then come eleven named Integer
 * properties in the same order. Each named property reuses the interpreter type of the tag at the
 * same position, so a raw tag and its named twin decode values the same way.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using System.Collections.Generic;

internal sealed class Cr2FileInfoDescriptors : TagCollectionBase
{
    /// <summary>
    /// The iterator runs lazily on each enumeration, and every pass builds new interpreter
    /// instances instead of sharing them.
    /// </summary>
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        // The tag numbers are not contiguous (3, 6–9, 14, 15, 19, 23, 25, 61), and a tag not
        // listed here gets no descriptor.
        yield return CreateInterpretedTag(3u, RawTagType.Short, PropertyAccessLevels.Update, new ExposureLabels());
        yield return CreateInterpretedTag(6u, RawTagType.Short, PropertyAccessLevels.Update, new ImageQualityLookup());
        yield return CreateInterpretedTag(7u, RawTagType.Short, PropertyAccessLevels.Update, new PageSizeFormats());
        yield return CreateInterpretedTag(8u, RawTagType.Short, PropertyAccessLevels.Update, new ModeLabels2());
        yield return CreateInterpretedTag(9u, RawTagType.Short, PropertyAccessLevels.Update, new ShiftModeNamesHolder());
        yield return CreateInterpretedTag(14u, RawTagType.Short, PropertyAccessLevels.Update, new ColorNames());
        yield return CreateInterpretedTag(15u, RawTagType.Short, PropertyAccessLevels.Update, new ColorNameLookup());
        yield return CreateInterpretedTag(19u, RawTagType.Short, PropertyAccessLevels.Update, new OnOffSwitch2());
        yield return CreateInterpretedTag(23u, RawTagType.Short, PropertyAccessLevels.Update, new ShutterModeLabels());
        yield return CreateInterpretedTag(25u, RawTagType.Short, PropertyAccessLevels.Update, new OnOffSwitch());
        yield return CreateInterpretedTag(61u, RawTagType.Short, PropertyAccessLevels.Update, new CanonLensCatalog());
        // The pairing is by position. BracketMode uses ExposureLabels like tag 3, RawJpgQuality
        // uses ImageQualityLookup like tag 6, and so on down to RFLensType and tag 61.
        yield return new PropertyDescriptor("BracketMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ExposureLabels());
        yield return new PropertyDescriptor("RawJpgQuality", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ImageQualityLookup());
        yield return new PropertyDescriptor("RawJpgSize", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PageSizeFormats());
        yield return new PropertyDescriptor("LongExposureNoiseReduction2", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeLabels2());
        yield return new PropertyDescriptor("WBBracketMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ShiftModeNamesHolder());
        yield return new PropertyDescriptor("FilterEffect", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ColorNames());
        yield return new PropertyDescriptor("ToningEffect", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ColorNameLookup());
        yield return new PropertyDescriptor("LiveViewShooting", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OnOffSwitch2());
        yield return new PropertyDescriptor("ShutterMode", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ShutterModeLabels());
        yield return new PropertyDescriptor("FlashExposureLock", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OnOffSwitch());
        // Adding a field means adding both a tag entry and a named entry with the same interpreter
        // type, or the two lists fall out of step.
        yield return new PropertyDescriptor("RFLensType", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new CanonLensCatalog());
    }
}

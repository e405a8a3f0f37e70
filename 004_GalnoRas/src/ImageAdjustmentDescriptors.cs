/*
 * Yields property descriptors lazily. First come three raw Short tags numbered 1 to 3, then three
 * integer properties named Saturation, ColorTone and ColorSpace, all with Update access. Tag N and
 * the Nth named property use the same type of value-name table, and a new table instance is
 * created on every enumeration.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;
using System.Collections.Generic;

internal sealed class ImageAdjustmentDescriptors : TagCollectionBase {
    public override IEnumerator<PropertyDescriptor> GetEnumerator() {
        yield return CreateInterpretedTag(1, RawTagType.Short, PropertyAccessLevels.Update, new ModeNameTable2());
        yield return CreateInterpretedTag(2, RawTagType.Short, PropertyAccessLevels.Update, new StatusNameMap());
        yield return CreateInterpretedTag(3, RawTagType.Short, PropertyAccessLevels.Update, new ColorSpaceNames());
        yield return new PropertyDescriptor("Saturation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeNameTable2());
        yield return new PropertyDescriptor("ColorTone", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new StatusNameMap());
        yield return new PropertyDescriptor("ColorSpace", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ColorSpaceNames());
    }
}

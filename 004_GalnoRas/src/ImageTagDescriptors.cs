/*
 * Builds eight updatable property descriptors, one at a time as they are enumerated. The first
 * four are raw tags 1, 3, 8 and 10, stored as unsigned 16-bit integers and decoded through label
 * tables. The last four are named integer properties that reuse the same four label types in the
 * same order. Each enumeration creates new label-table objects.
 */
using System;
using System.Collections.Generic;

using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

internal sealed class ImageTagDescriptors : TagCollectionBase
{
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        // Each raw tag passes an empty array of related tags, so no other tags are linked to it.
        yield return CreateInterpretedTag(1u, RawTagType.Int16u, PropertyAccessLevels.Update, new ModeLabels3(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(3u, RawTagType.Int16u, PropertyAccessLevels.Update, new PriorityLabels(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(8u, RawTagType.Int16u, PropertyAccessLevels.Update, new WhiteBalanceNames(), Array.Empty<PropertyTag>());
        yield return CreateInterpretedTag(10u, RawTagType.Int16u, PropertyAccessLevels.Update, new PictureStyleTable(), Array.Empty<PropertyTag>());
        // Each named property uses the same label type as the raw tag in the same position above,
        // such as ModeLabels3 for tag 1 and here.
        yield return new PropertyDescriptor("ModifiedToneCurve", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ModeLabels3());
        yield return new PropertyDescriptor("ModifiedSharpnessFreq", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PriorityLabels());
        yield return new PropertyDescriptor("ModifiedWhiteBalance", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new WhiteBalanceNames());
        yield return new PropertyDescriptor("ModifiedPictureStyle", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new PictureStyleTable());
    }
}

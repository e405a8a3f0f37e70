/*
 * Lazily yields a fixed sequence of property descriptors: eight raw Short tags created through
 * CreateInterpretedTag, then eight named Integer descriptors. The i-th named descriptor takes the
 * same interpreter type as the i-th raw tag, and every descriptor here has
 * PropertyAccessLevels.Update. Because this is an iterator, each enumeration builds fresh
 * descriptor and interpreter instances.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;

internal sealed class FilterInfoTagCollection : TagCollectionBase
{
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        // Tag ids are uint literals; consumers see the raw tags first and in this exact order.
        yield return CreateInterpretedTag(257u, RawTagType.Short, PropertyAccessLevels.Update, new qjq());
        yield return CreateInterpretedTag(513u, RawTagType.Short, PropertyAccessLevels.Update, new LabelSource());
        yield return CreateInterpretedTag(769u, RawTagType.Short, PropertyAccessLevels.Update, new clu());
        yield return CreateInterpretedTag(1025u, RawTagType.Short, PropertyAccessLevels.Update, new OnOffLabels());
        yield return CreateInterpretedTag(1026u, RawTagType.Short, PropertyAccessLevels.Update, new OrientationLabels());
        yield return CreateInterpretedTag(1281u, RawTagType.Short, PropertyAccessLevels.Update, new nxc());
        yield return CreateInterpretedTag(1537u, RawTagType.Short, PropertyAccessLevels.Update, new ToggleLabelSet());
        yield return CreateInterpretedTag(1793u, RawTagType.Short, PropertyAccessLevels.Update, new DisplayLabels());
        // Named descriptors follow the raw ones in the same order; adding or reordering a raw tag
        // means keeping this list in step, since each entry reuses the interpreter type at its
        // position.
        yield return new PropertyDescriptor("GrainyBWFilter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new qjq());
        yield return new PropertyDescriptor("SoftFocusFilter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new LabelSource());
        yield return new PropertyDescriptor("ToyCameraFilter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new clu());
        yield return new PropertyDescriptor("MiniatureFilter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OnOffLabels());
        yield return new PropertyDescriptor("MiniatureFilterOrientation", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new OrientationLabels());
        yield return new PropertyDescriptor("FisheyeFilter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new nxc());
        yield return new PropertyDescriptor("PaintingFilter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new ToggleLabelSet());
        yield return new PropertyDescriptor("WatercolorFilter", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new DisplayLabels());
    }
}

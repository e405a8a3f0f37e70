/*
 * Enumerates two aspect-ratio property descriptors, each with update access and its own new
 * AspectRatioTable: one built from raw tag 0 of type Long with no child tags, and one named
 * "AspectRatio".
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

internal sealed class PropertyDescriptorSource2 : TagCollectionBase
{
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        yield return this.CreateInterpretedTag(0u, RawTagType.Long, PropertyAccessLevels.Update, new AspectRatioTable(), Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("AspectRatio", MetadataPropertyType.Long, PropertyAccessLevels.Update, new AspectRatioTable());
    }
}

/*
 * Yields two raw tag descriptors, ids 513 and then 514. Both have raw type 4, full access and an
 * empty property tag list.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

internal sealed class PropertyDescriptorSource : TagCollectionBase {
    public override IEnumerator<PropertyDescriptor> GetEnumerator() {
        yield return CreateRawTag(513u, (RawTagType)4, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
        yield return CreateRawTag(514u, (RawTagType)4, PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
    }
}

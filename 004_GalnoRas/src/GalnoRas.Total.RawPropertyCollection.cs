/*
 * Enumerates a fixed set of five raw tag descriptors in a set order, all with full access. The
 * first two are measure-typed raw tags, the third is an alternate tag, and the last two carry
 * interpreters for compression and photometric values.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;
using GalnoRas.Metadata.Tagging.Tags;

internal sealed class RawPropertyCollection : TagCollectionBase
{
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        yield return this.CreateRawTag(257, RawTagType.Short, PropertyAccessLevels.Full, PropertyType.Measure);
        yield return this.CreateRawTag(256, RawTagType.Short, PropertyAccessLevels.Full, PropertyType.Measure);
        yield return this.CreateAlternateTag(258, RawTagType.Short, PropertyAccessLevels.Full);
        yield return this.CreateInterpretedTag(259, RawTagType.Short, PropertyAccessLevels.Full, new CompressionInterpreter());
        yield return this.CreateInterpretedTag(262, RawTagType.Short, PropertyAccessLevels.Full, new PhotometricInterpreter());
    }
}

internal sealed class RawPropertyCollection3 : TagCollectionBase
{
    /// <summary>
    /// Tags are yielded lazily in this order: 0x101, 0x100, then 0x103. All three are full-access
    /// Short tags.
    /// </summary>
    public override System.Collections.Generic.IEnumerator<GalnoRas.Metadata.Common.PropertyDescriptor> GetEnumerator()
    {
        var descriptor = this.CreateRawTag(0x101, GalnoRas.Metadata.Formats.Raw.RawTagType.Short, GalnoRas.Metadata.Common.PropertyAccessLevels.Full, GalnoRas.Metadata.Tagging.Tags.PropertyType.Measure);
        yield return descriptor;
        var descriptor2 = this.CreateRawTag(0x100, GalnoRas.Metadata.Formats.Raw.RawTagType.Short, GalnoRas.Metadata.Common.PropertyAccessLevels.Full, GalnoRas.Metadata.Tagging.Tags.PropertyType.Measure);
        yield return descriptor2;
        // Unlike the first two, this tag's value is read through CompressionInterpreter.
        var descriptor3 = this.CreateInterpretedTag(0x103, GalnoRas.Metadata.Formats.Raw.RawTagType.Short, GalnoRas.Metadata.Common.PropertyAccessLevels.Full, new CompressionInterpreter());
        yield return descriptor3;
    }
}

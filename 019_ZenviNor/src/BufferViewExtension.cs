/*
 * Holds a buffer view index and an optional byte offset, writes both as JSON properties, and
 * builds a memory accessor over the referenced view's content. CreateAccessor pairs the view's
 * byte stride with the calling accessor's dimensions, encoding and normalized flag. Reference
 * validation checks that the offset is non-negative and that the index falls inside the root's
 * buffer views.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Validation;
using ZenviNor.FileFormats.GLB.Memory;


internal sealed class BufferViewExtension : ExtraProperties
{
    private int bufferViewIndex;
    private int? byteOffset;

    internal override void SerializeProperties(ValueWriter5 writer)
    {
        base.SerializeProperties(writer);
        JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923359581), bufferViewIndex, default(int?));
        JsonSerializable.WriteProperty(writer, ResourceStrings2.GetString(-923359566), byteOffset, 0);
    }

    internal MemoryAccessor CreateAccessor(GlbData data, int count, Accessor accessor)
    {
        var bufferView = data.LogicalBufferViews[bufferViewIndex];
        // An unset byte offset is read as 0, the same default passed when the offset is
        // serialized.
        GlbAccessorSpec spec = new GlbAccessorSpec(null, byteOffset ?? 0, count, bufferView.ByteStride, accessor.Dimensions, accessor.Encoding, accessor.Normalized);
        return new MemoryAccessor(bufferView.Content, spec);
    }

    protected override void OnValidateReferences(ValidationContext context)
    {
        base.OnValidateReferences(context);
        context.NonNegative(ResourceStrings2.GetString(-923354919), byteOffset).IsNullOrIndex(ResourceStrings2.GetString(-923354968), bufferViewIndex, context.Root.LogicalBufferViews);
    }

    internal void ValidateBufferView(ValidationContext context, int index)
    {
        var bufferViews = context.Root.LogicalBufferViews;
        var bufferView = bufferViews[bufferViewIndex];
    }
}

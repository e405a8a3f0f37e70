/*
 * Pairs a positive element count with two sub-objects: one built from an indices buffer view,
 * offset and encoding, the other from a second buffer view and offset. WriteJson emits the base
 * properties, then the count and both sub-objects. CreateMemoryEntry turns them into an index
 * array and a memory accessor sized by that count. Validation checks the count and that both
 * sub-objects exist, then hands each one its own checks.
 */
using System.Collections.Generic;

using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.IO;
using ZenviNor.FileFormats.GLB.Memory;
using ZenviNor.FileFormats.GLB.Validation;

/// <summary>
/// Extra properties describing indexed data stored in buffer views.
/// </summary>
internal sealed class IndexedBufferViewExtension : ExtraProperties
{
    /// <summary>
    /// Set once in the constructor, where it must be at least 1; it sizes the index array, the
    /// accessor and both buffer-view content checks.
    /// </summary>
    private int count;
    private GlbIndexExtras indexExtras;
    private BufferViewExtension bufferViewExtension;
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedBufferViewExtension"/> class.
    /// </summary>
    internal IndexedBufferViewExtension(ZenviNor.FileFormats.GLB.BufferView indicesBufferView, int offset, ZenviNor.FileFormats.GLB.IndexEncodingType encoding, ZenviNor.FileFormats.GLB.BufferView bufferView, int offset2, int count) : base(null)
    {
        ArgumentGuard.NotNull(indicesBufferView, ResourceStrings2.GetString(-923354902));
        ArgumentGuard.NotNull(bufferView, ResourceStrings2.GetString(-923354884));
        // A count of 0 throws here; the same resource key later names the count property in
        // WriteJson.
        ArgumentGuard.NotLessThan(count, 1, ResourceStrings2.GetString(-923359587));

        this.count = count;
        indexExtras = new GlbIndexExtras(indicesBufferView, offset, encoding);
        bufferViewExtension = new BufferViewExtension(bufferView, offset2);
    }

    internal override void WriteJson(ValueWriter5 resource)
    {
        base.WriteJson(resource);

        JsonSerializable.WriteProperty(resource, ResourceStrings2.GetString(-923359587), this.count);
        JsonSerializable.WriteObjectProperty(resource, ResourceStrings2.GetString(-923354902), this.indexExtras);
        JsonSerializable.WriteObjectProperty(resource, ResourceStrings2.GetString(-923354884), this.bufferViewExtension);
    }

    /// <summary>
    /// Gets the number of primitive items described by these properties
    /// </summary>
    public int GetElementCount()
    {
        return this.count;
    }

    internal KeyValuePair<IntegerArray, MemoryAccessor> CreateMemoryEntry(ZenviNor.FileFormats.GLB.Accessor vertexAccessor)
    {
        var memoryAccessor = default(MemoryAccessor);

        var indices = this.indexExtras.CreateIndexArray(vertexAccessor.LogicalParent, this.count);
        // Both results come from the vertex accessor's logical parent, and the accessor also
        // receives the vertex accessor itself.
        memoryAccessor = this.bufferViewExtension.CreateAccessor(vertexAccessor.LogicalParent, this.count, vertexAccessor);

        return new KeyValuePair<IntegerArray, MemoryAccessor>(indices, memoryAccessor);
    }

    protected override void OnValidateReferences(ValidationContext validate)
    {
        base.OnValidateReferences(validate);

        var vr1 = validate.IsInRange(ResourceStrings2.GetString(-923361146), this.count, 1, int.MaxValue);
        var vr2 = vr1.IsDefined(ResourceStrings2.GetString(-923395151), this.indexExtras);
        vr2.IsDefined(ResourceStrings2.GetString(-923354929), this.bufferViewExtension);

        // The null-conditional calls skip a missing sub-object, whose absence the IsDefined checks
        // above already report.
        this.indexExtras?.ValidateReferences(validate);
        this.bufferViewExtension?.ValidateReferences(validate);
    }

    protected override void OnValidateContent(ValidationContext result)
    {
        base.OnValidateContent(result);

        // There are no null checks here because only the constructor assigns both fields, so they
        // are always set.
        this.indexExtras.ValidateBufferView(result, this.count);
        this.bufferViewExtension.ValidateBufferView(result, this.count);
    }
}

/*
 * Holds a proxy entity's payload bytes, float values, scale, a FloatRect kept as kind, and a name.
 * It also owns a SignedContentWriter that is linked back to this object when constructed. Export
 * sets the writer's cipher and writes this record between open and close markers. The record holds
 * resource-keyed entries, a nested one-entry block, and the signed writer's index. After the
 * footer, the signed writer exports its own content.
 */
using System.Collections;

internal sealed class ProxyEntityData : ContextualItem, IObjectExporter
{
    private byte[] payload;
    private float[] values;
    private float scale;
    private FloatRect kind;
    private SignedContentWriter signedContentWriter;
    private string name;

    internal ProxyEntityData(ConversionContext context) : base(context)
    {
        // Kind starts as FloatRect.Empty, so Export has a value even when SetKind is never called.
        kind = FloatRect.Empty;
        signedContentWriter = new SignedContentWriter(context);
        // The signed writer receives this object through SetCertificate before any export takes
        // place.
        signedContentWriter.SetCertificate(this);
    }

    internal byte[] GetPayload()
    {
        ProxyEntityData data = this;
        return data.payload;
    }

    internal void SetPayload(byte[] value)
    {
        payload = value;
    }

    internal float[] GetValues()
    {
        ProxyEntityData data = this;
        return data.values;
    }

    internal void SetValues(float[] value)
    {
        values = value;
    }

    internal float GetScale()
    {
        ProxyEntityData data = this;
        return data.scale;
    }

    internal void SetScale(float value)
    {
        scale = value;
    }

    internal FloatRect GetKind3()
    {
        ProxyEntityData data = this;
        return data.kind;
    }

    internal void SetKind(FloatRect value)
    {
        kind = value;
    }

    internal string GetName()
    {
        ProxyEntityData data = this;
        return data.name;
    }

    internal void SetName(string value)
    {
        name = value;
    }

    internal SignedContentWriter GetInnerRecord()
    {
        ProxyEntityData data = this;
        return data.signedContentWriter;
    }

    public override void Export(OffsetTableWriter writer)
    {
        // The cipher comes from ResolveAccessor and is set before any record output.
        writer.SetCipher(ResolveAccessor());
        writer.WriteRecord(this);
        writer.WriteOpenMarker();
        writer.WriteEntry(ResourceStrings2.GetString(-922785132), kind);
        writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922785128));
        writer.WriteEntry(ResourceStrings2.GetString(-922785173), 4);
        writer.WriteEntry(ResourceStrings2.GetString(-922785166), GetName());
        writer.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922785206));
        writer.WriteEntry(ResourceStrings2.GetString(-922785200), ResourceStrings2.GetString(-922785247));
        writer.WriteEntry(ResourceStrings2.GetString(-922785232), ResourceStrings2.GetString(-923334665));
        // This nested open/close pair wraps exactly one entry inside the outer block.
        writer.WriteOpenMarker();
        writer.WriteEntry(ResourceStrings2.GetString(-922785467), ResourceStrings2.GetString(-922785275));
        writer.WriteCloseMarker();
        // Only the signed writer's index is stored here. Its content follows this record once the
        // footer has been written.
        writer.WriteEntry(ResourceStrings2.GetString(-922785269), signedContentWriter.FormatIndex());
        writer.WriteCloseMarker();
        writer.WriteFooter();
        signedContentWriter.Export(writer);
    }

    /// <summary>
    /// The explicit interface form ignores mapping and references and delegates to the
    /// single-argument Export.
    /// </summary>
    void IObjectExporter.Export(OffsetTableWriter writer, IDictionary mapping, IDictionary references)
    {
        Export(writer);
    }
}

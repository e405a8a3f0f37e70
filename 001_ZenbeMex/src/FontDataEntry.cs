/*
 * Wraps a byte array as a resource that can be read as bytes, as a stream or as a length, along
 * with an optional type string and an embedded flag; its name is always null.
 */
using System.Diagnostics;
using System.IO;

internal sealed class FontDataEntry : IEmbeddedResource
{
    /// <summary>
    /// Leaves the type null and the embedded flag false.
    /// </summary>
    public FontDataEntry(byte[] data)
        : this(data, null, false)
    {
    }

    public FontDataEntry(byte[] data, string resourceType, bool isEmbedded)
    {
        // Keeps the caller's array itself, so later changes to it show through every accessor.
        this.data = data;
        this.resourceType = resourceType;
        this.isEmbedded = isEmbedded;
    }

    public byte[] GetData()
    {
        return this.data;
    }

    public Stream OpenStream()
    {
        // Each call gives a new stream over the stored array.
        return new MemoryStream(this.GetData());
    }

    public int ResourceLength()
    {
        return this.GetData().Length;
    }

    public string ResourceName()
    {
        return null;
    }

    public string ResourceType()
    {
        return this.resourceType;
    }

    public byte[] ResourceBytes()
    {
        return this.data;
    }

    public bool IsEmbedded
    {
        get
        {
            return this.isEmbedded;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool isEmbedded;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte[] data;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string resourceType;
}

using System.Diagnostics;

using GalnoRas.Metadata.Common;

/// <inheritdoc />
internal sealed class ValueBlock : AlignedSegment2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] bytes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TreeNode4 value;

    public ValueBlock(uint id, TreeNode4 node) : base(id)
    {
        this.SetValue(node);
    }

    public ValueBlock(uint id, TreeNode4 node, ByteOrder byteOrder) : this(id, node)
    {
        // Only this overload sets the marker. The two-argument constructor leaves it null, so
        // IsValid() reports false.
        this.SetBytes(byteOrder == ByteOrder.BigEndian ? TiffByteOrderReader.BigEndianMarker : TiffByteOrderReader.LittleEndianMarker);
    }

    /// <inheritdoc />
    public override OverlapKind GetHeader() => OverlapKind.None;

    /// <inheritdoc />
    public override uint GetPayloadLength() => 8;

    /// <summary>
    /// Gets the byte order marker.
    /// </summary>
    public byte[] GetBytes()
    {
        return this.bytes;
    }

    private void SetBytes(byte[] data)
    {
        this.bytes = data;
    }

    /// <summary>
    /// Gets the value node.
    /// </summary>
    public TreeNode4 GetValue()
    {
        return this.value;
    }

    private void SetValue(TreeNode4 node)
    {
        this.value = node;
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    public uint GetSize()
    {
        // Size is the value node's offset, separate from the fixed payload length of 8, and needs
        // a value node set.
        return GetValue().Offset();
    }

    /// <inheritdoc />
    public override bool IsValid() => this.GetBytes() != null;

    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <returns>The string representation.</returns>
    public override string ToString()
    {
        return $"[h] -> {this.GetSize()}";
    }
}

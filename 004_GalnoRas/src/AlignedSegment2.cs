/*
 * Models a segment whose position can be shifted and padded to an alignment boundary. Subclasses
 * supply the header kind, the payload length, the validity check and the text form, and the base
 * adds Offset to the payload length to give the end position.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
internal abstract class AlignedSegment2 : IEquatable<AlignedSegment2> {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly uint id;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private uint offset;
    public uint GetId() => this.id;
    public uint Offset => this.offset;
    /// <summary>
    /// The starting offset also becomes the permanent id, which AlignOffset never changes.
    /// </summary>
    protected AlignedSegment2(uint initialOffset) {
        this.id = initialOffset;
        this.SetOffset(initialOffset);
    }
    private void SetOffset(uint value) => this.offset = value;
    public abstract OverlapKind GetHeader();
    public abstract uint GetPayloadLength();
    public uint GetEndPosition() => this.Offset + this.GetPayloadLength();
    public virtual byte GetAlignment() => 2;
    /// <summary>
    /// Rounds the shifted offset up to the next multiple of GetAlignment and returns the padding
    /// added. For example, a shifted value of 13 with alignment 2 gives padding 1 and offset 14.
    /// </summary>
    public ushort AlignOffset(int delta) {
        uint newOffset = OffsetMath2.AddToOffset(this.Offset, delta);
        ushort Padding = (ushort)(newOffset % (this.GetAlignment()));
        if (Padding > 0) {
            Padding = (ushort)(this.GetAlignment() - Padding);
            newOffset += Padding;
        }

        this.SetOffset(newOffset);
        return Padding;
    }

    public abstract bool IsValid();
    public abstract override string ToString();
    /// <summary>
    /// Reference equality, because the class defines no == operator.
    /// </summary>
    public bool Equals(AlignedSegment2 other) => this == other;
}

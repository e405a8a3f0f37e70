using System.IO;

/// <summary>
/// Writes a pen record padded to a fixed size.
/// </summary>
internal sealed class LengthPrefixedWriter2 : BinaryWritableBase
{
    /// <summary>
    /// The size of the record.
    /// </summary>
    private readonly int boundsSize;

    /// <summary>
    /// Initializes a new instance of the <see cref="LengthPrefixedWriter2"/> class.
    /// </summary>
    /// <param name="boundsSize">The boundsSize<see cref="int"/>.</param>
    internal LengthPrefixedWriter2(int boundsSize) => this.boundsSize = boundsSize;

    /// <summary>
    /// Writes the record.
    /// </summary>
    /// <param name="a">The obj<see cref="KindedBase"/>.</param>
    /// <param name="b">The writer<see cref="BinaryWriter"/>.</param>
    internal override void WriteTo(KindedBase a, System.IO.BinaryWriter b)
    {
        PenRecord2 c = (PenRecord2)a;
        // The position is saved so the bytes already used can be subtracted from the fixed size.
        // For example, a size of 40 with 12 bytes written leaves 28 bytes for the brush data.
        long position = b.BaseStream.Position;
        ArrayWriters2.WriteCodedValue(c.GetHandle(), b);
        b.Write(c.GetReserved());
        new PayloadRecord4().WriteTo(c.GetHeader(), b);
        new BrushWriter3(this.boundsSize - (int)(b.BaseStream.Position - position)).WriteTo(c.GetData(), b);
    }
}

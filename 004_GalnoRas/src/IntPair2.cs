/// <summary>
/// Holds two 32-bit integers and writes or reads them as binary, X before Y, so the reader
/// constructor restores what Write emits.
/// </summary>
internal sealed class IntPair2
{
    internal int X;

    internal int Y;

    internal IntPair2(int flags, int hashOctets)
    {
        this.X = flags;
        this.Y = hashOctets;
    }

    internal IntPair2(System.IO.BinaryReader reader)
    {
        this.X = reader.ReadInt32();
        this.Y = reader.ReadInt32();
    }

    /// <summary>
    /// Emits eight bytes in the order the reader constructor expects.
    /// </summary>
    internal void Write(System.IO.BinaryWriter bw)
    {
        bw.Write(this.X);
        bw.Write(this.Y);
    }
}

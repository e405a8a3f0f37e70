/*
 * Holds a four-byte version. Write emits Major, Minor, build and revision in that order, which
 * matches Size, while ToString shows only Major and Minor.
 */
using System.IO;

internal sealed class VersionStamp
{
    public VersionStamp(byte b0, byte b1, byte b2, byte b3)
    {
        this.Major = b0;
        this.Minor = b1;
        this.build = b2;
        this.revision = b3;
    }

    public static readonly int Size = 4;

    public void Write(Stream stream)
    {
        stream.WriteByte(this.Major);
        stream.WriteByte(this.Minor);
        stream.WriteByte(this.build);
        stream.WriteByte(this.revision);
    }

    public override string ToString()
    {
        // Build and revision do not appear in this text.
        return StringTable.cgza(1247431292) + this.Major.ToString() + StringTable.cgza(1247084107) + this.Minor.ToString();
    }

    public byte Major;
    public byte Minor;
    private byte build;
    private byte revision;
}

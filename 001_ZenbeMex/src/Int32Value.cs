/*
 * Holds one immutable int. It writes the int to a BinaryWriter as four little-endian bytes, and
 * GetValue returns the same number.
 */
using System.IO;

internal sealed class Int32Value : IBinarySerializable
{
    private readonly int version;

    public Int32Value(int version)
    {
        this.version = version;
    }

    public void WriteTo(BinaryWriter bindata)
    {
        bindata.Write(this.version);
    }

    internal int GetValue()
    {
        return this.version;
    }
}

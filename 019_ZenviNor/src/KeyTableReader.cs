/*
 * Reads four consecutive 256-byte blocks into a ByteBufferSet. At end of stream, ReadBytes returns
 * a shorter array instead of throwing.
 */
using System.IO;

internal sealed class KeyTableReader
{
    public static ByteBufferSet ReadKeyTable(BinaryReader handler)
    {
        ByteBufferSet result = new ByteBufferSet();
        result.SetFirstBuffer(handler.ReadBytes(256));
        result.SetSecondBuffer(handler.ReadBytes(256));
        result.SetThirdBuffer(handler.ReadBytes(256));
        result.SetFourthBuffer(handler.ReadBytes(256));
        return result;
    }
}

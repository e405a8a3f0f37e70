/*
 * Reads values for codes 280 through 289 as a single byte, and hands every other code to the base
 * reader.
 */
using ZenviNor.FileFormats.Cad;

internal sealed class BinaryChunkCodeReader : CadBinaryReader
{
    public override CadCodeValue ReadValueByCode(int code)
    {
        if (code < 280 || code > 289)
        {
            return base.ReadValueByCode(code);
        }
        // With no byte left, a null value is returned instead of reading past the buffer.
        if (!HasBytes(1))
        {
            return null;
        }
        // One byte is consumed and Position advances by one; the array's second byte keeps its
        // default of zero, and the value reports a length of 2.
        byte[] data = new byte[2];
        data[0] = Buffer[Position++];
        return new CadBinaryCodeValue(code, data, 2);
    }
}

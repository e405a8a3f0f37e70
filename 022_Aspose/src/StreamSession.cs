/*
 * Keeps the FontReader and byte-order flag passed to the constructor; the offsets, the values and
 * the three memory streams start null.
 */
using System.IO;

internal sealed class StreamSession
{
    private FontReader reader;
    private bool isLittleEndian;
    private int[] offsets;
    private IntList values;
    private MemoryStream firstStream;
    private MemoryStream secondStream;
    private MemoryStream thirdStream;

    internal StreamSession(FontReader stream, bool littleEndian)
    {
        reader = stream;
        isLittleEndian = littleEndian;
    }
}

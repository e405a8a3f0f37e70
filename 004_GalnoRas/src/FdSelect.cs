/*
 * Reads a CFF FDSelect table as raw bytes and writes them back unchanged. Read inspects the format
 * to work out the table's length, rewinds to the table start and copies exactly that many bytes.
 */
using System;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class FdSelect
{
    /// <summary>
    /// Set only by Read; GetLength and Write depend on it.
    /// </summary>
    private byte[] data;

    public int GetLength()
    {
        return data.Length;
    }

    public static FdSelect Read(BinaryOffsetReader reader, int glyphCount)
    {
        FdSelect instance = new FdSelect();

        var position = reader.GetBaseStream().Position;
        var format = reader.ReadShort();
        int fDSelectSize;

        switch (format)
        {
            case 0:
                fDSelectSize = GetFDSelectSize0(glyphCount);
                break;
            case 3:
                fDSelectSize = GetFDSelectSize3(reader);
                break;
            default:
                throw new InvalidOperationException("Unknown CFF FDSelect format.");
        }

        reader.GetBaseStream().Position = position;
        instance.data = reader.ReadBytes(fDSelectSize);
        return instance;
    }

    /// <summary>
    /// Format 0 holds the format byte and one byte per glyph, so 100 glyphs give 101 bytes.
    /// </summary>
    private static int GetFDSelectSize0(int glyphCount)
    {
        return 1 + glyphCount;
    }

    /// <summary>
    /// Format byte, 2-byte range count, 3 bytes per range and a 2-byte sentinel: 2 ranges give 1 +
    /// 2 + 6 + 2 = 11 bytes.
    /// </summary>
    private static int GetFDSelectSize3(BinaryOffsetReader reader)
    {
        var ranges = reader.ReadUInt16();
        return 1 + 2 + ranges * (2 + 1) + 2;
    }
    
    /// <summary>
    /// Writes the fd select data to the output data using <see cref="OffsetWriter"/>.
    /// </summary>
    public void Write(OffsetWriter output)
    {
        output.Write(data);
    }
}

using System.IO;

/// <summary>
/// Reads a color table record.
/// </summary>
internal sealed class ColorTableReader : RecordReaderBase
{
    /// <summary>
    /// Initializes a new instance of the ColorTableReader class.
    /// </summary>
    public ColorTableReader()
    {
    }

    /// <summary>
    /// Loads specified resource.
    /// </summary>
    /// <param name="reader"> Data stream.</param>
    internal override Record4 ReadFrame(BinaryReader reader)
    {
        // Reads must follow the record layout: a 16-bit value, the 16-bit count, then that many
        // 32-bit colours; a zero count yields an empty palette.
        ColorData info = new ColorData();
        info.d(reader.ReadUInt16());
        ushort num = reader.ReadUInt16();
        info.v(num);
        info.d(ColorTableReader.ReadColorTable(reader, num));
        return info;
    }

    /// <summary>
    /// Reads palette.
    /// </summary>
    /// <param name="reader">Stream.</param>
    /// <param name="colorsCount"> Number of colors.</param>
    internal static int[] ReadColorTable(BinaryReader reader, uint colorsCount)
    {
        int[] array = new int[(int)colorsCount];
        for (int i = 0; (long)i < (long)((ulong)colorsCount); i++)
        {
            int num = reader.ReadInt32();
            // Swaps bytes 0 and 2, discards the top byte and sets alpha to 255, so 0x00112233
            // becomes 0xFF332211.
            array[i] = (((-16777216 | ((num & 255) << 16)) | (num & 65280)) | ((num >> 16) & 255));
        }
        return array;
    }
}

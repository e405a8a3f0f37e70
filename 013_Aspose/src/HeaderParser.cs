/*
 * Checks and parses a block that starts with the bytes 0xFF 0xE2. IsHeaderValid reads two bytes
 * and answers true or false without throwing. ParseHeader reads a fixed 15-byte header, rejects a
 * wrong marker or a third byte other than 12, and decodes four 16-bit fields and four single-byte
 * fields. It then reads the trailing metadata from the same source and wraps everything in a
 * ParsedHeader2.
 */
using System;

internal sealed class HeaderParser : BlockReaderBase
{
    public HeaderParser()
        : base()
    {
    }

    public override bool IsHeaderValid(DataSource source)
    {
        if (source == null)
        {
            throw new System.ArgumentNullException(StringTable.d(2013445133));
        }

        bool isValid = false;

        byte[] header = new byte[2];
        // A short read leaves isValid false rather than raising an error.
        int length = source.oziFd(header);
        if (length == header.Length)
        {
            isValid = header[0] == 0xFF && header[1] == 0xE2;
        }

        return isValid;
    }

    public override Block ParseHeader(DataSource source, ColorProfile2 profile)
    {
        byte[] bytes = StreamHelpers.ReadBytes(source, 15);
        if (bytes[0] != 0xFF)
        {
            throw new DecodeException2(StringTable.d(2013445360));
        }

        if (bytes[1] != 0xE2)
        {
            throw new DecodeException2(StringTable.d(2013445305));
        }

        // Byte 2 must be exactly 12, so a correct marker alone is not enough.
        if (bytes[2] != 12)
        {
            throw new DecodeException2(StringTable.d(2013444965));
        }

        // BitConverter follows the machine's byte order, so on a little-endian host bytes 0x10
        // 0x00 at offsets 3 and 4 give 16.
        ushort length = BitConverter.ToUInt16(bytes, 3);
        ushort avcConfigurationVersion = BitConverter.ToUInt16(bytes, 5);
        ushort compatibleBrandVersion = BitConverter.ToUInt16(bytes, 7);
        ushort iccProfileSize = BitConverter.ToUInt16(bytes, 9);

        byte colourPrimaries = bytes[11];
        byte transferCharacteristics = bytes[12];
        byte matrixCoefficients = bytes[13];
        byte fullRangeFlag = bytes[14];

        // The metadata read starts right after the 15 fixed bytes, so the source must be
        // positioned at the marker when ParseHeader is called.
        byte[] metadata = v2.d(M2.Default).eeiFd(source);

        return new ParsedHeader2(
            length,
            avcConfigurationVersion,
            compatibleBrandVersion,
            iccProfileSize,
            colourPrimaries,
            transferCharacteristics,
            matrixCoefficients,
            fullRangeFlag,
            metadata);
    }
}

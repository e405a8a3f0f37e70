using System;
using SelneNo.CoreExceptions;

internal sealed class PngTimeChunkReader : PngChunk
{
    #region overrides
    /// <summary>
    /// Gets the type of the chunk.
    /// </summary>
    public override ChunkName ChunkType()
    {
        return ChunkName.tIME;
    }
    #endregion

    protected override ChecksummedBlock LoadCore(BigEndianStream stream, int length)
    {
        TimestampBlock timeChunk = new TimestampBlock();

        // A timestamp needs 7 bytes: a two-byte year followed by month, day, hour, minute and
        // second.
        if (length < 7) {
            throw new ImageLoadException($"Length should be a {7}");
        }

        // The whole declared length is read so that any extra bytes are consumed, although only
        // the first 7 are used.
        byte[] data = new byte[length];
        stream.Read(data, 0, data.Length);

        ushort year = BigEndianConverter.ReadBigEndianUInt16(data, 0);
		byte month = data[2];
		byte day = data[3];
		byte hour = data[4];
		byte minute = data[5];
		byte second = data[6];

        // The DateTime constructor throws when a field is out of range, for example a month of 0
        // or 13; such a timestamp is left unset. A leap second (60) is kept as the last second of
        // its minute.
        try {
            timeChunk.SetTimestamp(new DateTime(year, month, day, hour, minute, Math.Min((int)second, 59)));
        }
        catch (ArgumentOutOfRangeException) {
        }

        return timeChunk;
    }
}

/*
 * Parses a segment header from the raw bytes and requires kind 3 and consistent offsets. It then
 * copies out three parts: bytes from 10 up to StartOffset, from StartOffset up to EndOffset, and
 * from EndOffset to the end.
 */
using System;

/// <summary>
/// Splits raw image data into payload, data and trailer parts.
/// </summary>
internal sealed class SplitImageData
{
    public SegmentHeader Header;
    public byte[] Payload;
    public byte[] Data;
    public byte[] Trailer;

    public SplitImageData(byte[] rawData)
    {
        Header = new SegmentHeader(rawData);

        if (this.Header.Kind != 3)
        {
            throw new System.InvalidOperationException(StringDecoder.DecodeString(312652616) + this.Header.Kind);
        }

        // Rejects offsets that would give a negative payload length, an empty or reversed data
        // part, or a copy past the end of the array.
        if (this.Header.StartOffset < 10 ||
            this.Header.EndOffset <= this.Header.StartOffset ||
            this.Header.EndOffset > rawData.Length)
        {
            throw new System.InvalidOperationException(StringDecoder.DecodeString(312652556));
        }

        // For example, 100 bytes with StartOffset 30 and EndOffset 80 give a 20-byte payload, 50
        // bytes of data and a 20-byte trailer.
        this.Payload = new byte[this.Header.StartOffset - 10];
        this.Data = new byte[this.Header.EndOffset - this.Header.StartOffset];
        this.Trailer = new byte[rawData.Length - this.Header.EndOffset];
        System.Buffer.BlockCopy(rawData, 10, this.Payload, 0, this.Payload.Length);
        System.Buffer.BlockCopy(rawData, this.Header.StartOffset, this.Data, 0, this.Data.Length);
        System.Buffer.BlockCopy(rawData, this.Header.EndOffset, this.Trailer, 0, this.Trailer.Length);
    }
}

/*
 * Parses a fixed header from the start of a byte array. It accepts only version 3 and reads three
 * 24-bit big-endian values. It then checks that the offset does not pass the end offset and that
 * the end offset fits within the array.
 */
using System;

/// <summary>
/// Contains information about Garmenix file structure
/// </summary>
internal sealed class BlockHeader
{
    public byte Version;
    public int Version1;
    public int Offset;
    public int EndOffset;

    public BlockHeader(byte[] data)
    {
        this.Version = data[0];
        if (this.Version != 3)
        {
            throw new InvalidOperationException("This Garmenix stream is not supported. Only version 3 of files are supported.");
        }

        // Example: bytes 00 01 00 give 256. The array needs at least ten bytes, since bytes 1 to 9
        // are read unconditionally.
        this.Version1 = (data[1] << 16) | (data[2] << 8) | (data[3]);
        this.Offset = (data[4] << 16) | (data[5] << 8) | (data[6]);
        this.EndOffset = (data[7] << 16) | (data[8] << 8) | (data[9]);

        if (this.Offset > this.EndOffset)
        {
            throw new InvalidOperationException("Trying read Garmenix file, offset is greater, than length.");
        }

        if (this.EndOffset > data.Length)
        {
            throw new InvalidOperationException("Incorrect stream length.");
        }
    }
}

/*
 * Splits a byte block into a header and a payload, and reads the header length and two version
 * bytes from the header.
 */
using System;

internal sealed partial class HeaderedBuffer : LengthPrefixedBlock
{
    private int _headerLength;
    private int _majorVersion;
    private int _minorVersion;
    private byte[] _payload;

    public HeaderedBuffer(byte[] data) : this(false, data)
    {
    }

    public HeaderedBuffer(bool flag, byte[] data) : base(BlockKind.Headered, flag, data)
    {
        // The header length is little-endian in bytes 0 and 1: bytes 12 and 0 give 12. The payload
        // is every byte after the header.
        _headerLength = (data[1] & 255) << 8 | data[0] & 255;
        _majorVersion = data[2] & 255;
        _minorVersion = data[3] & 255;
        _payload = new byte[data.Length - _headerLength];
        Array.Copy(data, _headerLength, _payload, 0, _payload.Length);
    }

    public HeaderedBuffer(HeaderedBuffer.HeaderType type, byte[] data) : this(BuildData(type, data))
    {
    }

    private static readonly byte[] EmptyHeader = new byte[12];
}

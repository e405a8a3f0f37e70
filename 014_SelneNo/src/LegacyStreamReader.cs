/*
 * Reads binary group-code/value pairs from a StreamContainer. A group code is two bytes, or three
 * when its low byte is 0xFF, and ColumnFactory classifies it into a kind that fixes the payload:
 * 1, 2, 4 or 8 bytes, a zero-terminated string decoded with the current code page, or repeated
 * length-prefixed binary chunks. GetFirstColor throws on truncated or unknown input, while
 * GetSecondColor returns null in those cases. After a binary value, the group code already read
 * ahead is kept for the next call through hasPendingValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

[Tag]
internal class LegacyStreamReader
: IPaintSource
{
    /// <summary>
    /// The most recent group code; when hasPendingValue is true it has already been read ahead, and
    /// the next Get call uses it without reading.
    /// </summary>
    protected int CurrentValue;
    private readonly StreamContainer stream;
    private bool hasPendingValue;
    private SurfaceState surfaceState;
    private CodePage codePage;
    /// <summary>
    /// Scratch space for every fixed-size read; ReadExact and TryReadExact reject counts above 127,
    /// so a longer binary chunk length fails.
    /// </summary>
    private readonly byte[] buffer = new byte[127];

    public LegacyStreamReader( StreamContainer stream, SurfaceState state )
    {
        this.stream = stream;
        // Starts from the state's input surface; ApplyStyle may replace it before strings are
        // decoded.
        codePage = state.GetInputSurface();
        surfaceState = state;
    }

    public DxfFileFormat GetBrushInfo()
    {
        return DxfFileFormat.Binary;
    }

    public void Reset()
    {
        // Seeks to a fixed offset from the start of the stream, not to zero.
        stream.Seek( 22L, SelneNo.SeekOrigin.Begin );
    }

    public CadAttribute GetFirstColor()
    {
        // Reuses a group code read ahead by the binary branch instead of reading a new one.
        if ( !hasPendingValue )
        {
            ReadCurrentValue();
        }
        else
        {
            hasPendingValue = false;
        }

        int size;
        AttributeKind kind;
        DataTypeCode typeCode = ColumnFactory.ClassifyCode(CurrentValue);
        kind = ColumnFactory.KindForTypeCode( typeCode );

        // The kind decides the payload size: Int16 reads 1 byte, UInt16 reads 2, UInt32 reads 4,
        // and Single shares the 8-byte Double case.
        switch ( kind )
        {
            case AttributeKind.Int16:
                size = 1;
                ReadExact( size );
                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.UInt16:
                size = 2;
                ReadExact( size );
                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.UInt32:
                size = 4;
                ReadExact( size );
                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.Single:
            case AttributeKind.Double:
                size = 8;
                ReadExact( size );
                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.CharArray:
                switch ( typeCode )
                {
                    case DataTypeCode.Utf8:
                    case DataTypeCode.Ascii:
                    case DataTypeCode.Utf32:
                    case DataTypeCode.Utf16Be:
                    case DataTypeCode.Utf16Le:
                    case DataTypeCode.Icu:
                        string text = ReadString();
                        return new BinaryValue(kind, CurrentValue, text);

                    case DataTypeCode.Unicode:
                        // The Unicode type code is rejected outright; the message names it UTF-7.
                        throw new Exception("UTF-7 string type is not supported.");
                }

                break;

            case AttributeKind.ByteArray:

                // A binary value is a length byte plus that many bytes, repeated while the same
                // code follows. Example: code 310, len 3, code 310, len 2, code 0 gives 5 bytes,
                // and code 0 stays pending for the next call.
                if ( typeCode == DataTypeCode.Binary )
                {
                    int propertyCode, chunkLength;
                    byte[] data;
                    propertyCode = CurrentValue;

                    using ( var memory = new MemoryStream() )
                    {
                        do
                        {
                            chunkLength = ReadByte();
                            ReadExact( chunkLength );
                            memory.Write( buffer, 0, chunkLength );
                            ReadCurrentValue();
                        }
                        while ( CurrentValue == propertyCode );

                        hasPendingValue = true;
                        data = memory.ToArray();
                        return new BinaryValue(kind, propertyCode, data, data.Length);
                    }
                }

                break;
        }

        // Reached by CharArray codes not listed above, ByteArray codes other than Binary, and any
        // other kind.
        throw new DecodeException(string.Format("Property 0x{0:x4} has unknown size.", CurrentValue));
    }

    /// <summary>
    /// Reads the same format as GetFirstColor but returns null for end of stream, short reads,
    /// oversized chunks, the Unicode type and unknown codes. A null therefore does not tell a clean
    /// end apart from a truncated pair.
    /// </summary>
    public CadAttribute GetSecondColor()
    {
        if ( !hasPendingValue )
        {
            if ( !TryReadCurrentValue() )
            {
                return null;
            }
        }
        else
        {
            hasPendingValue = false;
        }

        int size;
        AttributeKind kind;
        DataTypeCode typeCode = ColumnFactory.ClassifyCode(CurrentValue);
        kind = ColumnFactory.KindForTypeCode( typeCode );

        switch ( kind )
        {
            case AttributeKind.Int16:
                size = 1;

                if ( !TryReadExact( size ) )
                {
                    return null;
                }

                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.UInt16:
                size = 2;

                if ( !TryReadExact( size ) )
                {
                    return null;
                }

                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.UInt32:
                size = 4;

                if ( !TryReadExact( size ) )
                {
                    return null;
                }

                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.Single:
            case AttributeKind.Double:
                size = 8;

                if ( !TryReadExact( size ) )
                {
                    return null;
                }

                return new BinaryValue(kind, CurrentValue, buffer, size);

            case AttributeKind.CharArray:
                switch ( typeCode )
                {
                    case DataTypeCode.Utf8:
                    case DataTypeCode.Ascii:
                    case DataTypeCode.Utf32:
                    case DataTypeCode.Utf16Be:
                    case DataTypeCode.Utf16Le:
                    case DataTypeCode.Icu:
                        string text = TryReadString();

                        if ( text == null )
                        {
                            return null;
                        }

                        return new BinaryValue(kind, CurrentValue, text);

                    case DataTypeCode.Unicode:

                        // UTF-7 string is not supported.
                        return null;
                }

                break;

            case AttributeKind.ByteArray:

                if ( typeCode == DataTypeCode.Binary )
                {
                    int propertyCode = CurrentValue;

                    using ( var memory = new MemoryStream() )
                    {
                        do
                        {
                            if ( !TryReadExact( 1 ) )
                            {
                                return null;
                            }

                            int chunkLength = buffer[0];

                            if ( !TryReadExact( chunkLength ) )
                            {
                                return null;
                            }

                            memory.Write( buffer, 0, chunkLength );

                            // If the stream ends right after a chunk, the bytes gathered so far
                            // are dropped and null is returned.
                            if ( !TryReadCurrentValue() )
                            {
                                return null;
                            }
                        }
                        while ( CurrentValue == propertyCode );

                        hasPendingValue = true;
                        byte[] data = memory.ToArray();
                        return new BinaryValue(kind, propertyCode, data, data.Length);
                    }
                }

                break;
        }

        return null;
    }

    /// <summary>
    /// Takes effect only while the current code page isn't Utf8; once Utf8 is set, including by
    /// this call, later calls are ignored.
    /// </summary>
    public void ApplyStyle( CodePage value )
    {
        if ( codePage != CodePage.Utf8 )
        {
            codePage = value;
        }
    }

    /// <summary>
    /// BitConverter uses machine byte order. On a little-endian host, bytes FF 10 27 read 0x10FF;
    /// the low byte is 0xFF, so the code becomes 0x10 from the high byte, plus 0x27 &lt;&lt; 8 from
    /// the third byte, giving 0x2710.
    /// </summary>
    protected virtual void ReadCurrentValue()
    {
        CurrentValue = ReadInt16();
        if ( ( CurrentValue & 0xff ) == 0xff )
        {
            int highByte = ReadByte();
            // Masking with 0xff removes the sign bits that the shift copies in when the short was
            // negative.
            CurrentValue = ( CurrentValue >> 8 ) & 0xff;
            CurrentValue |= ( highByte << 8 );
        }
    }

    protected int ReadByte()
    {
        // Turns the stream's -1 end marker into EndOfStreamException, so callers always get a real
        // byte value.
        int value = stream.ReadByte();
        if ( value == -1 )
        {
            throw new EndOfStreamException();
        }

        return value;
    }

    protected short ReadInt16()
    {
        ReadExact( 2 );
        return BitConverter.ToInt16( buffer, 0 );
    }

    /// <summary>
    /// Same decoding as ReadCurrentValue, but returns false instead of throwing when a short read
    /// happens.
    /// </summary>
    private bool TryReadCurrentValue()
    {
        if ( !TryReadExact( 2 ) )
        {
            return false;
        }

        CurrentValue = BitConverter.ToInt16( buffer, 0 );

        if ( ( CurrentValue & 0xff ) == 0xff )
        {
            if ( !TryReadExact( 1 ) )
            {
                return false;
            }

            int highByte = buffer[0];
            CurrentValue = ( CurrentValue >> 8 ) & 0xff;
            CurrentValue |= ( highByte << 8 );
        }

        return true;
    }

    private void ReadExact( int count )
    {
        if ( count < 0 || count > buffer.Length )
        {
            throw new DecodeException( string.Format("Chunk of {0} bytes exceeds the maximum of {1} bytes.", count, buffer.Length ) );
        }

        // A single Read call must deliver every byte; a partial read throws, even if later calls
        // could return the rest.
        int read = stream.Read( buffer, 0, count );

        if ( read != count )
        {
            throw new EndOfStreamException( string.Format("Need {0} bytes.", count - read ) );
        }
    }

    /// <summary>
    /// Returns false for an out-of-range count or a short read; the buffer may then hold partial
    /// data.
    /// </summary>
    private bool TryReadExact( int count )
    {
        if ( count < 0 || count > buffer.Length )
        {
            return false;
        }

        return stream.Read( buffer, 0, count ) == count;
    }

    private string ReadString()
    {
        var bytes = new List<byte>();

        // Bytes are gathered up to the terminating zero, which is consumed but not kept; decoding
        // uses the code page and the surface state.
        for ( int value = stream.ReadByte(); value != 0; value = stream.ReadByte() )
        {
            if ( value == -1 )
            {
                throw new EndOfStreamException( "Unexpected string end." );
            }

            bytes.Add( (byte)value );
        }

        return TextEncodingHelper.DecodeBytes(bytes.ToArray(), codePage, surfaceState.GetOutputSurface(), surfaceState.GetPalette(), surfaceState.IsEnabledState());
    }

    private string TryReadString()
    {
        var bytes = new List<byte>();

        // Returns null if the stream ends before the terminating zero.
        for ( int value = stream.ReadByte(); value != 0; value = stream.ReadByte() )
        {
            if ( value == -1 )
            {
                return null;
            }

            bytes.Add( (byte)value );
        }

        return TextEncodingHelper.DecodeBytes(bytes.ToArray(), codePage, surfaceState.GetOutputSurface(), surfaceState.GetPalette(), surfaceState.IsEnabledState());
    }
}

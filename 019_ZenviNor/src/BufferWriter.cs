using System;

/// <summary>
/// Write into array providing endian order
/// </summary>
internal sealed class BufferWriter
{
    /// <summary>
    /// Buffer
    /// </summary>
    private byte[] buffer;
    /// <summary>
    /// Offset of current element to be written
    /// </summary>
    private int offset;

    /// <summary>Initializes a new instance of the <see cref="BufferWriter"/> class.</summary>
    public BufferWriter(byte[] buffer){this.buffer=buffer;}

    /// <summary>
    /// Gets stored offset
    /// </summary>
    /// <returns>The current offset.</returns>
    public int GetPosition(){BufferWriter writer=this;return writer.offset;
}

    /// <summary>
    /// Sets the offset
    /// </summary>
    /// <param name="value">The new offset.</param>
    /// <exception cref="T:System.ArgumentException">offset value must not be negative and not greater then buffer size</exception>
    public void SetPosition(int value){if(value<0)
        {throw new global::System.ArgumentException(ResourceStrings2.GetString(-923721042));}
        if(value>buffer.Length)
            throw new ArgumentException(ResourceStrings2.GetString(-923721104));offset=value;
}

    /// <summary>
    /// Length of the array.
    /// </summary>
    /// <returns>Length of the array.</returns>
    public int GetCapacity(){BufferWriter writer=this;return writer.buffer.Length;
}

    /// <summary>
    /// Sets the next 4 bytes.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void Write(int value){this.buffer[this.offset]=(byte)(value>>24);buffer[offset+1]=(byte)(value>>16);buffer[offset+2]=(byte)(value>>8);buffer[offset+3]=(byte)value;this.offset+=4;}

    /// <summary>
    /// Sets the next 4 bytes.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void Write(uint value)
    {
        this.buffer[this.offset] = (byte)( value >> 24);
        this.buffer[offset + 1] = (byte)( value >> 16);
        this.buffer[offset + 2] = (byte)( value >> 8);
        this.buffer[offset + 3] = (byte)value ;
        this.offset += 4;
    }

    /// <summary>
    /// Sets the next 2 bytes.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void Write(short value){this.buffer[this.offset]=(byte)(value>>8);buffer[offset+1]=(byte)value;this.offset+=2;}

    /// <summary>
    /// Sets the next 2 bytes.
    /// </summary>
    /// <param name="value">The value to write.</param>
    public void Write(ushort value){this.buffer[this.offset]=(byte)(value>>8);buffer[offset+1]=(byte)value;this.offset+=2;}

    /// <summary>
    /// Writes the byte.
    /// </summary>
    /// <param name="value">The value.</param>
    public void Write(byte value){this.buffer[this.offset]=value;this.offset++;}
}

using System;

internal sealed class Utf16Writer : ITextWriter
{
	private readonly TempFileAllocator allocator;
	private String name;
	private SpoolWriter spool;
	private System.IO.Stream output;
	/// <summary>
	/// 10000 bytes hold 5000 two-byte code units, hence the 5000-character chunks.
	/// </summary>
	private readonly byte[] buffer = new byte[10000];
	public Utf16Writer(TempFileAllocator allocator, String name, System.IO.Stream output)
	{
		this.allocator = allocator;
		this.name = name;
		this.output = output;
		// The value 2 goes straight to output as a 4-byte little-endian header, before any block.
		WriteInt32(2);
	}

    /// <summary>
	/// Write the string as bytes.
	/// </summary>
	/// <param name="text">the string to be written.</param>
	/// <exception cref="System.IO.IOException">if an error occurs writing to the stream.</exception>
	public void WriteString(String text)
	{
		int b = 0;
		while (true)
		{
			int c = text.Length - b;
			
			if (c == 0)
				break;
				
			if (c > 5000)
				c = 5000;
			
			for (int l = 0; l < c; ++l)
			{
				// The low byte goes first, so 'A' (0x0041) becomes 41 00. Surrogate pairs go out
				// as two separate units.
				int s = l << 1;
				char x = text[l + b];
				this.buffer[s] = (byte) x;
				this.buffer[s + 1] = (byte) (x >> 8);
			}
			
			this.spool.ajxx(this.buffer, c << 1);
			b += c;
		}
	}

    /// <summary>
	/// Write the string as bytes.
	/// </summary>
	/// <param name="chars">the array containing the characters to be written.</param>
	/// <param name="off">the index of the first character to write.</param>
	/// <param name="len">the number of characters to write.</param>
    /// <exception cref="System.IO.IOException">if an error occurs writing to the stream.</exception>
	public void WriteChars(char[] chars, int off, int len)
	{
		int i = 0;
		while (true)
		{
			int c = len - i;
			
			if (c == 0)
				break;
				
			if (c > 5000)
				c = 5000;
			
			for (int l = 0; l < c; ++l)
			{
				int s = l << 1;
				char x = chars[l + i + off];
				this.buffer[s] = (byte) x;
				this.buffer[s + 1] = (byte) (x >> 8);
			}
			
			this.spool.ajxx(this.buffer, c << 1);
			i += c;
		}
	}

    /// <summary>
	/// Write a 32 bit integer and start a new block.
	/// </summary>
	/// <param name="value">the 32 bit integer to be written.</param>
    /// <exception cref="System.IO.IOException">if an error occurs writing to the stream.</exception>
	public void WriteInt(int value)
	{
		this.WriteInt32(value);
		// A block must be opened here before WriteString or WriteChars, which need the spool, and
		// then closed with WriteLine.
		this.spool = new SpoolWriter(this.allocator, this.name);
	}

    /// <summary>
	/// Complete writing this block. Writes the block length followed by the block content.
	/// </summary>
    /// <exception cref="System.IO.IOException">if an error occurs completing the block.</exception>
	public void WriteLine()
	{
		long l = this.spool.ajxx();
		// The spooled length goes out as 64 bits, low half first, so 10 bytes becomes 0A 00 00 00
		// 00 00 00 00.
		this.WriteInt32((int)l);
		this.WriteInt32((int)(l >> 32));   
		this.spool.ajxx(this.output, this.buffer);
		this.spool.Dispose();
		this.spool = null;
	}

	public void Flush()
	{
		// Pushes buffered output through to the underlying stream; output stays usable afterwards.
		this.output.Flush();
	}
	
	private void WriteInt32(int value)
	{
		this.buffer[0] = (byte) value;
		this.buffer[1] = (byte) (value >> 8);
		this.buffer[2] = (byte) (value >> 16);
		this.buffer[3] = (byte) (value >> 24);
		this.output.Write(this.buffer, 0, 4);
	}
}

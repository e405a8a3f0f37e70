/*
 * Parses a buffer of length-prefixed UTF-8 strings into Strings, keyed by each entry's start
 * offset, and stops at a zero byte or the buffer end.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class StringTable2 : BinaryRecord
{
	internal StringTable2(byte[] bufData) : base(bufData)
	{
		this.RecordType = StringPool.Lookup(-187946000);
		this.Strings = new Hashtable();
		int i = 0;
		while (i < bufData.Length)
		{
			if (bufData[i] == 0)
			{
				break;
			}
			int num = i;
			this.ReadLength(i);
			i += this.headerLength;
			string @string = Encoding.UTF8.GetString(bufData, i, this.length);
			i += this.length;
			this.Strings[num] = @string;
		}
	}

	/// <summary>
	/// Reads a big-endian length in 7-bit groups whose last byte has the high bit set; bytes 0x01
	/// 0x85 give (1 &lt;&lt; 7) | 5 = 133 with a 2-byte header.
	/// </summary>
	private void ReadLength(int ptr)
	{
		this.headerLength = 0;
		this.length = 0;
		bool flag = false;
		while (!flag)
		{
			byte b = this.Buffer[ptr + this.headerLength];
			this.headerLength++;
			if ((b & 128) > 0)
			{
				flag = true;
			}
			this.length = (this.length << 7 | ((int)b & 127));
		}
	}

	internal Hashtable Strings;

	private int length;

	private int headerLength;
}

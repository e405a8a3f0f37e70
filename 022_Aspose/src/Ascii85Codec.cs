/*
 * Decodes Ascii85 text into bytes. Each group of five characters from '!' to 'u' is read as a
 * base-85 number and written as four big-endian bytes. A 'z' at the start of a group stands for
 * four zero bytes. A short final group is padded and then cut to fit.
 */
using System;
using System.IO;

internal static class Ascii85Codec 
{
	/// <summary>
	/// Place values 85^4 down to 85^0, indexed by a digit's position within its group.
	/// </summary>
	private static readonly uint[] Powers = new uint[] { 52200625u, 614125u, 7225u, 85u, 1u };
	
	public static byte[] Decode(string text)
	{
		if (text == null)
		{
			throw new Exception();
		}
		int count;
		uint value;
		using (MemoryStream output = new MemoryStream(text.Length * 4 / 5))
		{
			count = 0;
			value = 0u;
			for (int i = 0; i < text.Length; i++)
			{
				char character = text[i];
				// A 'z' in the middle of a group fails the range check below, because 'z' comes
				// after 'u'.
				if (character == 'z' && count == 0)
				{
					WriteTuple(output, value, 0);
				}
				else
				{
					if (character < '!' || character > 'u')
					{
						throw new Exception();
					}
					// checked makes a group whose value exceeds uint.MaxValue throw
					// OverflowException.
					value = checked(value + (uint) ((long) Powers[count] * (character - 33)));
					count++;
					if (count == 5)
					{
						WriteTuple(output, value, 0);
						count = 0;
						value = 0u;
					}
				}
			}
			if (count == 1)
			{
				throw new Exception();
			}
			// A single trailing digit holds no whole byte. Two to four digits are padded with 'u'
			// (84) and yield count-1 bytes, so three digits write two bytes.
			if (count > 1)
			{
				for (int i = count; i < 5; i++)
				{
					value = checked(value + 84u * Powers[i]);
				}
				WriteTuple(output, value, 5 - count);
			}
			return output.ToArray();
		}
	}
	
	private static void WriteTuple(Stream stream, uint value, int padding)
	{
		stream.WriteByte((byte) (value >> 24));
		if (padding == 3)
		{
			return;
		}
		stream.WriteByte((byte) (value >> 16));
		if (padding == 2)
		{
			return;
		}
		stream.WriteByte((byte) (value >> 8));
		if (padding == 1)
		{
			return;
		}
		stream.WriteByte((byte) value);
	}
}

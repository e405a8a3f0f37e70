/*
 * Decrypts bytes from an underlying token reader with a rolling 16-bit key: each ciphertext byte
 * is XORed with the key's high byte and then folded into the key, so bytes must pass through
 * Decrypt strictly in order. On the first ReadByte a prefix of prefixLength bytes is run through
 * the cipher and discarded, and a prefixLength of -1 turns decryption off. A one-byte pushback
 * queue and the Flush-set finished flag sit in front of the cipher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class CipherReadStream : BaseTokenReader
{
	private readonly bool isCharStringKey;

	private readonly int prefixLength;

	private readonly int multiplier = 52845;

	private readonly int increment = 22719;

	private int key;

	private bool atStart = true;

	private int lastByte;

	private bool finished;

	private readonly Queue<int> pushedBack = new Queue<int>(1);

	public CipherReadStream(Stream stream, int initialKey = 55665, int skipCount = 4)
		: base(stream)
	{
		key = initialKey;
		// Initial key 4330 also switches the prefix rule: line breaks then count as prefix bytes
		// instead of being skipped.
		isCharStringKey = initialKey == 4330;
		prefixLength = skipCount;
	}

	public CipherReadStream(ByteText text, int initialKey = 55665, int skipCount = 4)
		: this(new PositionOffsetStream(text), initialKey, skipCount)
	{
	}

	private int Decrypt(int value)
	{
		if (prefixLength == -1)
		{
			return value;
		}
		// Example: key 55665 has high byte 217, so ciphertext 0 yields plain byte 217; the key
		// update uses the ciphertext, not the plain byte.
		int plain = (value ^ (key >>> 8)) % 256;
		key = ((value + key) * multiplier + increment) % 65536;
		return lastByte = plain;
	}

	public override void Flush()
	{
		finished = true;
	}

	public override int Read(byte[] buffer, int offset, int count)
	{
		for (int i = offset; i < offset + count; i++)
		{
			int value = ReadByte();
			if (value == -1)
			{
				return i - offset;
			}
			buffer[i] = (byte)value;
		}
		return count;
	}

	public override int ReadByte()
	{
		if (pushedBack.Count > 0)
		{
			return pushedBack.Dequeue();
		}
		if (finished)
		{
			return -1;
		}
		if (atStart)
		{
			int length = prefixLength;
			if (length != -1)
			{
				byte[] prefix = new byte[length];
				bool notHex = false;
				for (int i = 0; i < length; i++)
				{
					int value = base.ReadByte();
					// For other keys CR and LF do not count toward the prefix; the index is
					// stepped back so the next byte fills the same slot.
					if (!isCharStringKey && (value == 10 || value == 13))
					{
						i--;
						continue;
					}
					prefix[i] = (byte)value;
					if (!char.IsDigit((char)value) && (value < 97 || value > 102) && (value < 65 || value > 70))
					{
						notHex = true;
					}
				}
				// If any prefix byte is not a hex digit, the prefix is treated as binary and each
				// byte goes through Decrypt directly.
				if (notHex)
				{
					for (int j = 0; j < prefix.Length; j++)
					{
						Decrypt(prefix[j] & 0xFF);
					}
				}
				else
				{
					// A hex prefix decodes to fewer bytes (four hex characters give two), so
					// afterwards further bytes are read from the base until length bytes in total
					// have passed through Decrypt.
					HexStream hexStream = new HexStream(new MemoryStream(prefix), true);
					int decoded = 0;
					int decodedByte;
					while ((decodedByte = hexStream.ReadByte()) >= 0)
					{
						Decrypt(decodedByte);
						decoded++;
					}
					aakr(new HexStream(IKxLZx9jVCpQSII5rPlvVm0yzpM(), true));
					for (; decoded < length; decoded++)
					{
						Decrypt(base.ReadByte());
					}
				}
			}
			atStart = false;
		}
		int next = base.ReadByte();
		if (next != -1)
		{
			return Decrypt(next);
		}
		return next;
	}

	public override long PushBackLastByte(int count)
	{
		if (count != 1)
		{
			throw new NotSupportedException(StringTable.GetString(1522694018));
		}
		// Only the last byte produced by Decrypt can be pushed back; ReadByte hands it out again
		// before reading anything new.
		pushedBack.Enqueue(lastByte);
		return Position;
	}
}

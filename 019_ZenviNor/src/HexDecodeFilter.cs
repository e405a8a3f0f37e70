/*
 * Turns bytes fed one at a time through AdvanceIndex into decrypted output, using a StreamCipher
 * in Eexec mode. When the source reports itself as compressed, hex digit characters are paired
 * into bytes and all other characters are skipped. Otherwise the bytes are read as segments, each
 * with a six-byte header (128, a type of 1 or 2, then a four-byte length), followed by that many
 * data bytes. Input whose header does not match is decrypted raw from that point on. ResetState
 * must run before a pass, and Complete copies the written bytes into the array that
 * GetDecodedBytes returns.
 */
#pragma warning disable
using System;
using System.Collections;
#pragma warning restore

internal sealed class HexDecodeFilter : SafeInvoker
{
	/// <summary>
	/// Recreated in ResetState. Its running state spans every byte decrypted since then, so bytes
	/// must arrive in order.
	/// </summary>
	private StreamCipher cipher;
	private ByteBuffer3 output;
	private byte[] decodedBytes;
	/// <summary>
	/// Data bytes left in the current segment. int.MaxValue marks input without segment headers.
	/// </summary>
	private int remainingBytes;
	/// <summary>
	/// Collects header bytes until six have been seen.
	/// </summary>
	private ArrayList segmentHeader;
	private int hexDigitCount;
	private byte[] hexDigits = new byte[2];
	public HexDecodeFilter(BufferSettings settings, SafeInvoker source) : base(settings, source)
	{
		suffixes = new byte[][]
		{
			System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707149)),
			System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707190)),
			System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707232))
		};
		prefixes = new byte[][]
		{
			System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923707257))
		};
		segmentHeader = new ArrayList(6);
	}
	public byte[] GetDecodedBytes()
	{
		return this.decodedBytes;
	}
	public override void ResetState()
	{
		this.cipher = new StreamCipher(StreamCipher.CipherMode.Eexec);
		this.remainingBytes = 0;
		this.hexDigitCount = 0;
		this.segmentHeader.Clear();
		this.output = null;
		base.ResetState();
	}
	protected override void Complete()
	{
		// Output is created lazily in AdvanceIndex, so Complete needs at least one byte fed since
		// ResetState.
		this.decodedBytes = new byte[this.output.GetPosition()];
		Array.Copy(this.output.GetBuffer(), 0, this.decodedBytes, 0, this.output.GetPosition());
		this.output = null;
		base.Complete();
	}
	protected override void AdvanceIndex(int position)
	{
		bool shouldAdd = false;
		byte value = data[position];
		if (this.output == null)
		{
			if (this.GetSource().GetIsCompressed())
			{
				this.output = new ByteBuffer3(this.data.Length - position / 2);
			}
			else
			{
				this.output = new ByteBuffer3(this.data.Length - position);
			}
		}
		if (this.GetSource().GetIsCompressed())
		{
			byte digit;
			if (HexDecodeFilter.TryParseHexDigit(this.data[position], out digit))
			{
				// Digits pair up as high then low nibble: '4' followed by 'f' gives 16*4+15 = 79.
				this.hexDigits[this.hexDigitCount++] = digit;
				if (this.hexDigitCount >= 2)
				{
					value = (byte)(16 * this.hexDigits[0] + this.hexDigits[1]);
					shouldAdd = true;
					this.hexDigitCount = 0;
				}
			}
		}
		else
		{
			if (this.remainingBytes <= 0)
			{
				// The first header byte must be 128, and the second must be 1 or 2. If the check
				// fails on the second byte, the buffered 128 is decrypted first so it is not lost.
				if ((this.segmentHeader.Count == 0 && this.data[position] != 128) || (this.segmentHeader.Count == 1 && this.data[position] != 2 && this.data[position] != 1))
				{
					this.remainingBytes = int.MaxValue;
					shouldAdd = true;
					if (this.segmentHeader.Count == 1)
						this.output.WriteByte(this.cipher.Decrypt((byte)this.segmentHeader[0]));
				}
				this.segmentHeader.Add(this.data[position]);
				if (this.segmentHeader.Count == 6)
				{
					// Bytes 2 to 5 form a little-endian length: 0x10,0x00,0x00,0x00 gives 16.
					this.remainingBytes = (int)(byte)this.segmentHeader[5] << 24;
					this.remainingBytes += (int)(byte)this.segmentHeader[4] << 16;
					this.remainingBytes += (int)(byte)this.segmentHeader[3] << 8;
					this.remainingBytes += (int)(byte)this.segmentHeader[2];
					this.segmentHeader.Clear();
				}
			}
			else
			{
				shouldAdd = true;
			}
		}
		if (shouldAdd)
		{
			this.output.WriteByte(this.cipher.Decrypt(value));
			if (!this.GetSource().GetIsCompressed())
				this.remainingBytes--;
		}
		base.AdvanceIndex(position);
	}
	private static bool TryParseHexDigit(byte character, out byte digit)
	{
		// '0'-'9' map to 0-9, while 'A'-'F' (minus 55) and 'a'-'f' (minus 87) map to 10-15.
		digit = character;
		if (digit >= 48 && digit <= 57)
		{
			digit = (byte)(digit - 48);
			return true;
		}
		if (digit >= 65 && digit <= 70)
		{
			digit = (byte)(digit - 55);
			return true;
		}
		if (digit >= 97 && digit <= 102)
		{
			digit = (byte)(digit - 87);
			return true;
		}
		return false;
	}
}

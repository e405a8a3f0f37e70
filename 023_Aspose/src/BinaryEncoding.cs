/*
 * Converts between byte arrays and strings in several layouts: Base64, UTF-8, two-byte characters
 * with the high byte first, a one-byte length prefix over ASCII, and runs of count-prefixed
 * strings. It also sums a byte range as 32-bit big-endian words and turns a sequence into a
 * dictionary keyed by position. The methods are independent and share no state.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class BinaryEncoding
{
	public static string ToBase64String(byte[] d)
	{
		return Convert.ToBase64String(d);
	}

	public static string ToUtf8String(byte[] d)
	{
		return Encoding.UTF8.GetString(d);
	}

	public static string ToUtf16String(byte[] d)
	{
		string h = string.Empty;
		// Bytes are taken in pairs with the high byte first, so {0x00, 0x41} yields "A".
		for (int i = 0, kl = d.Length; i < kl; i += 2)
		{
			h += Convert.ToChar((d[i] << 8) + d[i + 1]);
		}
		return h;
	}

	public static byte[] ToUtf16Bytes(string d)
	{
		List<byte> h = new List<byte>();
		for (int i = 0, kl = d.Length; i < kl; i++)
		{
			char c = d[i];
			// Writes the high byte first, the same layout ToUtf16String reads.
			h.Add((byte)(c >> 8));
			h.Add((byte)c);
		}
		return h.ToArray();
	}

	public static byte[] ToLengthPrefixedBytes(string d)
	{
		List<byte> h = new List<byte>();
		// The prefix is 0 for null or empty, the length for up to 255 chars, and 0xFF otherwise;
		// only that many chars follow, so 300 chars give 0xFF and the first 255.
		byte v = !string.IsNullOrEmpty(d) ? d.Length < 256 ? (byte)d.Length : (byte)0xff : (byte)0;
		h.Add(v);
		for (int i = 0; i < v; i++)
		{
			char c = d[i];
			h.Add(c < 128 ? (byte)c : (byte)'*');
		}
		return h.ToArray();
	}

	public static string[] ToNullTerminatedStrings(byte[] d)
	{
		List<string> h = new List<string>();
		for (int i = 0, kl = d.Length; i < kl; )
		{
			// Each string starts with a count byte; zero bytes inside are dropped, so
			// {2,'h',0,1,'i'} gives "h" and "i".
			byte v = d[i++];
			string s = string.Empty;
			while (v-- > 0 && i < kl)
			{
				byte c = d[i++];
				if (c != 0)
				{
					s += Convert.ToChar(c);
				}
			}
			h.Add(s);
		}
		return h.ToArray();
	}

	public static uint ComputeChecksum(byte[] d, uint v, uint c)
	{
		if (c == 0)
		{
			c = (uint)d.Length;
		}
		if (v + c > d.Length)
		{
			throw new Exception(ResourceCache.Lookup(0x2390E6DB));
		}
		// Whole 4-byte words are summed big-endian, and tail bytes go in from the top byte down:
		// bytes {0,0,0,1,2,3} give 1 + 0x02030000 = 0x02030001.
		decimal i = decimal.Floor(c / 4.0M);
		ulong s = 0;
		int r;
		for (r = 0; i > r; ++r)
		{
			byte[] b = new byte[4];
			b[0] = d[v + 4 * r];
			b[1] = d[v + 4 * r + 1];
			b[2] = d[v + 4 * r + 2];
			b[3] = d[v + 4 * r + 3];
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(b);
			}
			s += BitConverter.ToUInt32(b, 0);
		}
		int j = (int)(c - i * 4);
		if (j != 0)
		{
			v += (uint)i * 4;
			for (int t = 24; j > 0; --j, t -= 8)
			{
				s += (uint)(d[(int)v] << t);
				++v;
			}
		}
		return (uint)(s & 0xFFFFFFFF);
	}

	public static Dictionary<string, object> ToIndexedDictionary<T>(IEnumerable<T> d)
	{
		Dictionary<string, object> h = new Dictionary<string, object>();
		int v = 0;
		foreach (T c in d)
		{
			// Keys are the positions as text: "0", "1", and so on.
			h.Add(v.ToString(), c);
			v++;
		}
		return h;
	}
}

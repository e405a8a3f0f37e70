using System;
using System.Text;
namespace a
{
	/// <exclude />
	internal static class DFD
	{
		internal static void d(StringBuilder builder, byte[] buf, int offset, int count)
		{
			// Reserving capacity up front avoids repeated growth while appending count characters.
			builder.EnsureCapacity(builder.Length + count);
			for (int i = 0; i < count; i++)
			{
				// Convert.ToChar(byte) maps each byte to the char with the same code, so 0x41
				// becomes 'A' and 0xE9 becomes 'é'; no code page is consulted.
				builder.Append(Convert.ToChar(buf[offset + i]));
			}
		}

		/// <summary>
		/// Ordinal, case-sensitive match; a null value matches a null entry, and an empty array
		/// gives false.
		/// </summary>
		internal static bool v(string value, string[] values)
		{
			for (int i = 0; i < values.Length; i++)
			{
				if (value == values[i])
				{
					return true;
				}
			}
			return false;
		}

		/// <summary> 
		/// Represented ANSI-encoded string to unicode string via ANSI encoding 
		/// </summary> 
		public static string c(byte[] bytes)
		{
			if (bytes == null)
			{
				throw new ArgumentNullException(YFP.O(-744885441));
			}
			int num = bytes.Length;
			char[] array = new char[num];
			for (int i = 0; i < num; i++)
			{
				// One char per byte with the same code, so the result length always equals the
				// input length.
				array[i] = Convert.ToChar(bytes[i]);
			}
			return new string(array);
		}

		/// <summary> 
		/// Represented ANSI-encoded string to unicode string via ANSI encoding 
		/// </summary> 
		public static string B(byte[] bytes, int start, int len)
		{
			// Range check on start and len runs before the buffer is allocated.
			xFt.x3<byte>(bytes, start, len);
			char[] array = new char[len];
			for (int i = 0; i < len; i++)
			{
				array[i] = Convert.ToChar(bytes[start + i]);
			}
			return new string(array);
		}

		/// <summary> 
		/// Convert ANSI-presented chars to ANSI bytes sequence 
		/// Only charcodes 0-255 are allowed, others cause an exception 
		/// </summary> 
		public static byte[] m(char[] chars)
		{
			byte[] array = new byte[chars.Length];
			for (int i = 0; i < array.Length; i++)
			{
				// Convert.ToByte throws OverflowException for any char above 255.
				array[i] = Convert.ToByte(chars[i]);
			}
			return array;
		}

		/// <summary> 
		///  Convert ANSI string to ANSI bytes sequence 
		///  Only charcodes 0-255 are allow, others cause an exception 
		/// </summary> 
		public static byte[] g(string chars)
		{
			byte[] array = new byte[chars.Length];
			for (int i = 0; i < array.Length; i++)
			{
				// Same rule as the char[] overload: a char above 255 throws rather than being
				// truncated.
				array[i] = Convert.ToByte(chars[i]);
			}
			return array;
		}

		/// <summary> 
		/// Represent ASCII bytes as a string 
		/// </summary> 
		public static string t(byte[] bytes)
		{
			// ASCII decoding replaces bytes above 127 with '?', so unlike c the result is lossy
			// for high bytes.
			return Encoding.ASCII.GetString(bytes);
		}

		/// <summary> 
		/// Represent string as a sequence of ASCII bytes 
		/// </summary> 
		public static byte[] O(char[] chars)
		{
			// Chars outside ASCII are encoded as '?' instead of throwing.
			return Encoding.ASCII.GetBytes(chars);
		}

		/// <summary> 
		/// Convert ASCII string to ASCII bytes sequence 
		/// </summary> 
		public static byte[] e(string chars)
		{
			return Encoding.ASCII.GetBytes(chars);
		}

		/// <summary> 
		/// Convert bytes to utf8 string 
		/// </summary> 
		public static string n(byte[] bytes)
		{
			return Encoding.UTF8.GetString(bytes);
		}

		/// <summary> 
		/// Convert bytes to utf8 string 
		/// </summary> 
		public static string b(byte[] bytes, int start, int len)
		{
			// start and len are validated by Encoding; invalid UTF-8 sequences become U+FFFD.
			return Encoding.UTF8.GetString(bytes, start, len);
		}

		/// <summary> 
		/// Convert unicode string to utf8-represented sequence of bytes 
		/// </summary> 
		public static byte[] u(char[] chars)
		{
			return Encoding.UTF8.GetBytes(chars);
		}

		/// <summary> 
		/// Convert unicode string to utf8-represented sequence of bytes 
		/// </summary> 
		public static byte[] N(string chars)
		{
			return Encoding.UTF8.GetBytes(chars);
		}
	}
}

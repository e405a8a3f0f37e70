/*
 * Round-trips strings as a 16-bit prefix followed by encoded bytes, and GetStringSize predicts the
 * byte count that WriteString emits.
 */
using System.IO;
using System.Reflection.Emit;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Tables;
using ZenbeMex.Tracking;

namespace ZenbeMex
{
	static class BinaryReaderWriterHelper
	{
		internal static string ReadString(BinaryReader reader)
		{
			int num = reader.ReadUInt16();
			// The low 15 bits count characters, and a clear high bit means two bytes per
			// character: a prefix of 0x0005 reads 10 bytes, while 0x8005 reads 5.
			int num2 = num & 32767;
			bool flag = (num & 32768) == 0;
			if (num2 > 0)
			{
				int count = (flag ? (num2 * 2) : num2);
				byte[] bytes = reader.ReadBytes(count);
				return EncodingUtil.GetEncoding(flag).GetString(bytes);
			}
			return string.Empty;
		}
		internal static void WriteString(BinaryWriter writer, string s)
		{
			if (StringUtil.IsNotEmpty(s))
			{
				writer.Write((ushort)s.Length);
				byte[] bytes = EncodingUtil.GetEncoding(true).GetBytes(s);
				writer.Write(bytes);
			}
			else
			{
				// A null or empty string writes a lone zero prefix, which ReadString reads back as
				// an empty string.
				writer.Write((ushort)0);
			}
		}
		internal static int GetStringSize(string s)
		{
			if (StringUtil.IsNotEmpty(s))
			{
				return 2 + s.Length * 2;
			}
			return 2;
		}
	}
}

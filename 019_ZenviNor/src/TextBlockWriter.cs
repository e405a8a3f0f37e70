/*
 * Writes a string as a 16-bit count of two-byte units followed by the encoded bytes, appended as
 * one block.
 */
using System.IO;

internal sealed class TextBlockWriter : XRecordWriter
{
	protected override void WriteString(string text)
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			byte[] buffer = ByteConverter.EncodeUnicode(text, encoding.GetStyle());
			// 10 encoded bytes give a count of 5.
			byte[] buffer2 = ByteConverter.ConvertInt16ToBytes((short)(buffer.Length / 2));
			memoryStream.Write(buffer2, 0, buffer2.Length);
			memoryStream.Write(buffer, 0, buffer.Length);
			AppendBytes(memoryStream.ToArray());
		}
	}
}

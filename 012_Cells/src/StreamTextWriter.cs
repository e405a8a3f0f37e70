/*
 * Encodes each string with the encoding from Encoding2.akar, writes it to Output, and flushes
 * after every write.
 */
using System.IO;

internal class StreamTextWriter
{
	internal Stream Output;

	internal string Prefix = string.Empty;

	internal StreamTextWriter(Stream output)
	{
		Output = output;
	}

	internal void WriteText(string text)
	{
		byte[] bytes = Encoding2.akar().GetBytes(text);
		Output.Write(bytes, 0, bytes.Length);
		Output.Flush();
	}
}

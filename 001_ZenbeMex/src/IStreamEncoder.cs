/*
 * Declares writing byte ranges or a string to a Stream, with each call returning an int.
 */
using System.IO;

internal interface IStreamEncoder
{
	int WriteBytes(byte[] buffer, int offset, int count, Stream output);
	int FlushBytes(byte[] buffer, int offset, int count, Stream output);
	int WriteString(string value, Stream output);
}

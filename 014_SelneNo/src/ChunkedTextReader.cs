/*
 * Reads all text from a TextReader into the inherited CharBuffer, growing it as needed, stores the
 * character count in BufferLength, and closes the reader. A null reader returns without doing
 * anything.
 */
using System;
using System.IO;

internal class ChunkedTextReader : TextScanner
{
	public static readonly int DefaultChunkSize = 1024;
	public static readonly int DefaultBufferLength = 1024;
	public virtual void ReadChunks(TextReader reader, int dataLength, int bufferSize)
	{
		if (reader == null)
		{
			return;
		}
		if (dataLength <= 0)
		{
			dataLength = DefaultBufferLength;
		}
		if (bufferSize <= 0)
		{
			bufferSize = DefaultChunkSize;
		}
		try
		{
			CharBuffer = new char[dataLength];
			int read = 0;
			int total = 0;
			do
			{
				// Doubles the buffer until a full bufferSize read fits after total. For example,
				// with a length of 1024 and a bufferSize of 1024, once total reaches 1024 the
				// buffer grows to 2048.
				while (total + bufferSize > CharBuffer.Length)
				{
					char[] grown = new char[CharBuffer.Length * 2];
					Array.Copy(CharBuffer, 0, grown, 0, CharBuffer.Length);
					CharBuffer = grown;
				}
				read = reader.Read(CharBuffer, total, bufferSize);
				total += read;
			}
			while (read != 0);
			BufferLength = total;
		}
		finally
		{
			// Runs even when a read throws, so the reader is always closed.
			reader.Close();
		}
	}
}

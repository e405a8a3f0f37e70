/*
 * Reads a byte array out of a StreamContainer and writes a byte buffer to a Stream.
 */
using ZenviNor;

internal interface IByteStreamer {

	byte[] ReadBytes(StreamContainer outputStream);

	void WriteBytes(byte[] buffer, System.IO.Stream stream);
}

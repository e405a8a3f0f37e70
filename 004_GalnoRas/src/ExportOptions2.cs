/*
 * Holds a version and named byte tables added one at a time, and serializes either to a byte array
 * or into a stream.
 */
using System.IO;

internal interface ExportOptions2
{
	int Version();

	void Version(int value);

	void AddTable(string name, byte[] data);

	[MarkerAttribute2(true)]
	byte[] ToByteArray();

	[MarkerAttribute2(true)]
	void WriteTo(Stream stream);
}

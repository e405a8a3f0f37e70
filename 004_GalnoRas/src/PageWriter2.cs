/*
 * Opens input either from a file path or from a stream.
 */
using System.IO;

internal interface PageWriter2
{
	void Open(string inputFile);

	void Open(Stream inputStream);
}

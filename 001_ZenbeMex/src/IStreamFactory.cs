/*
 * Contract that supplies a cipher object, maps an int index, and wraps a Stream as an
 * IStreamSource4.
 */
using System.IO;

internal interface IStreamFactory
{
	object GetCipher();

	int ResolveIndex(int index);

	IStreamSource4 CreateWriter(Stream stream);
}

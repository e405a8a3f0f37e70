/*
 * Holds a current stream that can be set, reset and read back through ActiveStream.
 */
using System.IO;

internal interface IAtomContainer
{
	void SetStream(Stream stream);

	void ResetStream();

	Stream ActiveStream();
}

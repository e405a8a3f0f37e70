/*
 * Declares a single method that opens and returns a Stream.
 */
using System.IO;

internal interface ContentReader2
{
	Stream OpenStream();
}

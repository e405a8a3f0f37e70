/*
 * Opens, reports whether it is open, and hands out a Stream.
 */
using System.IO;

internal interface IStreamHandle
{
	void Open();

	bool IsOpen();

	Stream GetStream();
}

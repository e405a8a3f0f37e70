/*
 * Image frame with size, position, file format and data stream, plus the stream's length and
 * position; it can be exported with options.
 */
using System.IO;
using SelneNo;

internal interface IImageFrame
{
	int Width();

	int Height();

	int X();

	int Y();

	FileFormat Format();

	long Length();

	long Position();

	Stream Data();

	Stream Export(ImageOptionsBase options);

	void Dispose6();
}

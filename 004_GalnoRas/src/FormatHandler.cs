/*
 * Takes a stream and merge input, removes worksheets and returns the resulting stream.
 */
using System.IO;

internal interface FormatHandler
{
	Stream RemoveWorksheets(Stream stream, MergeInput input);
}

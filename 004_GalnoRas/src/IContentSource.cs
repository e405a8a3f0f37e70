/*
 * Content source that returns text and takes new content from a stream.
 */
using System.IO;

internal interface IContentSource
{
	string GetText();

	void SetContent(Stream stream);
}

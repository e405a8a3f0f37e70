/*
 * Reads a stream under extraction options and returns an array of DocumentObject.
 */
using System.IO;

internal interface ExtractorBase
{
	DocumentObject[] Extract(Stream stream, ExtractionOptions2 loadOptions);
}

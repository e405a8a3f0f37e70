/*
 * Loads document metadata from a stream through a handler.
 */
using System.IO;

internal interface IStreamLoader
{
	DocumentMetadata Load(Stream stream, HandlerBase handler);
}

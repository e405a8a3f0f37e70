/*
 * Loads an entry collection holder from a stream through a handler.
 */
using System.IO;

internal interface IImageLoader
{
	EntryCollectionHolder Load(Stream stream, HandlerBase handler);
}

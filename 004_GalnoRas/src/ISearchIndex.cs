/*
 * Search index that indexes a path, optionally recursively, indexes image frames with fields from
 * a stream, and returns a string for a query.
 */
using System.IO;
using GalnoRas.Search.Common;

internal interface ISearchIndex
{
	void Index(string path, bool recursive);

	void IndexImages(string path, string[] fields, int count, ImageFrame[] frames, Stream stream);

	string Search(string query);
}

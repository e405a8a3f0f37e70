/*
 * Copies its content into a given stream and returns a clone typed only as object.
 */
using System.IO;

internal interface ContentSourceBase
{
	void CopyTo(Stream stream);

	object Clone();
}

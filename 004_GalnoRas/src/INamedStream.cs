/*
 * Pairs a content stream with a name.
 */
using System.IO;

internal interface INamedStream
{
	string Name();

	Stream Content();
}

/*
 * Content provider that can additionally open a Stream through OpenStream.
 */
using System.IO;

internal interface IStreamSource2 : IContentProvider
{
    Stream OpenStream();
}

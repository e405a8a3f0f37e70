/*
 * Returns a Stream from a single parameterless OpenStream call.
 */
using System.IO;

internal interface IStreamProvider
{
    Stream OpenStream();
}

/*
 * Holds state, translates int codes and builds an IResponseBuilder over a Stream.
 */
using System.IO;

internal interface IResponseFactory
{
    object State();
    int Translate(int code);
    IResponseBuilder Create(Stream stream);
}

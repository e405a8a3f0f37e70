/*
 * Processes an input stream with a SizedNode and returns a Stream.
 */
using System.IO;

internal interface IStreamProcessor
{
    Stream Process(Stream input, SizedNode node);
}

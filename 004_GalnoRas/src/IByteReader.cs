/*
 * Reads into a buffer segment from a supplied Stream in two variants, plus a text-based call, each
 * returning an int.
 */
using System.IO;

internal interface IByteReader
{
    int ReadBytes(byte[] buffer, int offset, int count, Stream stream);

    int ReadBlock(byte[] buffer, int offset, int count, Stream stream);

    int ReadText(string text, Stream stream);
}

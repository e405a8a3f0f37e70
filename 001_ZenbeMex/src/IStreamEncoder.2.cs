/*
 * Encodes byte ranges in two ways, or encodes text, into an output stream; each method returns an
 * int.
 */
using System.IO;

internal interface IStreamEncoder
{
    int Encode(byte[] buffer, int offset, int count, Stream output);

    int EncodeAlternate(byte[] buffer, int offset, int count, Stream output);

    int EncodeText(string text, Stream output);
}

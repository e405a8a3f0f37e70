/*
 * Declares a decoder that reads a record of a given length from a BinaryReader, using a context
 * and options, and reports a bool result.
 */
using System.IO;

internal interface IBinaryDecoder
{
    bool DecodeRecord(DecodeContext context, DecodeOptions options, int length, BinaryReader reader);
}

/*
 * Writes the common header first, then a DerivedUintPair's primary and secondary values in that
 * order, and always reports success.
 */
using System.IO;

internal sealed class PairSerializer : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        DerivedUintPair pair = (DerivedUintPair)record;
        writer.Write(pair.GetPrimary());
        writer.Write(pair.GetSecondary());
        return true;
    }
}

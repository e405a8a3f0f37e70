/*
 * Writes the FlagsRecord's GetFlags10 value through a BinaryWriter; the cast throws
 * InvalidCastException for any other record type.
 */
using System.IO;

internal sealed class PayloadWriter5 : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        FlagsRecord flagsRecord = (FlagsRecord)record;
        new BinaryWriter(stream).Write(flagsRecord.GetFlags10());
        return true;
    }
}

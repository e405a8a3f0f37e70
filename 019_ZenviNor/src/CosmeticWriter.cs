/*
 * Writes a version record as its major, minor and revision values, in that order.
 */
using System.IO;

internal sealed class CosmeticWriter : BinaryWritableBase
{
    internal override void WriteTo(KindedBase record, BinaryWriter writer)
    {
        VersionInfo version = (VersionInfo)record;
        writer.Write(version.GetMajor());
        writer.Write(version.GetMinor());
        writer.Write(version.GetRevision());
    }
}

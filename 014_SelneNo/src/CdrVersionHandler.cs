/*
 * Reads a 16-bit version from a version record and stores it on the reader, the record and the
 * document. Versions below 600 set BitDepth to 16 and all others to 32, and the object factory
 * also receives the version.
 */
using System;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrVersionHandler : RecordProcessorBase
{
    public CdrVersionHandler()
    {
    }

    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject cdrObject, int length)
    {
        var version = cdrObject as CdrVersion;
        if (version == null) return;
        cdrReader.Version = reader.ReadInt16();
        cdrReader.BitDepth = cdrReader.Version < 600 ? 16 : 32;
        version.Version = cdrReader.Version;
        cdrReader.Document.Version = cdrReader.Version;
        cdrReader.GetObjectFactory().deow(cdrReader.Version);
    }
}

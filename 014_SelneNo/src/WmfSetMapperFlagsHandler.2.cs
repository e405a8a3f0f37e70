/*
 * Reads and writes the single Int32 body of a set-mapper-flags WMF record. Each direction first
 * checks that the object is of that type and throws ArgumentException otherwise, naming both this
 * handler's type and the object's type.
 */
using System;

internal sealed class WmfSetMapperFlagsHandler : WmfRecordHandler
{
    public WmfSetMapperFlagsHandler()
    {
    }

    public override void ProcessRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetMapperFlags mapperFlags = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetMapperFlags;
        // The type is tested with is, so an object of another type fails here before any bytes are
        // read.
        if (!(wmfObject is SelneNo.FileFormats.Wmf.Objects.WmfSetMapperFlags))
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }
        // The record body is exactly one Int32, which is stored in MapperValues.
        mapperFlags.MapperValues = reader.ReadInt32();
    }

    public override void SelectObjectHandle(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetMapperFlags wmfSetMapperFlags = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetMapperFlags;
        // A failed as cast leaves null, so any other type throws before anything is written.
        if (wmfSetMapperFlags == null)
        {
            throw new ArgumentException(base.GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }
        // Writes back the same single Int32 that ProcessRecord reads.
        writer.WriteInt32(wmfSetMapperFlags.MapperValues);
    }
}

using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

/// <summary>
/// Specifies clipping region for the playback device context to be combination of current clipping path and specified combining operation;
/// </summary>
internal sealed class EmfSelectClipPathCodec : EmfRecordHandlerBase
{
    /// <summary>
    /// The record body is one 32-bit integer, the region mode. The incoming base record is replaced
    /// by the typed record built from it.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext player)
    {
        var selectClipPath = new EmfSelectClipPath(record)
        {
            RegionMode = (EmfRegionMode)reader.ReadInt32()
        };
        record = selectClipPath;
        return true;
    }

    /// <summary>
    /// Writes only the region mode, in the same 32-bit form that ReadRecord reads. The record
    /// passed in is expected to be an EmfSelectClipPath.
    /// </summary>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder player)
    {
        EmfSelectClipPath emfSelectClipPath = record as EmfSelectClipPath;
        writer.Write((int)emfSelectClipPath.RegionMode);
    }
}

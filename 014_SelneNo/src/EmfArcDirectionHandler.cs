using System;
using System.IO;

using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.Emf.Consts;

#region Class EmfArcDirectionHandler

/// <summary>
/// Enhanced Metafile Record for a SetArcDirection.
/// </summary>
internal sealed class EmfArcDirectionHandler : EmfRecordHandler2
{
    public EmfArcDirectionHandler()
    {
    }

    /// <summary>
    /// Reads the record of the Enhanced Metafile.
    /// </summary>
	/// <returns>True if success.</returns>
    public override bool ReadRecord(ref EmfRecord currentRecord, BinaryReader reader, EmfPlusObjectState context)
    {
        EmfSetArcDirection SetArcDirectionRecord = new EmfSetArcDirection(currentRecord);

        // The direction is read as a 32-bit integer and cast without checking that it is a defined
        // value.
        SetArcDirectionRecord.ArcDirection = (EmfArcDirection)reader.ReadInt32();

        currentRecord = SetArcDirectionRecord;

        return true;
    }

    /// <summary>
    /// Writes the record of the Enhanced Metafile.
    /// </summary>
    public override void WriteRecord(EmfRecord currentRecord, BinaryWriter writer, RecordWriteContext context)
    {
        // The record must be an EmfSetArcDirection; any other type gives null here and fails on
        // the next line.
        EmfSetArcDirection SetArcDirectionRecord = currentRecord as EmfSetArcDirection;

        // Written as a 32-bit integer, mirroring ReadRecord.
        writer.Write((Int32)(SetArcDirectionRecord.ArcDirection));

    }
}

#endregion

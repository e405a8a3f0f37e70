/*
 * One OLE object entry of kind WordX. It holds the ProgId in the inherited dqns, the source full
 * name and item, package data, an auto-update flag and a payload chunk. It is built either from an
 * OleFormat plus raw data or by reading a NameRecord and the fields after it. cguh(writer) writes
 * them back in the order the reading constructor consumes them.
 */
using System.IO;

/// <summary>
/// A saveable ole object.
/// </summary>
internal sealed class OleObjectRecord : qou
{
    private readonly string mSourceFullName;

    private readonly string mSourceItem;

    private readonly string mPackageData;

    private readonly bool mAutoUpdate;

    private readonly ChunkBase mPayload;

    /// <summary>
    /// Package data stays null on this path; with no data the payload is a HeaderSection, otherwise
    /// a DataChunk over the bytes.
    /// </summary>
    internal OleObjectRecord(ZenbeMex.Drawing.OleFormat oleFormat, byte[] data)
    {
        dqns = oleFormat.ProgId;
        mSourceFullName = oleFormat.SourceFullName;
        mSourceItem = oleFormat.SourceItem;
        mAutoUpdate = oleFormat.AutoUpdate;
        ChunkBase payload;
        if (data == null)
            payload = new HeaderSection();
        else
            payload = new DataChunk(data);
        mPayload = payload;
    }

    internal OleObjectRecord(NameRecord record, BinaryReader reader)
    {
        dqns = record.GetPrimaryName();
        mSourceFullName = record.GetSecondaryName();
        mSourceItem = record.GetTertiaryName();
        mPackageData = OleEmbedding.ReadLengthPrefixedString(reader);
        reader.ReadInt32();
        int autoLoad = reader.ReadInt32();
        // Only an AutoLoad of 0 means auto-update; writing stores 0 or 2, so a read value of 1
        // comes back as 2 after a round trip.
        mAutoUpdate = autoLoad == 0;
        mPayload = ChunkBase.caji(reader);
    }

    internal override void cguh(BinaryWriter writer)
    {
        NameRecord record = new NameRecord(EntryKind3.WordX, dqns, mSourceFullName, mSourceItem);
        record.Write(writer);
        OleEmbedding.WriteOptionalString(writer, mPackageData);
        // 4 reserved bytes always fixed value
        writer.Write(0);
        // AutoLoad (4-bytes)
        writer.Write(mAutoUpdate ? 0 : 2);
        mPayload.Save(writer);
    }

    internal override EntryKind3 cguh()
    {
        return EntryKind3.WordX;
    }

    internal string GetSourceFullName()
    {
        return mSourceFullName;
    }

    internal string GetSourceItem()
    {
        return mSourceItem;
    }

    internal string GetPackageData()
    {
        return mPackageData;
    }

    internal bool GetAutoUpdate()
    {
        return mAutoUpdate;
    }

    internal ChunkBase GetPayload()
    {
        return mPayload;
    }
}

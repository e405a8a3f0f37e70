/*
 * Reads and writes the palette-entries record of a WMF stream. Both directions use the same
 * layout: a 16-bit start index, a 16-bit entry count, and then that many 32-bit entries. The read
 * and write steps must therefore stay in the same order.
 */
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;
using System;

using SelneNo.FileFormats.Wmf.Handlers;
using SelneNo.FileFormats.Wmf.MetaFileInformation;

#nullable enable

internal sealed class SetPaletteEntriesHandler : WmfRecordHandler
{
    public SetPaletteEntriesHandler()
    {
    }

    public override void ProcessRecord(WmfObject metaObject, BinaryStreamReader dataReader, WmfRecord recordData)
    {
        var setPalletEntriesObject = metaObject as WmfSetPalentries;
        if (!(metaObject is WmfSetPalentries))
        {
            throw new ArgumentException(GetType().Name + " can not set data for an instance of type" + metaObject.GetType().Name);
        }

        setPalletEntriesObject.Start = dataReader.ReadUInt16();
        int length = dataReader.ReadUInt16();
        // The count read just before sets how many 32-bit values are taken, so a count of 3 reads
        // 12 bytes.
        setPalletEntriesObject.LogPalette.PaletteArgb32Entries = dataReader.ReadInt32Array(length);
    }

    public override void SelectObjectHandle(WmfObject metaObject, WmfWriter dataWriter)
    {
        var setPalEntriesObject = metaObject as WmfSetPalentries;
        if (setPalEntriesObject == null)
        {
            throw new ArgumentException(GetType().Name + " can not retrieve data needed to write an object of type" + metaObject.GetType().Name);
        }

        // Writing needs the entry array, because its length becomes the count field.
        if (setPalEntriesObject.LogPalette.PaletteArgb32Entries == null)
        {
            throw new ArgumentException("setPalEntriesObject.LogPalette.PaletteEntries");
        }

        dataWriter.WriteUInt16(setPalEntriesObject.Start);
        dataWriter.WriteUInt16(setPalEntriesObject.LogPalette.PaletteArgb32Entries.Length);
        dataWriter.WriteInt32Array(setPalEntriesObject.LogPalette.PaletteArgb32Entries);
    }
}

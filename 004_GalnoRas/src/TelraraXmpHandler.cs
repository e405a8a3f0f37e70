/*
 * Reads and replaces an XMP packet held as a record in the active stream. Every lookup rereads all
 * records from the start through TelraraReader, so nothing is cached between calls. The XMP record
 * is the first record that is an ObjectWriter. SetXmpPacket passes any old record's end position
 * and size to GetConverter().arhc, then appends a new ObjectWriter through EntryWriter.
 */
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Standards.Xmp;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class TelraraXmpHandler : ByteOrderedReader, IXmpHolder
{
    public TelraraPackage GetTelraraPackage()
    {
        return this.CreateBuilder().BuildPackage();
    }

    public XmpPacketWrapper XmpPacket()
    {
        String xmp = this.CreateBuilder().FindFirstTitle();
        // Null or empty text yields null without being parsed.
        if (String.IsNullOrEmpty(xmp))
        {
            return null;
        }

        XmpPacketLoader loader = new XmpPacketLoader(xmp);
        return loader.GetPacketWrapper();
    }

    public Boolean HasXmpPacket()
    {
        return this.FindXmpRecord() != null;
    }

    /// <summary>
    /// Both paths return true. When a record exists, this first makes the same arhc call as
    /// SetXmpPacket.
    /// </summary>
    public Boolean IsXmpDirty()
    {
        ObjectWriter record = this.FindXmpRecord();
        if (record == null)
        {
            return true;
        }

        this.GetConverter().arhc(this.ActiveStream(), record.GetSize() + record.GetOffset(), record.GetSize());
        return true;
    }

    public void SetXmpPacket(XmpPacketWrapper packet)
    {
        String xmp = packet.GetXmpRepresentation();
        ObjectWriter record = this.FindXmpRecord();
        if (record != null)
        {
            // The end position is size plus offset. A record at offset 100 with size 40 passes 140
            // and 40.
            this.GetConverter().arhc(this.ActiveStream(), record.GetSize() + record.GetOffset(), record.GetSize());
        }

        ObjectWriter newRecord = new ObjectWriter(xmp);
        // The new record's size is set to the stream's current length before it is written.
        newRecord.SetSize(this.ActiveStream().Length);
        record = newRecord;
        new EntryWriter(this.ActiveStream()).WriteTo(record);
    }

    private List<BinaryRecord2> ReadRecords()
    {
        // Rewinds so parsing always starts at offset 0, wherever earlier reads or writes left the
        // position.
        this.ActiveStream().Seek(0, SeekOrigin.Begin);
        TelraraReader reader = new TelraraReader(this.ActiveStream());
        List<BinaryRecord2> records = reader.aesh();
        return records;
    }

    private TelraraMetadataBuilder CreateBuilder()
    {
        return new TelraraMetadataBuilder(this.ReadRecords());
    }

    private ObjectWriter FindXmpRecord()
    {
        List<BinaryRecord2> records = this.ReadRecords();
        return records.Find(delegate(BinaryRecord2 record)
        {
            return record is ObjectWriter;
        }
        ) as ObjectWriter;
    }
}

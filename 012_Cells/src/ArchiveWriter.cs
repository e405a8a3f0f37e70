using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Text;
/// <summary>
/// Assembles the container in memory: layout fields, header fields, records, then text, zero-padded
/// to a multiple of four bytes.
/// </summary>
internal sealed class ArchiveWriter : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal FileHeader Header;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ImageLayout Layout;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly BlobStore recordStore;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MemoryStream textStream;

    /// <summary>
    /// The constructor presets the header defaults. The text stream and record store created here
    /// are released by Dispose.
    /// </summary>
    public ArchiveWriter()
    {
        textStream = new MemoryStream();
        Layout = new ImageLayout();
        Layout.Version = 1;
        Header = new FileHeader();
        Header.Signature = 1297039945u;
        Header.btyf = 264u;
        Header.btyg = 2u;
        Header.btyz = CodePage.Utf8;
        Header.btzb = 8u;
        Header.btyk = 8u;
        Header.btyo = uint.MaxValue;
        Header.btzx = MachineType.ExtendedHeader;
        recordStore = new BlobStore();
    }

    public uint GetLayoutOffset()
    {
        ArchiveWriter writer = this;
        return writer.Layout.bbzu;
    }

    public void SetLayoutOffset(uint value)
    {
        Layout.bbzu = value;
    }

    public void SetLayoutVersion(ushort value)
    {
        Layout.Version = value;
    }

    public void SetPrimaryOffset(uint value)
    {
        Header.buan = value;
    }

    public void SetSecondaryOffset(uint value)
    {
        Header.buao = value;
    }

    public void SetTableSize(uint value)
    {
        Header.btyq = value;
    }

    public void SetTableCount(uint value)
    {
        Header.btyp = value;
    }

    public uint GetHeaderSize()
    {
        ArchiveWriter writer = this;
        return writer.Header.btzs;
    }

    public void SetHeaderSize(uint value)
    {
        Header.btzs = value;
    }

    public void SetRecordCount(uint value)
    {
        Header.btzc = value;
    }

    public void SetChecksum(uint value)
    {
        Header.btzm = value;
    }

    public void SetMajorVersion(ushort value)
    {
        Layout.bbzv = value;
    }

    public void SetMinorVersion(ushort value)
    {
        Layout.bbzw = value;
    }

    public Stream BuildPayload()
    {
        MemoryStream records = recordStore.bdat();
        uint recordsLength = (uint)records.Length;
        // Text starts right after the fixed fields and the records. This assumes the field writes
        // below take exactly 280 bytes, so adding, removing or widening a field write means
        // changing this constant.
        uint textOffset = 280 + recordsLength;
        uint textLength = (uint)textStream.Length;
        uint totalLength = textOffset + textLength;
        // Counts the bytes up to the next multiple of four, e.g. a total of 1030 gives (0 - 1030)
        // & 3 = 2, and 1032 gives 0.
        uint padding = (uint)(0L - (long)totalLength & 3L);
        Header.btzn = textOffset;
        Header.btzo = textLength;
        // A fresh random id is drawn on every call, so two builds of the same content differ in
        // these four bytes.
        byte[] idBytes = new byte[4];
        CellNameParser.axbv.NextBytes(idBytes);
        Header.btza = BitConverter.ToUInt32(idBytes, 0);
        MemoryStream output = new MemoryStream();
        BinaryStreamWriter writer = new BinaryStreamWriter(output);
        // The write order here is the file layout. Reordering these lines moves fields and breaks
        // the 280-byte offset assumption.
        writer.cath(Layout.Version);
        writer.cath(Layout.bbzt);
        writer.cath(Layout.bbzu);
        writer.cath(Layout.bbzv);
        writer.cath(Layout.bbzw);
        writer.cath(Layout.bbzx);
        writer.cath(Layout.bbzy);
        writer.cath(Header.Signature);
        writer.cath(Header.btyf);
        // A literal is written here, so changing Header.btyg has no effect on the output.
        writer.cath(2u);
        writer.cath((uint)Header.btyz);
        writer.cath(Header.btza);
        writer.cath(Header.btzb);
        writer.cath(Header.btzc);
        writer.cath(Header.btzd);
        writer.cath(Header.btze);
        writer.cath(Header.btzf);
        writer.cath(Header.btzg);
        writer.cath(Header.btzh);
        writer.cath(Header.btzi);
        writer.cath(Header.btzj);
        writer.cath(Header.btzk);
        writer.cath(Header.btzl);
        writer.cath(Header.btzm);
        writer.cath(Header.btzn);
        writer.cath(Header.btzo);
        writer.cath(Header.btzp);
        writer.cath(Header.btzq);
        writer.cath(Header.btzr);
        writer.cath(Header.btyk);
        writer.cath(Header.btzs);
        writer.cath(Header.btzt);
        writer.cath(Header.btzu);
        writer.cath(Header.btzv);
        writer.cath(Header.btzw);
        writer.cath((uint)Header.btzx);
        writer.cath(Header.btzy);
        writer.cath(Header.btzz);
        writer.cath(Header.buaa);
        writer.cath(Header.buab);
        writer.cath(Header.buac);
        writer.cath(Header.buad);
        writer.cath(Header.buae);
        writer.cath(Header.buaf);
        writer.cath(Header.buag);
        writer.cath(Header.buah);
        writer.cath(Header.buai);
        writer.cath(Header.buaj);
        writer.cath(Header.buak);
        writer.cath(Header.bual);
        writer.cath(Header.buam);
        writer.cath(Header.buan);
        writer.cath(Header.buao);
        writer.cath(Header.buap);
        writer.cath(Header.buaq);
        writer.cath(Header.buar);
        writer.cath(Header.buas);
        writer.cath(Header.buat);
        writer.cath(Header.buau);
        writer.cath(Header.buav);
        writer.cath(Header.buaw);
        writer.cath(Header.buax);
        writer.cath(Header.buay);
        writer.cath((uint)Header.buaz);
        writer.cath(Header.btyo);
        writer.cath(Header.btyp);
        writer.cath(Header.btyq);
        writer.cath(Header.buba);
        writer.cath(Header.btyr);
        writer.cath(Header.bubc);
        writer.cath(Header.bubd);
        writer.cath(Header.bube);
        writer.cath(Header.bubf);
        ByteArrays.bclx(records, output);
        ByteArrays.bclx(textStream, output);
        for (int i = 0; i < padding; i++)
        {
            output.WriteByte(0);
        }
        // Rewound so the caller can read from the start without seeking.
        output.Position = 0L;
        return output;
    }

    public void WriteHeader(Stream stream, FileHeader header)
    {
        BinaryStreamWriter writer = new BinaryStreamWriter(stream);
        // Fields go out in a fixed order that differs from BuildPayload. The btyq/btyp and
        // btyv/btyu pairs are swapped relative to their declaration-style order, so keep them as
        // they are.
        writer.catg((int)header.btyc);
        writer.cath(header.btyb);
        writer.cath(header.btyf);
        writer.cath(header.btyg);
        writer.cath(header.btyh);
        writer.cath(header.btyi);
        writer.cath(header.btyj);
        writer.cath(header.btyl);
        writer.cath(header.btym);
        writer.cath(header.btyn);
        writer.cath(header.btyo);
        writer.cath(header.btyq);
        writer.cath(header.btyp);
        writer.cath(header.btyr);
        writer.cath(header.btys);
        writer.cath(header.btyt);
        writer.cath(header.btyv);
        writer.cath(header.btyu);
        writer.cath(header.btye);
        byte[] bytes = Encoding.UTF8.GetBytes(header.btya);
        writer.cath(bytes, 0, bytes.Length);
        // The extended block is written only when bit 0x40 of btyl is set and a table set is
        // present. If either condition fails it is silently omitted.
        if ((header.btyl & 0x40) > 0)
        {
            if (header.bubg != null)
            {
                WriteExtendedHeader(writer, header.bubg);
            }
        }
        writer.cath();
    }

    /// <summary>
    /// Two passes over the same tables. The first sums the block size, the second writes it, so
    /// both passes must enumerate the same entries in the same order.
    /// </summary>
    private void WriteExtendedHeader(BinaryStreamWriter writer, TableSet tables)
    {
        // 12 covers the three leading words: tag, total size and entry count.
        int size = 12;
        foreach (DictionaryEntry entry in tables.bymn)
        {
            string value = (string)entry.Value;
            size = size + 8 + Encoding.UTF8.GetByteCount(value);
        }
        foreach (DictionaryEntry entry in tables.bymm)
        {
            _ = entry;
            size += 12;
        }
        foreach (DictionaryEntry entry in tables.bymo)
        {
            string text = (string)entry.Value;
            // Each pair of hex digits becomes one byte, e.g. "AB12" gives 2 bytes and an entry
            // length of 10. With an odd length the last digit is dropped in both passes.
            size = size + 8 + text.Length / 2;
        }
        writer.cath(1163416648u);
        writer.cath((uint)size);
        writer.cath((uint)(tables.bymn.Count + tables.bymm.Count + tables.bymo.Count));
        foreach (DictionaryEntry entry in tables.bymn)
        {
            int key = (int)entry.Key;
            string text = (string)entry.Value;
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            writer.cath((uint)key);
            writer.cath((uint)(8 + bytes.Length));
            writer.cath(bytes, 0, bytes.Length);
        }
        foreach (DictionaryEntry entry in tables.bymm)
        {
            int key = (int)entry.Key;
            long number = (long)entry.Value;
            writer.cath((uint)key);
            writer.cath(12u);
            // The long value is truncated to its low 32 bits, which matches the fixed 12-byte
            // entry size counted above.
            writer.cath((uint)number);
        }
        foreach (DictionaryEntry entry in tables.bymo)
        {
            int key = (int)entry.Key;
            string hex = (string)entry.Value;
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)Converter.aull(hex.Substring(i * 2, 2));
            }
            writer.cath((uint)key);
            writer.cath((uint)(8 + data.Length));
            writer.cath(data, 0, data.Length);
        }
    }

    public void AddIndexedRecord(RecordTarget record, uint index)
    {
        recordStore.bdas(record, index);
    }

    public void AddNamedRecord(RecordTarget record, string name)
    {
        recordStore.bdas(record, name);
    }

    public void WriteString(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        textStream.Write(bytes, 0, bytes.Length);
        // The stream is rewound after each append.
        textStream.Position = 0L;
    }

    public void Dispose()
    {
        textStream.Dispose();
        recordStore.Dispose();
    }
}

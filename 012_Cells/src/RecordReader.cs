/*
 * Reads one external-link definition from a stream of typed binary records and stores the results
 * in a NameDefinition. Read loops over records: each Fill call yields a record type, handled types
 * take their body with ReadRemaining, and other types are skipped by reading a 32-bit length.
 * Link-target, sheet-name and external-name records are handled in their own methods, and
 * cached-cell blocks run a nested loop of value records. The current type, length and body are
 * kept in shared fields and overwritten by each record.
 */
using System;

internal sealed class RecordReader
{
    private NameDefinition definition;

    private ByteSource source;

    private PageLoader3 loader;

    private int recordType;

    private int recordLength;

    private byte[] data;

    private System.Collections.Hashtable files;

    internal RecordReader(PageLoader3 loader, NameDefinition definition)
    {
        this.loader = loader;
        this.definition = definition;
    }

    /// <summary>
    /// Reading stops at type 0x24C, or when a cached-cell block ends with a zero type and zero
    /// length. A block that ends with its own end record lets the outer loop go on.
    /// </summary>
    internal void Read(ByteSource source, System.Collections.Hashtable files)
    {
        this.source = source;
        this.files = files;
        while (true)
        {
            this.recordType = this.source.Fill();
            switch (this.recordType)
            {
                case 0x168:
                    this.ReadLinkTarget();
                    continue;
                case 0x167:
                    this.ReadSheetNames();
                    continue;
                case 0x16B:
                    if (!this.ReadCachedCells())
                    {
                        continue;
                    }
                    return;
                case 0x241:
                    this.ReadExternalName();
                    continue;
                case 0x24C:
                    return;
            }
            this.recordLength = this.source.ReadInt32();
            this.source.Skip(this.recordLength);
        }
    }

    /// <summary>
    /// The reference is added to the definition before its sub-records are read, so the later calls
    /// update an object the definition already holds. The loop ends at type 587, after skipping one
    /// byte.
    /// </summary>
    private void ReadExternalName()
    {
        this.data = this.source.ReadRemaining();
        CellReference3 reference = new CellReference3(this.definition);
        reference.apdn(BinaryCodec.ReadBoundedString(this.data, 0));
        this.definition.aofu().Add(reference);
        while (true)
        {
            this.recordType = this.source.Fill();
            switch (this.recordType)
            {
                case 587:
                    this.source.Skip(1);
                    return;
                case 585:
                    this.data = this.source.ReadRemaining();
                    // Bodies of 4 bytes or fewer are ignored, and a longer body is copied whole
                    // into a new array.
                    if (this.data.Length > 4)
                    {
                        int num = this.data.Length;
                        reference.apdo(new byte[num]);
                        System.Array.Copy(this.data, 0, reference.apdu(), 0, num);
                    }
                    continue;
                case 586:
                    this.data = this.source.ReadRemaining();
                    // For OLE links only the low 5 bits are kept, so 0x0123 becomes 3. The 32-bit
                    // value at offset 2 is applied in every case.
                    if (this.definition.aofs() == LinkKind.OLELink)
                    {
                        reference.apdn((ushort)(BitConverter.ToUInt16(this.data, 0) & 31));
                    }
                    else
                    {
                        reference.apdn(BitConverter.ToUInt16(this.data, 0));
                    }
                    reference.apdn(BitConverter.ToInt32(this.data, 2));
                    continue;
            }
            this.recordLength = this.source.ReadInt32();
            this.source.Skip(this.recordLength);
        }
    }

    /// <summary>
    /// The body starts with a 32-bit value that selects the styles object, and bit 0 of byte 4 sets
    /// its nbw flag. Value records write into the entry chosen by the last 0x16E record, so a value
    /// record must come after one.
    /// </summary>
    private bool ReadCachedCells()
    {
        this.data = this.source.ReadRemaining();
        int left = BitConverter.ToInt32(this.data, 0);
        bool nbw = (this.data[4] & 1) != 0;
        CellRangeStyles styles = this.definition.aoft(left);
        styles.nbw = nbw;
        IndexEntry entry = null;
        while (true)
        {
            this.recordType = this.source.Fill();
            switch (this.recordType)
            {
                case 0x16C:
                    this.source.Skip(1);
                    return false;
                case 0x16E:
                    this.data = this.source.ReadRemaining();
                    int cell = BitConverter.ToInt32(this.data, 0);
                    entry = styles.ncb(cell);
                    continue;
                case 0x16F:
                    this.ReadBlank(entry);
                    continue;
                case 0x170:
                    this.ReadNumber(entry);
                    continue;
                case 0x171:
                    this.ReadBoolean(entry);
                    continue;
                case 0x172:
                    this.ReadError(entry);
                    continue;
                case 0x173:
                    this.ReadString(entry);
                    continue;
            }
            this.recordLength = this.source.ReadInt32();
            // A record with type 0 and length 0 ends the block and returns true, which stops Read
            // altogether.
            if (this.recordType == 0 && this.recordLength == 0)
            {
                return true;
            }
            this.source.Skip(this.recordLength);
        }
    }

    /// <summary>
    /// Every value record has the same layout: a 32-bit index at offset 0 and the payload from
    /// offset 4.
    /// </summary>
    private void ReadBlank(IndexEntry entry)
    {
        this.data = this.source.ReadRemaining();
        int b = BitConverter.ToInt32(this.data, 0);
        entry.acbp(b, EncodingKind.aaak, null);
    }

    private void ReadNumber(IndexEntry entry)
    {
        this.data = this.source.ReadRemaining();
        int b = BitConverter.ToInt32(this.data, 0);
        double value = BitConverter.ToDouble(this.data, 4);
        entry.acbp(b, EncodingKind.aaag, value);
    }

    private void ReadBoolean(IndexEntry entry)
    {
        this.data = this.source.ReadRemaining();
        int b = BitConverter.ToInt32(this.data, 0);
        // Only a byte equal to 1 counts as true; any other value gives false.
        bool value = this.data[4] == 1;
        entry.acbp(b, EncodingKind.aaaj, value);
    }

    private void ReadError(IndexEntry entry)
    {
        this.data = this.source.ReadRemaining();
        int b = BitConverter.ToInt32(this.data, 0);
        byte bErrNum = this.data[4];
        entry.acbp(b, EncodingKind.aaai, ValueConverter.ByteToObject(bErrNum));
    }

    private void ReadString(IndexEntry entry)
    {
        this.data = this.source.ReadRemaining();
        int b = BitConverter.ToInt32(this.data, 0);
        string text = BinaryCodec.ReadBoundedString(this.data, 4);
        // When no string can be read, the cell is left without a value.
        if (text == null)
        {
            return;
        }
        entry.acbp(b, EncodingKind.aaah, text);
    }

    private void ReadSheetNames()
    {
        this.data = this.source.ReadRemaining();
        int num = BitConverter.ToInt32(this.data, 0);
        int num2 = 4;
        // The count may not exceed the number of bytes after the 4-byte count, so a 20-byte body
        // allows up to 16 names. A negative count or a larger one throws FormulaException.
        if (num < 0 || num > this.data.Length - num2)
        {
            throw new FormulaException(ErrorKind.InvalidData, "Invalid sheet name count.");
        }
        string[] array = new string[num];
        for (int i = 0; i < num; i++)
        {
            // ReadString advances num2 past each name, so the names are read one after another.
            array[i] = BinaryCodec.ReadString(this.data, ref num2);
        }
        this.definition.aofs(array);
    }

    private void ReadLinkTarget()
    {
        this.data = this.source.ReadRemaining();
        // Two strings are read from offset 2 onward before the kind byte at offset 0 is checked,
        // and other kind values are ignored.
        int num = 2;
        string text = BinaryCodec.ReadString(this.data, ref num);
        string text2 = BinaryCodec.ReadString(this.data, ref num);
        switch (this.data[0])
        {
            case 0:
            {
                this.definition.aofs(LinkKind.External);
                if (this.files != null)
                {
                    // The first string is the key into the file table. The entry's full path is
                    // percent-unescaped and stored together with the entry's directory.
                    FileEntry fileEntry = (FileEntry)this.files[text];
                    text = fileEntry.FullPath;
                    text = UriPathEncoder.UnescapePercent(text);
                    this.definition.aofx(text, fileEntry.Directory);
                    return;
                }
                this.definition.aofx(StringPool.Lookup(-187908482), StringPool.Lookup(-187803658));
                return;
            }
            case 1:
                this.definition.aofs(LinkKind.DDELink);
                this.definition.aoft(text, text2);
                return;
            case 2:
                this.definition.aofs(LinkKind.OLELink);
                // The file table is used only when passed, and then the key must be present;
                // without it the raw target string is kept.
                if (this.files != null)
                {
                    text = ((FileEntry)this.files[text]).FullPath;
                    text = UriPathEncoder.UnescapePercent(text);
                }
                // The arguments are passed in the reverse order from the DDE case, with the second
                // string first.
                this.definition.aoft(text2, text);
                return;
            default:
                return;
        }
    }
}

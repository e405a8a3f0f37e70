/*
 * Reads an sfnt font's header and table records from a binary reader and reports whether the table
 * directory is valid. Load reads the header, starting at the reader's current position, and then
 * one record per declared table, keyed by tag. Validate turns a false result from Load into an
 * InvalidOperationException.
 */
using System.IO;

internal sealed class SfntValidator
{
    private readonly BinaryStreamReader2 reader;
    private OpenTypeHeader header;
    private FieldDictionary<RecordHeader3> tables;
    public SfntValidator(BinaryStreamReader2 reader)
    {
        this.reader = reader;
    }
    public SfntValidator(System.IO.Stream stream)
    {
        this.reader = new BinaryStreamReader2(stream);
    }
    public void Validate()
    {
        if (!this.Load())
        {
            throw new System.InvalidOperationException("The sfnt file is not valid.");
        }
    }
    public bool Load()
    {
        this.header = OpenTypeHeader.Read(this.reader);
        if (!this.GetTableDirectory().IsValid())
        {
            return false;
        }
        // Each successful Load builds a fresh dictionary; GetTables stays null until the first
        // Load whose header passes the validity check.
        this.tables = new FieldDictionary<RecordHeader3>();
        for (int i = 0; i < this.GetTableDirectory().GetNumTables(); i = i + 1)
        {
            // Records are read back to back right after the header, one for each table the header
            // counts.
            var record = RecordHeader3.Read(this.reader);
            this.GetTables().Add(record.Tag, record);
        }
        return true;
    }
    public BinaryStreamReader2 GetReader()
    {
        return this.reader;
    }
    public System.IO.Stream GetStream()
    {
        return this.reader.BaseStream;
    }
    public OpenTypeHeader GetTableDirectory()
    {
        return this.header;
    }
    public FieldDictionary<RecordHeader3> GetTables()
    {
        return this.tables;
    }
}

/*
 * Reads DocumentInfo records for a binary table and stores each into an EmptyCollection by object
 * id and index. Bind must run first: it sets that collection and then starts
 * BinaryTableLoader.ReadTable with this reader as the per-record callback.
 */
using System.IO;

internal sealed class ExtendedDataReader : RtfOleContentAndPictureReader, IBinaryReadable
{
    private readonly CompatSettings _context;
    private EmptyCollection _operations;
    internal static bool Processing;

    internal ExtendedDataReader(BinaryReader input, CompatSettings ctx) : base(input)
    {
        _context = ctx;
    }

    internal void Bind(EmptyCollection op)
    {
        _operations = op;
        BinaryTableLoader.ReadTable(GetReader(), GetRecordCount(), this);
    }

    void IBinaryReadable.Deserialize(BinaryReader reader, int ojid, int index)
    {
        var ctx = new ReadContext(reader, _context);
        var pos = reader.BaseStream.Position;
        try
        {
            object value;
            if (ctx.LinkId != 0)
            {
                // Links count in two-byte units from GetOffset(), so LinkId 5 seeks to GetOffset()
                // + 10.
                long offset = GetOffset() + ctx.LinkId * 2;
                reader.BaseStream.Seek(offset, SeekOrigin.Begin);
                value = DocumentInfo.Read(reader, true, _context);
            }
            else
            {
                value = new DocumentInfo();
            }
            _operations.AssignObject(ojid, index, value);
        }
        finally
        {
            // Restores the record's start position even after an exception, so the table loader's
            // position is undisturbed.
            reader.BaseStream.Seek(pos, SeekOrigin.Begin);
        }
    }
}

/// <summary>
/// Writes a zero through WriteUInt8, then big-endian 16-bit entries of the table's input table,
/// with the count taken from the root layer's cwrq.
/// </summary>
internal sealed class ValueColumnSerializer : ChildSerializerBase
{
    private ColorLookupTable2 _table;
    private RenderContext2 _context;
    private BigEndianWriter _writer;

    public ValueColumnSerializer(RenderContext2 context, ColorLookupTable2 table, BigEndianWriter writer)
    {
        this._table = table;
        this._context = context;
        this._writer = writer;
    }

    public void WriteValues()
    {
        this._writer.WriteUInt8(0);
        // Only indices 1 to count-1 are written, never index 0; a count of 1 or less leaves only
        // the zero.
        for (int count = this._context.GetRootLayer().cwrq(), i = 1; i < count; i++)
        {
            this._writer.WriteUInt16BigEndian(this._table.GetInputTable()[i]);
        }
    }
}

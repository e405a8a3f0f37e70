/*
 * Writes a list of entries as two streams. Each ApplyItem registers the item and writes its id to
 * the main stream, together with the current length of a separate in-memory offsets stream.
 * Callers write each entry's own data into that offsets stream through Context. BeforeWrite
 * appends the collected offsets data after the main data and records where it starts. WriteBody
 * then emits the entry count and that start position as attributes.
 */
using System.IO;

internal sealed class IndexedEntryWriter : StreamBlockWriter, RenderContext3
{
    private int mSize;
    private int mOffsetsStreamPosition;
    private readonly DimensionFormatter stream;
    private readonly MemoryStream offsetsStream;
    private readonly DimensionFormatter offsets;

    public IndexedEntryWriter(ExportContext6 parent) : base(parent)
    {
        stream = new DimensionFormatter(this.GetStream());
        offsetsStream = new MemoryStream();
        offsets = new DimensionFormatter(offsetsStream);
    }

    protected override void BeforeWrite()
    {
        stream.Flush();

        mOffsetsStreamPosition = (int)GetStream().Position;
        GetStream().Write(offsetsStream.GetBuffer(), 0, (int)offsetsStream.Length);
    }

    internal override void WriteBody(ElementWriter2 dict)
    {
        dict.WriteAttribute(StringTable.GetString(1247094334), StringTable.GetString(1247214489));
        dict.WriteAttribute(StringTable.GetString(1247087229), mSize);
        dict.WriteAttribute(StringTable.GetString(1247214475), mOffsetsStreamPosition);
    }

    public int GetEntryCount()
    {
        return mSize;
    }

    public void ApplyItem(ElementBase3 item)
    {
        this.GetExportContext().GetSharedState().RegisterEntry(item.GetId(), GetId(), mSize);

        stream.WriteValue(item.GetId());
        stream.NewLine();
        // Flushing first makes Position include everything buffered for earlier entries, so the
        // stored value is where this entry's data begins.
        offsets.Flush();
        stream.WriteValue((int)offsetsStream.Position);
        stream.NewLine();
        mSize++;
    }

    public void Commit()
    {
        offsets.Flush();
    }

    public void ApplyTarget(KeyStream target)
    {
    }

    public ElementWriter2 Context()
    {
        return offsets;
    }
}

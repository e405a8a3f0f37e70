/// <summary>
/// Passes items to an IndexedEntryWriter and, once the current writer holds 500 entries, flushes it
/// to the target context through dibz and starts a fresh one, so entries reach the target in
/// batches of at most 500. Finish flushes the last batch and clears the writer, so ApplyItem,
/// Commit and Context need a live writer and must come before it.
/// </summary>
internal sealed class ChunkedWriter : RenderContext3
{
    private readonly ExportContext6 exportContext;
    private readonly RenderContext3 target;
    private IndexedEntryWriter writer;

    public ChunkedWriter(ExportContext6 context, RenderContext3 targetContext)
    {
        exportContext = context;
        target = targetContext;
        writer = new IndexedEntryWriter(context);
    }

    public void ApplyItem(ElementBase3 item)
    {
        if (writer.GetEntryCount() >= 500)
        {
            Finish();
            writer = new IndexedEntryWriter(exportContext);
        }
        writer.ApplyItem(item);
    }

    public void Commit()
    {
        writer.Commit();
    }

    public void Finish()
    {
        writer.dibz(target);
        writer = null;
    }

    public void ApplyTarget(KeyStream keys)
    {
    }

    public ElementWriter2 Context()
    {
        return writer.Context();
    }
}

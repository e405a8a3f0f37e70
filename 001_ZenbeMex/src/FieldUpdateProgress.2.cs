/// <summary>
/// Counts updated and skipped fields for an optional callback. Each Mark call bumps a counter and
/// sets a pending flag; FlushPending sends a non-final notification only if something was marked
/// since the last flush, while NotifyFinished always sends a final one. Without a callback, counts
/// still grow but nothing is sent.
/// </summary>
internal sealed class FieldUpdateProgress
{
    private readonly object tag;

    private int updatedCount;
    private int skippedCount;
    private bool hasPending;

    private readonly ZenbeMex.Fields.IFieldUpdatingProgressCallback callback;

    internal FieldUpdateProgress(ZenbeMex.Fields.IFieldUpdatingProgressCallback callback, object tag)
    {
        this.tag = tag;
        this.callback = callback;
    }

    internal object GetTag()
    {
        return tag;
    }

    internal void FlushPending()
    {
        if (!hasPending)
        {
            return;
        }

        hasPending = false;
        Notify(false);
    }

    internal void MarkUpdated()
    {
        updatedCount++;
        hasPending = true;
    }

    internal void MarkSkipped()
    {
        skippedCount++;
        hasPending = true;
    }

    internal void NotifyFinished()
    {
        Notify(true);
    }

    private void Notify(bool finished)
    {
        if (callback == null)
        {
            return;
        }

        callback.Notify(new ZenbeMex.Fields.FieldUpdatingProgressArgs(updatedCount, skippedCount, finished));
    }
}

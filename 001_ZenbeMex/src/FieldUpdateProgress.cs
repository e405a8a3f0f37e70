/*
 * Counts updated and skipped fields and reports the totals to an optional callback. CountUpdate
 * and CountSkip only mark a report as pending. FlushPending sends a non-final report only when
 * something was counted since the last flush. NotifyFinal sends a final report whether or not
 * anything is pending, and leaves the pending flag as it is. Without a callback, reports are
 * dropped.
 */
using ZenbeMex.Fields;

internal sealed class FieldUpdateProgress
{
    private readonly object target;
    private int updatedCount;
    private int skippedCount;
    private bool pending;
    private readonly IFieldUpdatingProgressCallback callback;

    internal FieldUpdateProgress(IFieldUpdatingProgressCallback callback, object target)
    {
        this.target = target;
        this.callback = callback;
    }

    internal object GetTarget()
    {
        return this.target;
    }

    internal void FlushPending()
    {
        if (this.pending)
        {
            this.pending = false;
            this.Notify(false);
        }
    }

    internal void CountUpdate()
    {
        this.updatedCount++;
        this.pending = true;
    }

    internal void CountSkip()
    {
        this.skippedCount++;
        this.pending = true;
    }

    internal void NotifyFinal()
    {
        this.Notify(true);
    }

    private void Notify(bool isFinal)
    {
        if (this.callback != null)
        {
            this.callback.Notify(new FieldUpdatingProgressArgs(this.updatedCount, this.skippedCount, isFinal));
        }
    }
}

/*
 * Wraps another ISaveOptionsResolver and passes SaveHtml through, giving a MemoryUsageTracker the
 * output position before and after.
 */
using ZenbeMex.Saving;

internal sealed class SaveOutputDecorator : ISaveOptionsResolver
{
    private readonly ISaveOptionsResolver inner;

    internal SaveOutputDecorator(ISaveOptionsResolver inner)
    {
        this.inner = inner;
    }

    SaveOutputParameters ISaveOptionsResolver.SaveHtml(SaveContext context)
    {
        // Without an output stream no tracker is made; an exception from inner skips Report.
        MemoryUsageTracker tracker = context.outputStream == null ? null : new MemoryUsageTracker(context.outputStream.Position);
        SaveOutputParameters result = inner.SaveHtml(context);
        tracker?.Report(context.outputStream.Position);
        return result;
    }
}

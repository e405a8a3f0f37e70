/*
 * Passes each reported value directly to the callback given at construction, with no buffering or
 * filtering.
 */
using ProgressAction = System.Action<long>;

internal class ProgressReporter
{
    private readonly ProgressAction callback;
    public ProgressReporter(ProgressAction callback)
    {
        this.callback = callback;
    }
    public void Report(long value)
    {
        callback(value);
    }
}

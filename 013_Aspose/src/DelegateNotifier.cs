/*
 * Wraps a Callback2 delegate as an AsyncTask that hands the sink to the delegate when executed.
 */
using System;

internal sealed class DelegateNotifier : AsyncTask
{
    private readonly Callback2 handler;

    public DelegateNotifier(Callback2 callbackValue)
    {
        // A null callback is rejected here, so Execute can call the handler without a check.
        if (callbackValue == null)
        {
            throw new ArgumentNullException(StringTable.d(2013459145), StringTable.d(2013459132));
        }
        handler = callbackValue;
    }

    /// <summary>
    /// The task produces no value, so this always returns null.
    /// </summary>
    protected override object CurrentValue()
    {
        return null;
    }

    protected override void Execute(ILayoutSink sink)
    {
        handler(sink);
    }
}

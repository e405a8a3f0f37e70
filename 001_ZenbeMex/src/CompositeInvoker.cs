using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

/// <summary>
/// Runs every callback with the same captured exception, even after earlier callbacks throw. All
/// failures are thrown together as one AggregateException at the end.
/// </summary>
internal sealed class CompositeInvoker
{
    private readonly List<ErrorCallback> callbacks;
    private readonly Exception error;

    public CompositeInvoker(List<ErrorCallback> d, ExceptionDispatchInfo e)
    {
        callbacks = d;
        // A null dispatch info passes a null error to every handler.
        error = e?.SourceException;
    }

    public void InvokeAll()
    {
        int count = callbacks.Count;
        if (count == 0)
        {
            return;
        }
        // The list stays null unless a callback throws, so a run with no failures allocates
        // nothing.
        List<Exception> list = null;
        for (int index = 0; index < count; index++)
        {
            ErrorCallback d = callbacks[index];
            InvokeSafely(d, ref list);
        }
        if (list != null)
        {
            throw new AggregateException(list);
        }
    }

    private void InvokeSafely(ErrorCallback d, ref List<Exception> e)
    {
        try
        {
            d.Handler(error, d.State);
        }
        catch (Exception item)
        {
            if (e == null)
            {
                e = new List<Exception>();
            }
            e.Add(item);
        }
    }
}

/*
 * Runs every stored error callback, passing each the exception taken from an
 * ExceptionDispatchInfo, or null when none was given. InvokeAll calls the callbacks in list order
 * and collects anything they throw without stopping the rest. Afterwards it throws one
 * AggregateException holding every failure.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

internal sealed class CompositeInvoker
{
    private readonly List<ErrorCallback> callbacks;
    private readonly Exception error;

    public CompositeInvoker(List<ErrorCallback> callbackList, ExceptionDispatchInfo dispatchInfo)
    {
        callbacks = callbackList;
        error = dispatchInfo?.SourceException;
    }

    public void InvokeAll()
    {
        int count = callbacks.Count;
        if (count == 0)
        {
            return;
        }
        List<Exception> list = null;
        for (int index = 0; index < count; index++)
        {
            ErrorCallback callback = callbacks[index];
            InvokeSafely(callback, ref list);
        }
        if (list != null)
        {
            throw new AggregateException(list);
        }
    }

    /// <summary>
    /// The failure list is created only on the first exception, so a run with no failures allocates
    /// nothing and InvokeAll throws nothing.
    /// </summary>
    private void InvokeSafely(ErrorCallback callback, ref List<Exception> failures)
    {
        try
        {
            callback.Handler(error, callback.State);
        }
        catch (Exception item)
        {
            if (failures == null)
            {
                failures = new List<Exception>();
            }
            failures.Add(item);
        }
    }
}

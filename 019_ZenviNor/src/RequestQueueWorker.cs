/*
 * Moves records from an item source into a host controller and, once a RecordBase4 record arrives,
 * into a page view. When no requests are queued, it then finishes the view or hides the host.
 * Entities are offered to a shared queue, and IO errors are collected on the current export
 * request or rethrown.
 */
using System;
using System.IO;
using System.Threading;

internal class RequestQueueWorker : ReaderBase
{
    private readonly SyncQueue<ToleranceValue> queue;

    public RequestQueueWorker(ItemsSource source, SyncQueue<ToleranceValue> queue)
    {
        SetHost(new DocumentViewController(this));
        SetErrorLog(source);
        this.queue = queue;
    }

    internal SyncQueue<ToleranceValue> GetRequestQueue()
    {
        return this.queue;
    }

    public override void Reset2()
    {
        PageView pageView = null;
        try
        {
            // A completed export job needs no work, but the finally block still commits the host.
            if (GetErrorLog() is FileExportJob && ((FileExportJob)GetErrorLog()).GetIsCompleted())
            {
                return;
            }
            IBinaryRecord record;
            // Records are taken until one reports IsValid() true, and that record is not applied.
            while (!(record = GetErrorLog().GetItems().TakeNext()).IsValid())
            {
                // Once a page view exists, every later record goes to it, even records that are
                // not RecordBase4; a false TryApply ends the loop.
                if (record is RecordBase4 || pageView != null)
                {
                    if (pageView == null)
                    {
                        pageView = new PageView(this);
                    }
                    if (!pageView.TryApply(record))
                    {
                        break;
                    }
                    // Sleep(0) gives up the rest of the time slice between records.
                    Thread.Sleep(0);
                }
                else
                {
                    if (!GetHost().TryApply(record))
                    {
                        break;
                    }
                    Thread.Sleep(0);
                }
            }
            // Pending requests leave both the page view and the host as they are.
            if (GetRequestQueue().Count == 0)
            {
                if (pageView != null)
                {
                    pageView.Commit();
                }
                else
                {
                    GetHost().SetVisible(false);
                }
            }
        }
        catch (ThreadInterruptedException)
        {
        }
        catch (IOException ex)
        {
            OnError(ex);
        }
        finally
        {
            // The host is committed on every exit path, including the early return, swallowed
            // interruptions and IO errors passed to OnError.
            GetHost().Commit();
        }
    }

    internal override void OnError(Exception exception)
    {
        // Errors are dropped when the log is not a file export job.
        if (!(GetErrorLog() is FileExportJob))
        {
            return;
        }
        if (((FileExportJob)GetErrorLog()).GetCurrentRequest().__ne0e80df3808bc769f2b4ec75())
        {
            ((FileExportJob)GetErrorLog()).GetCurrentRequest().__nbd2ed00d3d04c232c080e98a().Add(exception);
            return;
        }
        throw exception;
    }

    internal override void ProcessNode(ToleranceValue entity)
    {
        try
        {
            GetRequestQueue().Offer(entity);
        }
        catch (ThreadInterruptedException ex)
        {
            throw new Exception(ResourceStrings2.GetString(-922806781), ex);
        }
    }
}

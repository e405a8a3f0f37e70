/*
 * TryParse runs a job that fills a command queue on a secondary thread and waits for it to finish.
 * Load turns the queue into a PltImage or throws. CanLoad accepts a stream only when parsing
 * succeeds and some command has GetIsEnabled false.
 */
using System;
using System.Globalization;
using System.Threading;
using ZenviNor;
using ZenviNor.FileFormats.Plt;

internal sealed class PltImageLoader : IImageLoader2
{
    static PltImageLoader()
    {
        HandlerRegistry2.RegisterEntry(1, 333, 3, 358071678);
    }

    public Image Load(StreamContainer stream, LoadOptions loadOptions)
    {
        HandlerRegistry2.DisposeStream<PltImage>(stream, 1);
        SyncQueue<ToleranceValue> commands;
        if (!this.TryParse(stream, out commands))
        {
            throw new Exception(ResourceStrings2.GetString(-923417968));
        }
        return new PltImage(commands.ToArray());
    }

    public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
    {
        bool flag;
        SyncQueue<ToleranceValue> commands;
        if (!this.TryParse(stream, out commands))
        {
            flag = false;
        }
        else
        {
            foreach (ToleranceValue command in commands)
            {
                if (!command.GetIsEnabled())
                {
                    return true;
                }
            }
            flag = false;
        }
        return flag;
    }

    private bool TryParse(StreamContainer stream, out SyncQueue<ToleranceValue> commands)
    {
        commands = new SyncQueue<ToleranceValue>();
        // The culture is restored in finally, so a change made during the read doesn't outlive the
        // call, even on an exception.
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        FileExportJob job = new FileExportJob();
        try
        {
            RequestQueueWorker parser = new RequestQueueWorker(job, commands);
            job.SetHandler(parser);
            FileExportJob.ExportRequest page = new FileExportJob.ExportRequest(stream.Stream, string.Empty);
            page.SetAnnotations(commands);
            job.ReadRequestWithAnnotations(page);
            // Join waits for the secondary thread, so commands and job state are complete before
            // they are read.
            job.GetSecondaryThread().Join();
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        // A non-empty label becomes the exception message. Success is reported when GetIsCompleted
        // is false.
        if (!string.IsNullOrEmpty(job.GetLabel()))
        {
            throw new Exception(job.GetLabel());
        }
        return !job.GetIsCompleted();
    }
}

/*
 * Reports document-loading progress to the progress callback from the load options. NotifyLoading
 * builds a stage weight table and a reader over the stream, wraps them in loading args and passes
 * them to the callback. Any exception the callback throws is rethrown as a WrappedException.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class LoadingNotifier : CallbackNotifier<IDocumentLoadingCallback, DocumentLoadingArgs>
{
    internal LoadingNotifier(DocumentBase doc, LoadOptions loadOptions)
        : base(doc, loadOptions.ProgressCallback, 1024)
    {
    }

    internal void NotifyLoading(Stream stream)
    {
        NotifyLoading(stream, false);
    }

    internal void NotifyLoading(Stream stream, bool supportsFineCompoundStorage)
    {
        // Nothing is reported when notifying is off, when eizq() is false or when the stream is
        // null. CanNotify also requires the document's original load format to pass psv.dlus.
        if (!CanNotify() || !eizq() || stream == null)
        {
            return;
        }

        StageWeightTable stageWeights = new StageWeightTable();
        irj reader = eizk(stream, stageWeights, supportsFineCompoundStorage);
        // A null reader yields null args, which OnLoading ignores.
        OnLoading((reader != null) ? new DocumentLoadingArgs(reader, stageWeights) : null);
    }

    protected override void OnLoading(DocumentLoadingArgs aLoadingArgs)
    {
        if (aLoadingArgs == null)
        {
            return;
        }

        try
        {
            eizg.Notify(aLoadingArgs);
        }
        catch (Exception ex)
        {
            throw new WrappedException(ex);
        }
    }

    protected override bool CanNotify()
    {
        if (base.CanNotify())
        {
            return psv.dlus(eizf.OriginalLoadFormat);
        }

        return false;
    }
}

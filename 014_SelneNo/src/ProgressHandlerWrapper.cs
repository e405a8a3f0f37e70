/*
 * Adapts a ProgressEventHandler to IProgressSource2 and passes it, with a total, to
 * ProgressHandlerWrapper2.Create. The constructor is private, so instances come only from the two
 * factories.
 */
using SelneNo;

[Tag]
internal sealed class ProgressHandlerWrapper : IProgressSource2
{
    private ProgressEventHandler _progressEventHandler;
    private ProgressHandlerWrapper(ProgressEventHandler eventHandler)
    {
        this.ProgressEventHandler = eventHandler;
    }
    public ProgressEventHandler ProgressEventHandler
    {
        get
        {
            return _progressEventHandler;
        }
        private set
        {
            _progressEventHandler = value;
        }
    }

    internal static IProgressSource CreateFromHandler(int total, ProgressEventHandler progressHandler)
    {
        if (progressHandler == null)
        {
            // No handler means no progress source, so callers must handle null.
            return null;
        }

        ProgressHandlerWrapper ph = new ProgressHandlerWrapper(progressHandler);
        return ProgressHandlerWrapper2.Create(total, ph);
    }
    internal static IProgressSource CreateFromInfo(int total, IProgressSource progressHandler)
    {
        if (progressHandler == null || progressHandler.ProgressEventHandlerInfo == null)
        {
            return null;
        }

        // The handler is taken from the existing source's info through cxce. A missing source or
        // missing info returns null above.
        ProgressHandlerWrapper ph = new ProgressHandlerWrapper(progressHandler.ProgressEventHandlerInfo.cxce());
        return ProgressHandlerWrapper2.Create(total, ph);
    }
}

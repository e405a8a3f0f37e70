/*
 * Keeps three handler lists that callers fill through the getters, which hand back the stored
 * lists themselves; Dispatch runs only the third list.
 */
using System.Collections.Generic;

internal sealed class ProcessorRegistry
{
    private readonly List<FirstHandler> mElements = new List<FirstHandler>();
    private readonly List<PathOptions> mElementStarts = new List<PathOptions>();
    private readonly List<ThirdHandler> mBlobHandlers = new List<ThirdHandler>();

    /// <summary>
    /// Returns the live list, so additions through it are seen later.
    /// </summary>
    public List<FirstHandler> GetFirstHandlers() { return mElements; }

    public List<PathOptions> GetSecondHandlers() { return mElementStarts; }

    public List<ThirdHandler> GetThirdHandlers() { return mBlobHandlers; }

    /// <summary>
    /// Passes the same stream to each third-list handler in insertion order.
    /// </summary>
    public void Dispatch(IShapeSetter pdfStream)
    {
        foreach (var blobHandler in GetThirdHandlers())
        {
            blobHandler.Handle(pdfStream);
        }
    }
}

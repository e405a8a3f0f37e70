/*
 * Holds shared state for one processing run: the legacy flag read once from the saver, a
 * RevisionTracker2 built around that saver, the options, and three linked lists.
 */
using System.Collections.Generic;

internal sealed class ProcessingContext
{
    private readonly bool mLegacyMode;
    private readonly RevisionTracker2 mSourceWrapper;
    private readonly ProcessingOptions mOptions;
    /// <summary>
    /// The getters return these lists themselves, not copies, so callers add and remove pending
    /// entries directly and every holder of this context sees the changes.
    /// </summary>
    private readonly LinkedList<object> mPendingObjects = new LinkedList<object>();
    private readonly LinkedList<TypedPair> mPendingNodes = new LinkedList<TypedPair>();
    private readonly LinkedList<RowMapping> mPendingItems = new LinkedList<RowMapping>();

    internal ProcessingContext(IDocumentSaver saver, ProcessingOptions options)
    {
        mLegacyMode = saver.IsLegacyMode();
        mSourceWrapper = new RevisionTracker2(saver);
        mOptions = options;
    }

    internal bool IsLegacyMode()
    {
        return mLegacyMode;
    }

    internal LinkedList<object> GetPendingObjects()
    {
        return mPendingObjects;
    }

    internal RevisionTracker2 GetSourceWrapper()
    {
        return mSourceWrapper;
    }

    internal ProcessingOptions GetOptions()
    {
        return mOptions;
    }

    internal LinkedList<TypedPair> GetPendingNodes()
    {
        return mPendingNodes;
    }

    internal LinkedList<RowMapping> GetPendingItems()
    {
        return mPendingItems;
    }
}

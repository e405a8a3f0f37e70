/*
 * Base class for index operations. By default an operation cannot be paused or resumed but can be
 * cancelled or stopped.
 */
using GalnoRas.Search.Common;

internal abstract class IndexOperation
{
    public abstract IndexStatus GetStatus();
    public abstract IndexOperation Copy();

    public virtual bool CanPause() => false;
    public virtual bool CanResume() => false;
    public virtual bool CanCancel() => true;
    public virtual bool CanStop() => true;

    /// <summary>
    /// Returns null when the previous operation has status Ready or Failed; any other status
    /// returns the blocking message. The previous operation must not be null.
    /// </summary>
    public virtual string CheckConflict(IndexOperation previous)
    {
        IndexStatus status = previous.GetStatus();
        if (status == IndexStatus.Ready || status == IndexStatus.Failed)
        {
            return default(string);
        }

        return "A new operation can not start until the previous one has finished";
    }
}

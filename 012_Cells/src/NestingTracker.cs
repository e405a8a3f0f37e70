/// <summary>
/// Base for walkers that track nesting depth and forward events to protected hooks, each of which
/// does nothing unless overridden. Enter runs OnEnter before raising the depth, and Leave lowers
/// the depth before OnLeave, so both hooks see the enclosing level's depth. ResetNesting sets depth
/// to 0 before OnReset. NotifyItem and NotifyNode drop null arguments. Leave does not stop depth
/// from going below 0.
/// </summary>
internal class NestingTracker
{
    private int depth;

    internal int GetDepth()
    {
        return depth;
    }

    internal void ResetNesting()
    {
        depth = 0;
        OnReset();
    }

    protected virtual void OnReset()
    {
    }

    internal void Enter()
    {
        OnEnter();
        depth++;
    }

    protected virtual void OnEnter()
    {
    }

    internal void NotifyItem(VersionedName item)
    {
        if (item != null)
        {
            OnItem(item);
        }
    }

    protected virtual void OnItem(VersionedName item)
    {
    }

    internal void NotifyNode(NodeArgs node)
    {
        if (node != null)
        {
            OnNode(node);
        }
    }

    protected virtual void OnNode(NodeArgs node)
    {
    }

    internal void Leave()
    {
        depth--;
        OnLeave();
    }

    protected virtual void OnLeave()
    {
    }

    internal void Finish()
    {
        OnFinish();
    }

    protected virtual void OnFinish()
    {
    }

    internal void NotifyEvent(ChangeArgs change)
    {
        OnEvent(change);
    }

    protected virtual void OnEvent(ChangeArgs change)
    {
    }

    internal void Terminate()
    {
        OnTerminate();
    }

    protected virtual void OnTerminate()
    {
    }
}

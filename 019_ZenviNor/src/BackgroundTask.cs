/*
 * Runs one unit of work supplied by a subclass through Execute and tracks its state as Running,
 * Completed or Failed. ForEachChild and ForEachDescendant attach and detach handlers on the
 * completed delegate without locks. Reset drives a run: any exception becomes a failure kind plus
 * a message stored in source, and completion is raised after both success and failure. Size and
 * source are plain fields that outside code sets, and rank is fixed at construction.
 */
using System;

internal abstract class BackgroundTask : IDocumentNode
{
    private ParentNode2 state;

    private NodeKind4 failureKind;

    private readonly int rank;

    private Action<IDocumentNode> completed;

    private long size;

    [System.Runtime.CompilerServices.SpecialName]
    public abstract string GetLabel();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract long GetOffset();

    protected abstract void Execute();

    private string source = string.Empty;

    protected BackgroundTask(int rank)
    {
        this.rank = rank;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void ForEachChild(Action<IDocumentNode> handler)
    {
        // Lock-free add: the handler is combined with a snapshot, and the result is published only
        // if completed still holds that snapshot. If another thread changed the field meanwhile,
        // CompareExchange returns the newer value and the loop retries with it, so no concurrent
        // subscription is lost.
        Action<IDocumentNode> action = completed;
        Action<IDocumentNode> current;
        do
        {
            current = action;
            Action<IDocumentNode> updated = (Action<IDocumentNode>)Delegate.Combine(current, handler);
            action = System.Threading.Interlocked.CompareExchange(ref completed, updated, current);
        }
        while (action != current);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void ForEachDescendant(Action<IDocumentNode> handler)
    {
        Action<IDocumentNode> action = completed;
        Action<IDocumentNode> current;
        do
        {
            current = action;
            // Same retry loop as ForEachChild, but it removes the handler; removing one that was
            // never added leaves the delegate unchanged.
            Action<IDocumentNode> updated = (Action<IDocumentNode>)Delegate.Remove(current, handler);
            action = System.Threading.Interlocked.CompareExchange(ref completed, updated, current);
        }
        while (action != current);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public long GetSize()
    {
        return size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSize(long value)
    {
        size = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetRank()
    {
        return rank;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ParentNode2 GetParent()
    {
        return state;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public NodeKind4 GetKind()
    {
        return failureKind;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void MarkFailed(NodeKind4 kind)
    {
        // Sets the failure without running anything and without raising completion, unlike the
        // failure paths in Reset.
        state = ParentNode2.Failed;
        failureKind = kind;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetSource()
    {
        return source;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSource(string value)
    {
        source = value;
    }

    public void Reset()
    {
        state = ParentNode2.Running;
        try
        {
            Execute();
            state = ParentNode2.Completed;
        }
        catch (OutOfMemoryException ex)
        {
            // When there is an inner exception, its text is joined with the outer message through
            // a resource format string. OutOfMemoryException is caught before the general case so
            // that it gets its own failure kind.
            source = ((ex.InnerException == null) ? ex.Message : string.Format(ResourceStrings2.GetString(-923738717), ex.Message, ex.InnerException.Message));
            state = ParentNode2.Failed;
            failureKind = NodeKind4.OutOfMemory;
        }
        catch (Exception ex)
        {
            source = ((ex.InnerException == null) ? ex.Message : string.Format(ResourceStrings2.GetString(-923738717), ex.Message, ex.InnerException.Message));
            state = ParentNode2.Failed;
            failureKind = NodeKind4.Error;
        }
        // Runs after success and after both failure paths, so subscribers see the final state and
        // kind.
        RaiseCompleted();
    }

    protected void RaiseCompleted()
    {
        // The field is read once into a local, so a handler removed after the check cannot leave
        // a null delegate here.
        Action<IDocumentNode> handler = completed;
        if (handler != null)
        {
            handler(this);
        }
    }
}

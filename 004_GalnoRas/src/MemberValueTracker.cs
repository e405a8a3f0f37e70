/// <summary>
/// Tracks four counts for one instance, all read through the serializer at construction. firstCount
/// and lastCount stay fixed, while leftCount and rightCount grow as child trackers are merged in.
/// The totals add the fixed count on each side to the running count on that side.
/// </summary>
internal sealed class MemberValueTracker
{
    private readonly object instance;
    private readonly ISerializer serializer;
    private readonly ConditionExpression context;
    private readonly object owner;
    private readonly int firstCount;
    private readonly int lastCount;
    private int leftCount;
    private int rightCount;
    private string displayName;

    internal MemberValueTracker(object instance, ConditionExpression context, object owner, ISerializer serializer)
    {
        this.instance = instance;
        this.context = context;
        this.owner = owner;
        this.serializer = serializer;
        firstCount = this.serializer.__ne67581c6b43cfef3b8089ef7(this.instance);
        lastCount = this.serializer.Count(this.instance);
        leftCount = this.serializer.Index(this.instance);
        rightCount = this.serializer.Depth(this.instance);
    }

    internal void MergeChild(MemberValueTracker child, bool right)
    {
        // Only the child's count for the same side is added. For example, with rightCount 1 and a
        // child whose rightCount is 2, a right merge gives 3, and IsMultiple(true) becomes true.
        if (right)
            rightCount += child.GetRightCount();
        else
            leftCount += child.GetLeftCount();
        // The serializer receives both instances and the side after the counts are updated.
        serializer.ReadFlag(instance, child.GetInstance(), right);
    }

    internal bool IsMultiple(bool right)
    {
        if (right)
            return rightCount > 1;
        return leftCount > 1;
    }

    internal object GetInstance()
    {
        return instance;
    }

    internal object GetValue()
    {
        return serializer.__n5b3b084aad32ceddf4724527(instance);
    }

    internal int GetFirstCount()
    {
        return firstCount;
    }

    internal int GetLastCount()
    {
        return lastCount;
    }

    internal int GetLeftCount()
    {
        return leftCount;
    }

    internal int GetRightCount()
    {
        return rightCount;
    }

    internal int GetLeftTotal()
    {
        // For example, firstCount 2 plus leftCount 3 gives a left total of 5.
        return GetFirstCount() + GetLeftCount();
    }

    internal int GetRightTotal()
    {
        return GetLastCount() + GetRightCount();
    }

    internal ConditionExpression GetContext()
    {
        return context;
    }

    internal object GetOwner()
    {
        return owner;
    }

    internal string GetDisplayName()
    {
        // The name is fetched once and cached. If TypeName returns null, it is queried again on
        // each call.
        if (displayName == null)
            displayName = serializer.TypeName(instance);
        return displayName;
    }
}

/// <summary>
/// Tracks one keyed group across a left side and a right side. The constructor snapshots start
/// positions and counts from the saver. Merge grows one side's count and forwards the merge to the
/// saver. Start positions never change after construction, and totals are start plus the current
/// count.
/// </summary>
internal sealed class GroupInfo
{
    internal GroupInfo(object d, RevisionKind e, object x, IDocumentSaver y)
    {
        this.parent = e;
        this.tag = x;
        this.key = d;
        this.saver = y;
        // The saver is queried only here, so later changes in the saver's start positions or
        // counts are not reflected in this object.
        this.startLeft = this.saver.GetStartLeft(this.key);
        this.startRight = this.saver.GetStartRight(this.key);
        this.leftCount = this.saver.GetLeftCount(this.key);
        this.rightCount = this.saver.GetRightCount(this.key);
    }

    /// <summary>
    /// e picks the side: true adds the other group's right count, false adds its left count, and
    /// the saver is told either way. Example: rightCount 2, merging a group whose right count is 3
    /// with e true, gives 5.
    /// </summary>
    internal void Merge(GroupInfo d, bool e)
    {
        if (e)
        {
            this.rightCount = this.rightCount + d.GetRightCount();
        }
        else
        {
            this.leftCount = this.leftCount + d.GetLeftCount();
        }

        this.saver.Merge(this.key, d.GetKey(), e);
    }

    /// <summary>
    /// d picks the side as in Merge; returns true only when that side's count is at least 2.
    /// </summary>
    internal bool HasMultiple(bool d)
    {
        if (!d)
        {
            return this.leftCount > 1;
        }

        return this.rightCount > 1;
    }

    internal object GetKey()
    {
        return this.key;
    }

    internal object GetValue()
    {
        return this.saver.GetValue(this.key);
    }

    internal int GetStartLeft()
    {
        return this.startLeft;
    }

    internal int GetStartRight()
    {
        return this.startRight;
    }

    internal int GetLeftCount()
    {
        return this.leftCount;
    }

    internal int GetRightCount()
    {
        return this.rightCount;
    }

    internal int GetLeftTotal()
    {
        return this.GetStartLeft() + this.GetLeftCount();
    }

    internal int GetRightTotal()
    {
        // Example: start 4 and count 3 give a right total of 7.
        return this.GetStartRight() + this.GetRightCount();
    }

    internal RevisionKind GetParent()
    {
        return this.parent;
    }

    internal object GetTag()
    {
        return this.tag;
    }

    internal string GetName()
    {
        // The name is cached after the first non-null lookup. A null result is looked up again on
        // the next call.
        if (this.name == null)
        {
            this.name = this.saver.GetName(this.key);
        }

        return this.name;
    }

    private readonly object key;

    private readonly IDocumentSaver saver;

    private readonly RevisionKind parent;

    private readonly object tag;

    private readonly int startLeft;

    private readonly int startRight;

    private int leftCount;

    private int rightCount;

    private string name;
}

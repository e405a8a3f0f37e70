/*
 * Keeps a stack of nested PSD layer groups. FindEntry creates a group inside the current one, or
 * at the top level of the image when none is open, and pushes it, while Clear pops back to the
 * parent. Group names come from a depth counter, so each FindEntry call gives a fresh suffix.
 */
using System.Collections.Generic;

internal abstract class StackedElementWriter : IRegistry
{
    #region Fields

    private readonly Stack<PsdLayerGroup> groups;

    private int depth;

    #endregion

    #region Constructors

    protected StackedElementWriter()
    {
        groups = new Stack<PsdLayerGroup>();
    }
    #endregion

    #region Methods

    public abstract PsdLayer Find(PsdImage image);

    /// <summary>
    /// Gets the current layer group, or null when none is open.
    /// </summary>
    /// <returns>The current layer group.</returns>
    public PsdLayerGroup GetDefault()
    {
        if (groups.Count > 0)
        {
            return groups.Peek();
        }

        return null;
    }

    protected int GetDepth()
    {
        return depth;
    }

    protected void SetDepth(int value)
    {
        depth = value;
    }

    protected string BuildNodeName()
    {
        // Uses the counter after FindEntry has incremented it.
        return StringDecoder.DecodeString(312671808) + GetDepth().ToString();
    }

    #region Public Methods

    public virtual void Reset(PsdImage image)
    {
    }

    public virtual void Remove(PsdImage image)
    {
    }

    public PsdLayerGroup FindEntry(PsdImage image)
    {
        SetDepth(GetDepth() + 1);
        PsdLayerGroup group;
        if (groups.Count > 0)
        {
            // The new group goes after the existing children of the parent, taking the current
            // child count as its index.
            group = GetDefault().InsertPair(BuildNodeName(), GetDefault().GetChildLayers2().Length);
        }
        else
        {
            group = image.InsertLayerPair(BuildNodeName(), image.GetLayers().Length, true);
        }
        groups.Push(group);
        return group;
    }

    public void Clear()
    {
        // Must follow a matching FindEntry; popping an empty Stack throws
        // InvalidOperationException.
        groups.Pop();
    }

    public virtual void AddListener(IClipState state)
    {
    }

    public virtual void RemoveListener(IClipState state)
    {
    }
    #endregion
    #endregion
}

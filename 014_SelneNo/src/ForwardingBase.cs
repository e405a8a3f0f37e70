/*
 * Passes every document-component call on to the parent it wraps, so a subclass only supplies
 * ApplyName. It also has protected helpers that read numbers from the parent's resource stack.
 * ReadOffsets clears the stack after reading, while ReadCount and ReadDoubles pop what they read.
 */
using System.Collections.Generic;

/// <summary>
/// Base wrapper forwarding the document components to a parent.
/// </summary>
internal abstract class ForwardingBase : IDocumentComponents
{
    /// <summary>
    /// Source components.
    /// </summary>
    private IDocumentComponents _parent;

    public abstract void ApplyName(string name);

    public ForwardingBase(IDocumentComponents parent)
    {
        this._parent = parent;
    }

    public PlaceholderBlock4 GetCore()
    {
        return this._parent.GetCore();
    }

    public Placeholder7 GetContent()
    {
        return this._parent.GetContent();
    }

    public ImageContextHolder GetStyles()
    {
        return this._parent.GetStyles();
    }

    public ValueStack GetResources()
    {
        return this._parent.GetResources();
    }

    public DecodeTable GetSettings()
    {
        return this._parent.GetSettings();
    }

    public ILogger GetMetadata()
    {
        return this._parent.GetMetadata();
    }

    public ItemList2 GetLayoutInfo()
    {
        return this._parent.GetLayoutInfo();
    }

    public void SetLayoutInfo(ByteSegmentBuffer value)
    {
        this._parent.SetLayoutInfo(value);
    }

    protected int ReadCount()
    {
        // Integers are popped directly. Any other number is truncated toward zero by the int cast.
        if (GetResources().PeekKind() == ActionKind.Integer)
        {
            return GetResources().PopInt();
        }
        return (int)GetResources().PopNumber();
    }

    private bool HasItems()
    {
        return GetResources().GetDepth() > 0;
    }

    /// <summary>
    /// Returns null on an empty stack. The item at index depth-1 is the first offset, and each
    /// lower index adds a delta. For example, items 10, 5, 3 at indices 2, 1, 0 give 10, 15, 18.
    /// </summary>
    protected int[] ReadOffsets()
    {
        if (!HasItems())
        {
            return null;
        }
        int depth = GetResources().GetDepth();
        int offset = (int)GetResources().PeekNumber(depth - 1);
        List<int> offsets = new List<int>();
        offsets.Add(offset);
        for (int i = depth - 2; i > -1; i--)
        {
            int delta = (int)GetResources().PeekNumber(i);
            offset += delta;
            offsets.Add(offset);
        }
        GetResources().Reset();
        return offsets.ToArray();
    }

    protected double[] ReadDoubles()
    {
        // Fills the array from its end, so the first value popped ends up last. An empty stack
        // gives an empty array.
        double[] values = new double[GetResources().GetDepth()];
        for (int i = values.Length - 1; i >= 0; i--)
        {
            values[i] = GetResources().PopNumber();
        }
        return values;
    }
}

/// <summary>
/// A mutable record of layout values for one node: edges, size, offset, length, ordering numbers
/// and flags, plus a list of child text-run builders. It has no logic of its own; the code that
/// fills it gives the values their meaning.
/// </summary>
internal sealed class LayoutNode12 : BaseItem
{
    internal LayoutContext context;
    internal uint offset;
    internal int width;
    internal int height;
    internal LayoutStyle style;
    internal bool isEnabled;
    internal uint length;
    internal int index;
    internal bool isHidden;
    internal int left;
    internal int top;
    internal int right;
    internal int bottom;
    internal int depth;
    internal int count;
    internal int level;
    internal int order;
    internal int priority;
    internal readonly System.Collections.Generic.List<TextRunBuilder2> children = new System.Collections.Generic.List<TextRunBuilder2>();

    public LayoutNode12()
    {
    }
}

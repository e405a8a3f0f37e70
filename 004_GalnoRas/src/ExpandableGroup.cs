using System.Runtime.InteropServices;

[ComVisible(false)]
internal sealed class ExpandableGroup : ElementListBase<ElementRef>
{
    private bool expanded;

    public ExpandableGroup()
    {
        expanded = true;
    }

    public ExpandableGroup(bool expanded)
    {
        this.expanded = expanded;
    }

    public ExpandableGroup(int capacity, bool expanded)
    {
        bsey(capacity);
        this.expanded = expanded;
    }

    public override void Accept(IVisitor2 visitor)
    {
        // The two visitor calls wrap the children: the first runs before them, the second after.
        visitor.__n40930b8f3bc17c64215dc893(this);
        base.Accept(visitor);
        visitor.__n73a067948f28b0cbdf8f9947(this);
    }

    public void ExpandAll()
    {
        EnsureOrientation(true);
    }

    public void CollapseAll()
    {
        EnsureOrientation(false);
    }

    /// <summary>
    /// Expanding means counter-clockwise order and collapsing means clockwise. bsex runs only when
    /// the order differs, and the expanded flag is left unchanged.
    /// </summary>
    private void EnsureOrientation(bool counterClockwise)
    {
        ElementRef[] points = new ElementRef[bsfc().Count];
        for (int i = 0; i < bsfc().Count; i++)
        {
            points[i] = bsfc()[i];
        }

        if (GeometryHelpers.IsCounterClockwise(points) != counterClockwise)
        {
            bsex();
        }
    }

    public bool IsExpanded()
    {
        return expanded;
    }

    public void SetExpanded(bool value)
    {
        expanded = value;
    }
}

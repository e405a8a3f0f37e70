/// <summary>
/// Holds seven integer measurements, each kept in a private field and reached only through a getter
/// and a setter. The constructor sets every one to zero by calling the setters. Three getters are
/// declared public and the rest internal, but the class itself is internal, so none of them is
/// visible outside the assembly.
/// </summary>
internal sealed class EdgeInsets
{
    private int top;
    private int right;
    private int bottom;
    private int left;
    private int spacing;
    private int gap;
    private int offset;

    internal EdgeInsets()
    {
        SetTop(0);
        SetRight(0);
        SetBottom(0);
        SetLeft(0);
        SetSpacing(0);
        SetGap(0);
        SetOffset(0);
    }

    public int GetTop() { return top;}
    internal void SetTop(int value) { top = value;}

    public int GetRight() { return right;}
    internal void SetRight(int value) { right = value;}

    public int GetBottom() { return bottom;}
    internal void SetBottom(int value) { bottom = value;}

    internal int GetLeft() { return left;}
    internal void SetLeft(int value) { left = value;}

    internal int GetSpacing() { return spacing;}
    internal void SetSpacing(int value) { spacing = value;}

    internal int GetGap() { return gap;}
    internal void SetGap(int value) { gap = value;}

    internal int GetOffset() { return offset;}
    internal void SetOffset(int value) { offset = value;}
}

/// <summary>
/// Plain holder for a fill style, a line style and a style index; the index is -1 until
/// SetStyleIndex is called, and the setters store whatever they get, null included.
/// </summary>
internal sealed class StyledElement : CountedBase
{
    protected TreeNode4 fillStyle;

    protected ColorPack lineStyle;

    protected int styleIndex = -1;

    public StyledElement()
    {
    }

    public ColorPack GetLineStyle()
    {
        return lineStyle;
    }

    public void SetLineStyle(ColorPack value)
    {
        lineStyle = value;
    }

    public TreeNode4 GetFillStyle()
    {
        return fillStyle;
    }

    public void SetFillStyle(TreeNode4 value)
    {
        fillStyle = value;
    }

    public int GetStyleIndex()
    {
        return styleIndex;
    }

    public void SetStyleIndex(int value)
    {
        styleIndex = value;
    }
}

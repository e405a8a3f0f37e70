/// <summary>
/// Holds a cell's optional borders and shading, plus an outline level where int.MinValue means not
/// set. Clone starts from a memberwise copy, replaces shading and borders with their own copies so
/// the clone shares neither, and passes the value from cqbd to the clone through aybg.
/// GetOrCreateShading creates shading the first time it is asked for. HasNoFormatting is true only
/// when shading is null or eshb reports true, borders is null, and no outline level is set.
/// </summary>
sealed internal class CellFormatState : CloneableNode
{
    private RenderState borders;

    private TextFormat shading;

    private int outlineLevel = int.MinValue;

    public CellFormatState()
    {
    }

    internal CellFormatState Clone()
    {
        CellFormatState clone = (CellFormatState)MemberwiseClone();
        if (shading != null)
        {
            clone.shading = shading.esgv();
        }

        if (borders != null)
        {
            clone.borders = borders.Clone();
        }

        clone.aybg(this.cqbd());
        return clone;
    }

    internal RenderState GetBorders()
    {
        return borders;
    }

    internal void SetBorders(RenderState value)
    {
        borders = value;
    }

    internal TextFormat GetOrCreateShading()
    {
        if (shading == null)
        {
            shading = new TextFormat();
        }

        return shading;
    }

    internal int GetOutlineLevel()
    {
        return outlineLevel;
    }

    internal void SetOutlineLevel(int value)
    {
        outlineLevel = value;
    }

    internal bool HasNoFormatting()
    {
        if (shading == null || shading.eshb())
        {
            if (borders == null)
            {
                return !HasOutlineLevel();
            }
        }

        return false;
    }

    internal bool HasOutlineLevel()
    {
        return !(outlineLevel == int.MinValue);
    }
}

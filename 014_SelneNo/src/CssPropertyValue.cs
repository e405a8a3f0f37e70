internal sealed partial class CssPropertyValue : StyleValueBase
{
    //fields
    private Aspose.Css.Model.Type.DropInitialAfterAdjust dropAdjust;
    private CssLength node;
    /// <summary>
    /// Set to true by SetNode and back to false by SetDropAdjust, so it tells which of the two
    /// values was assigned last.
    /// </summary>
    private bool nodeSet;

    //methods
    internal static CssPropertyValue Create(ValueCodeBase value)
    {
        return new CssPropertyValue(value);
    }

    public CssLength GetNode()
    {
        return node;
    }

    /// <summary>
    /// Assigning a node also marks it as the value in effect.
    /// </summary>
    private void SetNode(CssLength value)
    {
        node = value;
        nodeSet = true;
    }

    public Aspose.Css.Model.Type.DropInitialAfterAdjust GetDropAdjust()
    {
        return dropAdjust;
    }

    private void SetDropAdjust(Aspose.Css.Model.Type.DropInitialAfterAdjust value)
    {
        dropAdjust = value;
        nodeSet = false;
    }

    public bool IsNodeSet()
    {
        return nodeSet;
    }
}

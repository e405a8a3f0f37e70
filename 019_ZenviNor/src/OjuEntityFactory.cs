/*
 * Handles shape properties for VisitableObject nodes only: CanHandle accepts just that type, and
 * CreateTarget supplies a new VisitableObject. The object name comes from a resource string
 * lookup.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

internal sealed class OjuEntityFactory : ShapePropertyHandler
{
    #region Protected properties
    protected override string QuavaLiobjectName
    {
        get { return ResourceStrings2.GetString(-922774919); }
    }
    #endregion

    #region Public Methods

    public override bool CanHandle(NodeBase5 node)
    {
        return node is VisitableObject;
    }

    #endregion

    #region Protected Methods

    protected override ShapeElement CreateTarget()
    {
        return new VisitableObject();
    }

    #endregion
}

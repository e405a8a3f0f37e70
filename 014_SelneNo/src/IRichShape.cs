/// <summary>
/// Shape contract that inherits the arc-entity, stroke-style and drawable contracts and adds a
/// second fill, a line point and a second width.
/// </summary>
[Label]
internal interface IRichShape : CadArcEntity, IPathStrokeStyle, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    CadPoint GetFill2();
    void SetFill2(CadPoint fill);
    CadPoint GetLine();
    double GetWidth2();
    void SetWidth2(double width);
}

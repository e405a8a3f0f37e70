/// <summary>
/// Drawable node contract that joins four base interfaces and adds a getter and setter for a
/// CadPoint fill.
/// </summary>
[Label]
internal interface IDrawable : INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    CadPoint GetFill();
    void SetFill(CadPoint fill);
}

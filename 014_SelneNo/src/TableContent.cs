/*
 * Table content record that holds four CadAttribute lists (shapes, texts, cells and frames) and
 * dispatches visitors to VisitRecord30.
 */
using SelneNo;

[TagAttribute]
internal sealed class TableContent : EntityWithChildren
{
    private System.Collections.Generic.List<CadAttribute> shapes;
    private System.Collections.Generic.List<CadAttribute> texts;
    private System.Collections.Generic.List<CadAttribute> cells;
    private System.Collections.Generic.List<CadAttribute> frames;

    public TableContent()
    {
        // The style reference is set to TABLECONTENT. Each list starts empty, so the getters
        // return an empty list rather than null until a setter assigns something else.
        SetStyleRef(ObjectType.TABLECONTENT);
        shapes = new System.Collections.Generic.List<CadAttribute>();
        texts = new System.Collections.Generic.List<CadAttribute>();
        cells = new System.Collections.Generic.List<CadAttribute>();
        frames = new System.Collections.Generic.List<CadAttribute>();
    }

    public System.Collections.Generic.List<CadAttribute> GetFrames()
    {
        return frames;
    }

    /// <summary>
    /// Setters replace the list reference, and getters return the live list, so a caller adding to
    /// a returned list changes this object.
    /// </summary>
    public void SetFrames(System.Collections.Generic.List<CadAttribute> value)
    {
        frames = value;
    }

    public System.Collections.Generic.List<CadAttribute> GetCells()
    {
        return cells;
    }

    public void SetCells(System.Collections.Generic.List<CadAttribute> value)
    {
        cells = value;
    }

    public System.Collections.Generic.List<CadAttribute> GetTexts()
    {
        return texts;
    }

    public void SetTexts(System.Collections.Generic.List<CadAttribute> value)
    {
        texts = value;
    }

    public System.Collections.Generic.List<CadAttribute> GetShapes()
    {
        return shapes;
    }

    public void SetShapes(System.Collections.Generic.List<CadAttribute> value)
    {
        shapes = value;
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord30(this);
    }
}

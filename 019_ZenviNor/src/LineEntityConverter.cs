/*
 * Handles a CadLine entity: HasExtendedData runs two overridable hooks, which are empty here, then
 * reads thickness and extrusion into the line, and always returns true.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class LineEntityConverter : CadEntityHandler2
{
    private CadLine line;

    public LineEntityConverter(CadLine cadTextObject, AcDbObjectType dwgObjectType, DimensionData streamReader)
        : base(cadTextObject, dwgObjectType, streamReader)
    {
        this.SetLine(cadTextObject);
    }

    protected CadLine GetLine()
    {
        return this.line;
    }

    protected void SetLine(CadLine value)
    {
        this.line = value;
    }

    public override bool HasExtendedData()
    {
        // Hook order matters because reading is sequential: subclass data is consumed before
        // thickness and extrusion.
        this.WriteBeforeLine();
        this.ReadLineData();
        this.GetLine().Thickness = this.ReadBitThickness();
        this.ReadBitExtrusion(this.GetLine().ExtrusionDirection);
        return true;
    }

    protected virtual void WriteBeforeLine()
    {
    }

    protected virtual void ReadLineData()
    {
    }

    internal override string ReadText()
    {
        return ReadLabel();
    }
}

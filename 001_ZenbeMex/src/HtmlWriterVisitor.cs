/// <summary>
/// Color adjuster whose WriteNode splits the incoming color with DateTimeSplitter, applies this
/// adjuster's cbnz value and rebuilds a ColorValue2 from the original dicf part and the splitter's
/// result.
/// </summary>
internal sealed class HtmlWriterVisitor : AdjusterBase
{
    public HtmlWriterVisitor()
    {
    }
    public override ColorValue2 WriteNode(ColorValue2 color)
    {
        var splitter = new DateTimeSplitter(color);
        splitter.dcku(cbnz());
        return new ColorValue2(color.dicf(), splitter.dckt());
    }
    public override BlendMode NodeKind()
    {
        return BlendMode.exo;
    }
    protected override AdjusterBase CreateEmpty()
    {
        // A fresh instance, since this adjuster holds no fields of its own.
        return new HtmlWriterVisitor();
    }
    public override void WriteText(System.String name, IDocumentContext2 context)
    {
        AdjusterBase.cbny(StringTable2.Lookup(-2076800060), name, cbnz(), context);
    }
}

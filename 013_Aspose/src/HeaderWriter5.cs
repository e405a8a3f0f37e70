/// <summary>
/// Casts the record to ShapeSource, selects a pen from it on the context, then defers the body to
/// subclasses.
/// </summary>
internal abstract class HeaderWriter5 : HeaderWriterBase2 {
    public abstract void WriteHeaderBody(ShapeSource d, GraphicsContext v);
    protected HeaderWriter5() {
    }
    public override void WriteHeader(BoxRecord d, GraphicsContext v) {
        ShapeSource source = (ShapeSource)d;
        v.SelectPen((int)source.nxw());
        WriteHeaderBody(source, v);
    }
}

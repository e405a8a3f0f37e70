/// <summary>
/// Keeps the NodeVisitor2 given at construction, marked NoCopy, and by default writes an element by
/// passing that visitor to ElementWriter.Write.
/// </summary>
internal abstract class ElementBase2 {
    [ZenbeMex.XAttr.NoCopy]
    private readonly NodeVisitor2 visitor;
    protected ElementBase2(NodeVisitor2 visitor) {
        this.visitor =
           visitor;
    }

    public virtual void WriteTo(ElementWriter writer) {
        writer.Write(visitor);
    }
}

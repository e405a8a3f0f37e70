/*
 * Abstract element that keeps a label and writes itself by framing a subclass body with writer
 * calls. Subclasses supply WriteContents and Accept.
 */
#nullable disable

internal abstract class TemplateElement : ElementBase3, IDescribable
{
    private readonly string label;

    protected TemplateElement(ExportContext6 context, string labelText)
        : base(context)
    {
        label = labelText;
    }

    protected override void WriteEnveloped(ElementWriter2 writer)
    {
        writer.ayfw();
        writer.ayfz(StringTable.cgza(1247094334), StringTable.cgza(1247092700));
        // The body is written after ayfw and the ayfz string pair, and before ayfx, so subclasses
        // write only their own contents.
        WriteContents(writer);
        writer.ayfx();
    }

    protected abstract void WriteContents(ElementWriter2 writer);

    public abstract void Accept(NodeVisitor6 visitor);

    [System.Runtime.CompilerServices.SpecialName]
    public string GetLabel()
    {
        return label;
    }

    string IDescribable.acvz()
    {
        return acvz();
    }
}

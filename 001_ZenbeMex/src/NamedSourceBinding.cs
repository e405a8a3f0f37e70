/// <summary>
/// Shape binding that carries a fixed label string.
/// </summary>
internal sealed class NamedSourceBinding : hfn
{
    private readonly string label;

    public NamedSourceBinding(INamedShapeItem source, FontBase font, string label, CharClass charClass, ShapedRun shapedRun)
        : base(source, font, charClass, shapedRun)
    {
        this.label = label;
    }

    protected override string GetLabel()
    {
        return label;
    }
}

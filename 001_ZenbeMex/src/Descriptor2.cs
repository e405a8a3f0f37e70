/// <summary>
/// Describes a shape that can only be a text box or a callout, and holds a line format and a style
/// container that callers set after construction. A clone copies references, so a clone shares its
/// pen and font objects with the source.
/// </summary>
internal sealed class Descriptor2 : DescriptorBase, IPartialStyleSet
{
    internal Descriptor2(ShapeType2 d)
    {
        // Any other kind throws ArgumentException, so kind is always one of these two values.
        switch (d)
        {
            case ShapeType2.TextBox:
            case ShapeType2.Callout:
                this.kind = d;
                break;
            default:
                throw new global::System.ArgumentException(StringTable2.Lookup(-2076789279));
        }
    }

    internal override CloneableNode3 CloneShallow(bool d, INodeReplacer e)
    {
        // Both parameters are ignored and only a memberwise copy is made.
        return (CloneableNode3)this.MemberwiseClone();
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override ShapeType2 GetKind()
    {
        return this.kind;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public LineFormat Pen()
    {
        return this.pen;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public void Assign(LineFormat d)
    {
        this.pen = d;
    }

    ServiceContainer IPartialStyleSet.Font()
    {
        return this.font;
    }

    void IPartialStyleSet.Assign(ServiceContainer d)
    {
        this.font = d;
    }

    private readonly ShapeType2 kind;

    private LineFormat pen;

    private ServiceContainer font;
}

/// <summary>
/// Abstract node that carries shared, directly writable shape state and a default ArgumentSet fixed
/// at construction. GetValueFor selects an ArgumentSet by CriterionKind: Default returns the stored
/// value, First and Second defer to subclass overrides, and any other kind returns
/// ArgumentSet.byxq. GetDefaultValue goes through the same switch rather than reading the field
/// directly.
/// </summary>
internal abstract class ShapeNodeBase
{
    internal DocumentContext5 owner;

    internal ShapeNodeBase parent;

    internal bool isLocked;

    internal rdt leftEdge;

    internal rdt rightEdge;

    internal cqp style;

    internal uuw format;

    internal bool isHidden;

    internal Extent4 brush;

    private readonly ArgumentSet defaultValue;

    protected ShapeNodeBase(DocumentContext5 owner, ArgumentSet defaultValue)
    {
        this.owner = owner;
        this.defaultValue = defaultValue;
    }

    internal ArgumentSet GetDefaultValue()
    {
        return GetValueFor(CriterionKind.Default);
    }

    internal ArgumentSet GetValueFor(CriterionKind kind)
    {
        switch (kind)
        {
            case CriterionKind.Default:
                return defaultValue;
            case CriterionKind.First:
                return GetFirstValue();
            case CriterionKind.Second:
                return this.GetSecondValue();
            default:
                return ArgumentSet.byxq;
        }
    }

    internal abstract CriterionKind ReadKind();

    internal abstract vdq ReadShape();

    internal abstract ArgumentSet GetFirstValue();

    internal abstract ArgumentSet GetSecondValue();
}

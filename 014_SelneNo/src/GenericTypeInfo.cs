/// <summary>
/// Classifies a style value into one of three cases and holds four length values derived from it,
/// read through getters; Create is the only way to build one because the constructor is private.
/// When the value is ValueCatalog.StandardProperties.bvjg, isEmpty is set and all four lengths
/// become auto. Otherwise, when the node's GetCode2() returns 26, the node is read as a
/// ColorOperation whose four-part mapping supplies the lengths through
/// CssLength.FromCssValueOrKeyword. In that case isInterface is set for a FormattedLabel value and
/// isClass for any other value. In every remaining case all three flags stay false and the lengths
/// keep their default values.
/// </summary>
internal sealed class GenericTypeInfo : ValueNodeBase
{
    private bool isEmpty;

    private bool isClass;

    private bool isInterface;

    private SizedStyleKey typeArg0;

    private SizedStyleKey typeArg1;

    private SizedStyleKey typeArg2;

    private SizedStyleKey typeArg3;

    private GenericTypeInfo(ValueBase value) : base(value)
    {
        if (value == ValueCatalog.StandardProperties.bvjg)
        {
            this.isEmpty = true;
            this.typeArg0 = CssLength.CreateAuto();
            this.typeArg1 = CssLength.CreateAuto();
            this.typeArg2 = CssLength.CreateAuto();
            this.typeArg3 = CssLength.CreateAuto();
        }
        else if (((LineStyleBase)this.GetNode()).GetCode2() == 26)
        {
            if (value is FormattedLabel)
            {
                this.isInterface = true;
            }
            else
            {
                this.isClass = true;
            }
            QuadBundle bundle = ((ColorOperation)this.GetNode()).GetMapping();
            this.typeArg0 = CssLength.FromCssValueOrKeyword((ValueBase)bundle.GetFirst());
            this.typeArg1 = CssLength.FromCssValueOrKeyword((ValueBase)bundle.GetSecond());
            this.typeArg2 = CssLength.FromCssValueOrKeyword((ValueBase)bundle.GetThird());
            this.typeArg3 = CssLength.FromCssValueOrKeyword((ValueBase)bundle.GetFourth());
        }
    }

    internal static GenericTypeInfo Create(ValueBase value)
    {
        return new GenericTypeInfo(value);
    }

    public SizedStyleKey GetTypeArg0()
    {
        return this.typeArg0;
    }

    public SizedStyleKey GetTypeArg1()
    {
        return this.typeArg1;
    }

    public SizedStyleKey GetTypeArg2()
    {
        return this.typeArg2;
    }

    public SizedStyleKey GetTypeArg3()
    {
        return this.typeArg3;
    }

    public bool GetIsInterface()
    {
        return this.isInterface;
    }

    public bool GetIsClass()
    {
        return this.isClass;
    }

    public bool GetIsEmpty()
    {
        return this.isEmpty;
    }
}

internal sealed class AngleSetting : TypedWrapper
{
    private readonly WeightedOwner angle;
    private bool isPrimary;
    private bool isSecondary;

    private AngleSetting(CodedValue value) : base(value)
    {
        if (IsCodeTwentyThree())
        {
            if (StyleCatalog.Primitives2.PrimaryMarker == value)
            {
                isPrimary = true;
                return;
            }
            if (StyleCatalog.Primitives2.SecondaryMarker == value)
            {
                isSecondary = true;
                return;
            }
            if (StyleCatalog.Primitives2.AngleMinus90 == value)
            {
                angle = new WeightedOwner(-90f, CssUnit.Deg);
                return;
            }
            if (StyleCatalog.Primitives2.Angle0 == value)
            {
                angle = new WeightedOwner(0f, CssUnit.Deg);
                return;
            }
            if (StyleCatalog.Primitives2.Angle90 == value)
            {
                angle = new WeightedOwner(90f, CssUnit.Deg);
                return;
            }
        }
        else
        {
            angle = CssLength.FromValue((UnsupportedRecordBase)value);
        }
    }

    internal static AngleSetting Create(CodedValue value)
    {
        return new AngleSetting(value);
    }

    public WeightedOwner GetAngle()
    {
        return angle;
    }

    public bool IsPrimary()
    {
        return isPrimary;
    }

    public bool IsSecondary()
    {
        return isSecondary;
    }
}

/// <summary>
/// Block3 subtype whose constructor passes its value to the base with int.MaxValue as the third
/// argument. IsCompatibleWith returns false when aopu() is true or when abfy() differs from the
/// other block's, and otherwise true only for an ebck() of Left or Both. IsSecondaryKind applies
/// the same aopu() check and accepts Right or Both. HasNonZeroKind accepts any FlankingKind except
/// None, and the two limit methods return HitTestMin and HitTestMax.
/// </summary>
internal abstract class BoundedValue : Block3
{
    protected BoundedValue(Context context, int value) : base(context, value, int.MaxValue)
    {
    }

    internal override bool IsCompatibleWith(Block3 other)
    {
        if (aopu())
        {
            return false;
        }

        if (abfy() != other.abfy())
        {
            return false;
        }

        FlankingKind modify = ebck();
        return (modify == FlankingKind.Left) || (modify == FlankingKind.Both);
    }

    internal override bool HasNonZeroKind()
    {
        return ebck() != FlankingKind.None;
    }

    internal override LimitKind MinimumValue()
    {
        return LimitKind.HitTestMin;
    }

    internal override LimitKind MaximumValue()
    {
        return LimitKind.HitTestMax;
    }

    protected override bool IsSecondaryKind()
    {
        if (aopu())
        {
            return false;
        }

        FlankingKind modify = ebck();
        return (modify == FlankingKind.Right) || (modify == FlankingKind.Both);
    }
}

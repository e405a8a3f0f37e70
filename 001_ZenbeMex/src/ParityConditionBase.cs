/// <summary>
/// Block condition limited to depth 2. It builds a BoldInlineRule evaluator unless ebcc() is 1, in
/// which case it builds odm.
/// </summary>
internal abstract class ParityConditionBase : BoundedValue
{
    protected ParityConditionBase(Context context, int value)
        : base(context, value)
    {
    }

    internal override bool IsCompatibleWith(Block3 other)
    {
        if (!base.IsCompatibleWith(other))
        {
            return false;
        }
        // If either side's ebck is Both, the two ebcc values must not sum to a multiple of three.
        // So 1 and 2 fail, while 1 and 1 pass.
        return ebck() != FlankingKind.Both && other.ebck() != FlankingKind.Both || (ebcc() + other.ebcc()) % 3 != 0;
    }

    internal override Block2 CreateEvaluator()
    {
        if (ebcc() != 1)
        {
            return new BoldInlineRule();
        }
        return new odm();
    }

    protected override int MaxDepth()
    {
        return 2;
    }
}

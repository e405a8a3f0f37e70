/// <summary>
/// Adds a merge rule and a creation rule. Merging requires the base check, plus either neither side
/// being VerticalMerge or a y() sum not divisible by 3: with y() values 1 and 2, a VerticalMerge
/// side blocks it. y() == 1 creates TCc; other values create QCf.
/// </summary>
internal abstract class ICf : KCf
{
    protected ICf(xCf cntx, int len) : base(cntx, len) { }

    internal override bool TCfiFg(TCf other)
    {
        if (!base.TCfiFg(other))
            return false;

        return P() != PCf.VerticalMerge && other.P() != PCf.VerticalMerge || (y() + other.y()) % 3 != 0;
    }

    internal override UCf TCfiFu()
    {
        if (y() == 1)
            return new TCc();

        return new QCf();
    }

    protected override int TCfiFr() => 2;
}

/// <summary>
/// Extends RCf: SCfiFg also returns false when either side's P() is YCc.h and the two y() values
/// sum to a multiple of 3, SCfiFu returns SCc when y() is 1 and tCc otherwise, and SCfiFr returns
/// 2.
/// </summary>
internal abstract class PCf : RCf
{
    protected PCf(uCc parser, int length) : base(parser, length)
    {
    }

    internal override bool SCfiFg(SCf other)
    {
        if (!base.SCfiFg(other))
            return false;
        return this.P() != YCc.h && other.P() != YCc.h || (this.y() + other.y()) % 3 != 0;
    }

    internal override qCf SCfiFu()
    {
        if (this.y() == 1)
            return new SCc();
        return new tCc();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override int SCfiFr() => 2;
}

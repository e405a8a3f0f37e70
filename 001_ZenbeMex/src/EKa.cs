/// <summary>
/// MGa preset with fixed arguments: false, MIa.g, and mMa.g with mMa.h.
/// </summary>
internal sealed class EKa : MGa
{
    internal EKa()
        : base(iEb.i(-612476544), false, MIa.g, mMa.m(new JLa[2]
        {
            mMa.g,
            mMa.h
        }))
    {
    }
}

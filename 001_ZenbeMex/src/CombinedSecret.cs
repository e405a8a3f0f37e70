/// <summary>
/// Produces the combined secret by passing the two stored color values, in constructor order, to
/// the source's Derive on each Combine call.
/// </summary>
internal sealed class CombinedSecret : SecretBase
{
    private readonly SecretSource mSource;
    private readonly ColorValue mFirst;
    private readonly ColorValue mSecond;

    public CombinedSecret(SecretSource source, ColorValue first, ColorValue second) : base(source)
    {
        mSource = source;
        mFirst = first;
        mSecond = second;
    }

    public override byte[] Combine()
    {
        return mSource.Derive(mFirst, mSecond);
    }
}

/// <summary>
/// Reports NodeKind.ahki; everything else comes from EffectSet.
/// </summary>
internal sealed class KindedNode : EffectSet
{
    internal override NodeKind NodeKind
    {
        get
        {
            return NodeKind.ahki;
        }
    }
}

/// <summary>
/// Abstract base that passes its token key to ProfileBase, with false, null and
/// ConditionFactory.EnumCheckFour fixed.
/// </summary>
internal abstract class DocumentSourceBase : ProfileBase
{
    protected DocumentSourceBase(string tokenKey) : base(tokenKey, false, null, ConditionFactory.EnumCheckFour)
    {
    }
}

/// <summary>
/// Provider whose Kind is always IRuleStyle.Single.
/// </summary>
internal sealed class FixedKindProvider2 : ProviderBase
{
    public override IRuleStyle Kind { get { return IRuleStyle.Single; } }
}

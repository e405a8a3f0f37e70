/// <summary>
/// Resource entry holding an owner rule and a rule list, with rule removal by index.
/// </summary>
internal interface IRuleContainer : IResourceEntry
{
    ICssRule OwnerRule { get; }

    IItemList CssRules { get; }

    long ResolveOffset(string p0,int p1);

    void RemoveRule(int p0);
}

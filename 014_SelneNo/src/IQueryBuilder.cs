/// <summary>
/// Fluent builder layered over the string-store and config-node contracts. WithLimit and WithName
/// return IQueryBuilder, so calls can be chained.
/// </summary>
internal interface IQueryBuilder : IStringStore, IConfigNode, IFontSource
{
    IQueryBuilder WithLimit(int limit);
    bool IsEnabled();
    string GetName4();
    IQueryBuilder WithName(string name);
}

/// <summary>
/// IOptionSet extension that exposes query and order IPdfValue values and a descending flag.
/// </summary>
internal interface IQueryBuilder : IOptionSet
{
    IPdfValue GetQuery();

    IPdfValue GetQuery(bool mode);

    IPdfValue GetOrder();

    bool IsDescending();
}

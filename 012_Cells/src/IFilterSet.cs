/// <summary>
/// Contract that exposes an IMapper and a bool IsActive query.
/// </summary>
internal interface IFilterSet
{
    IMapper GetMapper();

    bool IsActive();
}

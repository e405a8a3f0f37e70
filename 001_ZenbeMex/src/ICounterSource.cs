/// <summary>
/// Reports an integer count and returns a TreeParameters value.
/// </summary>
internal interface ICounterSource
{
    int Count();

    TreeParameters GetCounter();
}

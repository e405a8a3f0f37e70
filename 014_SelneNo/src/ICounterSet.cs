/// <summary>
/// Exposes three TypedRecord values through fixed first, second and third getters, with no indexed
/// access.
/// </summary>
internal interface ICounterSet
{
    TypedRecord GetFirst();
    TypedRecord GetSecond();
    TypedRecord GetThird();
}

/// <summary>
/// Accepts one ResourcePair3 per Accept call.
/// </summary>
interface IPrimitiveSink
{
    void Accept(ResourcePair3 pair);
}

/// <summary>
/// Holds a value container and an object holder, both set once in the constructor and returned
/// unchanged by the two getters.
/// </summary>
internal sealed class ContentPair
{
    private readonly IValueContainer _firstPart;
    private readonly IObjectHolder _secondPart;

    internal ContentPair(IValueContainer firstPart, IObjectHolder secondPart)
    {
        this._firstPart = firstPart;
        this._secondPart = secondPart;
    }

    internal IValueContainer GetFirstPart()
    {
        return this._firstPart;
    }

    internal IObjectHolder GetSecondPart()
    {
        return this._secondPart;
    }
}

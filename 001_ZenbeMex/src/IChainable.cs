/// <summary>
/// Exposes three services plus the next IChainable, so callers can walk a chain of them.
/// </summary>
internal interface IChainable
{
    ILogSink GetFirst();

    IStyledFontFactory GetSecond();

    IGlyphShaper GetThird();

    IChainable Next();
}

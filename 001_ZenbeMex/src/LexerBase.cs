/// <summary>
/// Empty abstract base; its protected constructor allows creation only through subclasses.
/// </summary>
internal abstract class LexerBase
{
    // Methods
    protected LexerBase()
    {
    }
}

/// <summary>
/// Keeps running totals of source and destination name lengths and calls
/// ExceptionHelper.ThrowFormatted with the limit once a name would push the source total past 10 or
/// the destination total past 40. Calls are ignored while the session state is active and for null
/// or empty names, and the totals are never reset. Example: source names of 6 then 5 characters
/// give 11, which exceeds 10.
/// </summary>
internal sealed class TextLengthLimiter : IFileNameResolver
{
    private int _sourceLength;
    private int _destinationLength;
    private readonly RenderSessionState _state;

    public TextLengthLimiter(RenderSessionState state)
    {
        _state = state;
    }

    public void SetSourceName(string name)
    {
        if (_state.IsActive())
        {
            return;
        }
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        if (_sourceLength + name.Length > 10)
        {
            ExceptionHelper.ThrowFormatted(ErrorDefinitions.SecondaryError, new object[] { 10 });
        }
        _sourceLength += name.Length;
    }

    public void SetDestinationName(string name)
    {
        if (_state.IsActive())
        {
            return;
        }
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        if (_destinationLength + name.Length > 40)
        {
            ExceptionHelper.ThrowFormatted(ErrorDefinitions.BaseError, new object[] { 40 });
        }
        _destinationLength += name.Length;
    }
}

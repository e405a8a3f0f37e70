/// <summary>
/// Mutable holder that lets a callee hand back an ApiException without throwing it.
/// </summary>
internal sealed class ErrorContainer
{
    private ApiException _error;

    public ErrorContainer()
    {
    }

    public ApiException Error
    {
        get => _error;
        set => _error = value;
    }
}

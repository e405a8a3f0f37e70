/// <summary>
/// Hands out a new NoOpOptions object as the toggle state on every call.
/// </summary>
internal sealed class DefaultFactory3 : IToggleProvider
{
    public IToggleState GetToggle()
    {
        return new NoOpOptions();
    }
}

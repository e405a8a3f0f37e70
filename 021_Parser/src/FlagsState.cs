/// <summary>
/// Bundles a visibility flag, a lock flag and an OcrOptionsBuilder reference. All three are set
/// once in the constructor through private setters and are never reassigned afterwards.
/// </summary>
internal sealed class FlagsState
{
    private bool visible;
    private bool locked;
    private OcrOptionsBuilder context;

    public FlagsState(bool isVisible, bool isLocked, OcrOptionsBuilder contextValue)
    {
        SetVisible(isVisible);
        SetLocked(isLocked);
        SetContext(contextValue);
    }

    public bool IsVisible()
    {
        return visible;
    }

    private void SetVisible(bool value)
    {
        visible = value;
    }

    public bool IsLocked()
    {
        return locked;
    }

    private void SetLocked(bool value)
    {
        locked = value;
    }

    public OcrOptionsBuilder GetContext()
    {
        return context;
    }

    private void SetContext(OcrOptionsBuilder value)
    {
        context = value;
    }
}

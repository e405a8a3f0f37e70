/// <summary>
/// Groups an active flag, an ImageContainerWriter handler and a ColorProfile context. Each is
/// stored and returned with no checks, so a fresh instance holds false and two nulls.
/// </summary>
internal sealed class ProcessingState
{
    private bool isActive;

    private ImageContainerWriter handler;

    private ColorProfile context;

    public bool GetIsActive()
    {
        return isActive;
    }

    public void SetIsActive(bool a)
    {
        isActive = a;
    }

    public ImageContainerWriter GetHandler()
    {
        return handler;
    }

    public void SetHandler(ImageContainerWriter a)
    {
        handler = a;
    }

    public ColorProfile GetContext()
    {
        return context;
    }

    public void SetContext(ColorProfile a)
    {
        context = a;
    }
}

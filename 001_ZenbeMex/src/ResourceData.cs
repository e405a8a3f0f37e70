using ZenbeMex.Loading;

// Holds resource content and the action to take when loading it.
internal sealed class ResourceData
{
    /// <summary>
    /// The array is held by reference, and GetContent returns this same array, so a caller's
    /// changes are visible here.
    /// </summary>
    private readonly byte[] mResourceId;
    private readonly ResourceLoadingAction mResourceLoadingAction;

    internal ResourceData(byte[] resourceId, ResourceLoadingAction resourceLoadingAction)
    {
        this.mResourceId = resourceId;
        this.mResourceLoadingAction = resourceLoadingAction;
    }

    /// <summary>
    ///     Gets the resource content.
    /// </summary>
    internal byte[] GetContent()
    {
        return mResourceId;
    }

    /// <summary>
    ///     Gets the resource loading action.
    /// </summary>
    internal ResourceLoadingAction GetLoadingAction()
    {
        return mResourceLoadingAction;
    }
}

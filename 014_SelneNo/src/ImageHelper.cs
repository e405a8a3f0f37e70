/// <summary>
/// Contains static helpers that work on the root image of a container chain.
/// </summary>
internal static class ImageHelper
{
    /// <summary>
    /// Retrieves the internal data of the root container for the specified image.
    /// </summary>
    /// <param name="image">The image to retrieve the root container for.</param>
    /// <returns>The data of the root container of the image, or null if the image is null.</returns>
    public static object GetRootImageData(SelneNo.Image image)
    {
        object imageContainer = null;

        if (image != null)
        {
            // Walks Container links up to the image that has none. The chain must end in null, or
            // this loop does not finish.
            var container = image.Container;

            while (container != null)
            {
                image = container;
                container = image.Container;
            }

            // The data comes from the topmost container, not from the image passed in.
            imageContainer = image.GetInternalData();
        }

        return imageContainer;
    }

    /// <summary>
    /// Retrieves the state of the root container for the specified image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <returns>The state, or the default state if the root data is of another kind.</returns>
    public static LicenseState GetRootDependency(SelneNo.Image image)
    {
        var imageContainer = GetRootImageData(image);

        // Stays default when the image is null or the root data is not LicenseInfo.
        LicenseState state = default;

        if (imageContainer is LicenseInfo)
        {
            state = InvokeDependency(imageContainer);
        }

        return state;
    }

    /// <summary>
    /// Retrieves the state for the specified data object.
    /// </summary>
    /// <param name="imageContainer">The data object.</param>
    /// <returns>The state.</returns>
    public static LicenseState InvokeDependency(object imageContainer)
    {
        object[] arguments = new object[1];
        arguments[0] = imageContainer;
        // The result is cast directly, so the dispatcher must return a LicenseState or the cast
        // throws.
        return (LicenseState)Resources.GetDispatcher().Invoke(Resources.OpenResource(), ":,Fdb1,CV;", arguments);
    }

    /// <summary>
    /// Retrieves the bitmap information for the specified object.
    /// </summary>
    /// <param name="point">The source object.</param>
    /// <returns>The bitmap information.</returns>
    public static BitmapInfo InvokeLoader(object point)
    {
        object[] arguments = new object[1];
        arguments[0] = point;
        // Same dispatch pattern. The result must be a BitmapInfo, or the cast throws.
        return (BitmapInfo)Resources.GetDispatcher().Invoke(Resources.OpenResource(), "RkurZ1,CV=", arguments);
    }
}

using SelneNo;

internal static class ContainerHelper
{
    /// <summary>
    /// Gets the underlying object of the root image
    /// </summary>
    /// <param name="image">Image</param>
    /// <returns>Underlying object of the root image</returns>
    public static object GetRootData(Image image)
    {
        object result = null;
        if (image != null)
        {
            while (image.Container != null)
            {
                image = image.Container;
            }

            result = image.GetUnderlyingImageDoNotUse();
        }
        return result;
    }

    /// <summary>
    /// Gets block for the root image
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    public static ImageBlock3 ResolveBlock(Image image)
    {
        var imageObject = GetRootData(image);
        ImageBlock3 result = null;

        if (imageObject is ContainerObject)
        {
            result = CreateBlock(imageObject);
        }

        return result;
    }

    /// <summary>
    /// Creates block for given loader instance
    /// </summary>
    /// <param name="loader">Loader instance</param>
    /// <returns>Block</returns>
    public static ImageBlock3 CreateBlock(object loader)
    {
        object[] arguments = new[] {loader};
        return (ImageBlock3) ScriptResourceLoader.GetSharedEngine().CreateInstance(ScriptResourceLoader.GetResourceStream(), string.Empty, arguments);
    }

    /// <summary>
    /// Creates record for a given loader instance
    /// </summary>
    /// <param name="loaderRgb">Image loader</param>
    /// <returns>Record</returns>
    public static RecordData CreateRecord(object loaderRgb)
    {
        object[] arguments = new[] { loaderRgb };
        return (RecordData)ScriptResourceLoader.GetSharedEngine().CreateInstance(ScriptResourceLoader.GetResourceStream(), string.Empty, arguments);
    }
}

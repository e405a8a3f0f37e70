/// <summary>
/// Finds the outermost container of an image.
/// </summary>
internal static partial class ImageRootResolver
{
    public static object GetRootImageContent(ZenviNor.Image image)
    {
        // A null image gives null; otherwise the loop follows Container links until an image has
        // none, and that outermost image's content is returned.
        object content = null;
        if (image != null)
        {
            while (image.Container != null)
            {
                image = image.Container;
            }

            content = image.GetContent();
        }

        return content;
    }

    public static ByteFlags GetRootImageOf(ZenviNor.Image image)
    {
        // Resolves the outermost content first, then passes it to the overload that takes an
        // object.
        return GetRootImageOf(GetRootImageContent(image));
    }
}

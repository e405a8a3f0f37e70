internal static partial class HierarchyHelper
{
    /// <summary>
    /// Follows owner links until it reaches an image with no owner and returns that root's user
    /// data. Returns null when image is null.
    /// </summary>
    public static object GetRootParent(CadRasterImage2 image)
    {
        var result = null as object;

        if (image != null)
        {
            while (image.GetOwner() != null)
            {
                if (image.GetOwner() != null)
                {
                    image = image.GetOwner();
                }
            }
            result = image.GetUserData();
        }
        return result;
    }

    public static ByteFlags GetRootOwner(CadRasterImage2 image)
    {
        // Finds the root's user data first, then passes that object to the GetRootOwner overload
        // that takes an object.
        return GetRootOwner(GetRootParent(image));
    }
}

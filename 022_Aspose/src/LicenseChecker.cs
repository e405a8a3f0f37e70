/*
 * Walks an image up its Container chain to the outermost image and asks that image for its license
 * owner. ResolveContainerSettings turns the owner into a LicenseState only when it is an
 * OperandPair. The two factory methods each pass one argument to a method invoked through
 * EmbeddedResourceHost and cast the result.
 */
using Aspose.PSD;

internal static class LicenseChecker
{
    public static object ResolveRootContainer(Image image)
    {
        object result = null;
        if (image != null)
        {
            // While image.Container != null
            while ((image.Container != null))
            {
                if ((image.Container != null))
                {
                    image = image.Container;
                }
            }
            result = image.GetLicenseOwner();
        }
        return result;
    }

    public static LicenseState ResolveContainerSettings(Image image)
    {
        object root = ResolveRootContainer(image);
        // Any root that is not an OperandPair, including the null returned for a null image,
        // yields the default LicenseState.
        LicenseState result = default(LicenseState);
        if (root is OperandPair)
        {
            result = CreateSettings(root);
        }
        return result;
    }

    public static LicenseState CreateSettings(object value)
    {
        object[] arguments = new object[]{value};
        return (LicenseState)EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "N`T4[;c6I&", arguments);
    }

    public static FrameBuffer CreateTileInfo(object value)
    {
        object[] arguments = new object[]{value};
        return (FrameBuffer)EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "1KRRU;c6II", arguments);
    }
}

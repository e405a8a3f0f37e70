using Aspose.PSD;

/// <summary>
/// Implements the partial loader interface by packing each call's arguments into an object array
/// and handing it to the embedded resource host under a fixed identifier for each overload.
/// </summary>
internal sealed class PartialRawDataLoaderWrapper : IPartialRawDataLoader
{
    private readonly IPartialRawDataLoader loader;

    public PartialRawDataLoaderWrapper(IPartialRawDataLoader loader)
    {
        this.loader = loader;
    }

    public void Process(Rectangle rectangle, byte[] pixels, Point start, Point end)
    {
        // The array order is this, rectangle, pixels, start, end, and the host receives it as is.
        object[] args = new object[] { this, rectangle, pixels, start, end };
        EmbeddedResourceHost.GetHostInstance().Execute(EmbeddedResourceHost.GetResourceStream(), ">Z+R$;c6KK", args);
    }

    public void Process(Rectangle rectangle, byte[] pixels, Point start, Point end, LoadOptions loadOptions)
    {
        // This overload adds loadOptions as a sixth element and uses its own identifier.
        object[] args = new object[] { this, rectangle, pixels, start, end, loadOptions };
        EmbeddedResourceHost.GetHostInstance().Execute(EmbeddedResourceHost.GetResourceStream(), ",>qN@;c6KK", args);
    }
}

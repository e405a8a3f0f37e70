/// <summary>
/// Picks helpers by writer type: a FontFile gets a font-name provider and a metrics writer, while
/// any other writer gets the default provider and a null optional handle.
/// </summary>
internal sealed class ResourceAdapterFactory
{
    public static IEntryProvider CreateAdapter(IElementWriter image)
    {
        return image is FontFile ? new FontNameProvider((FontFile)image) : CreateDefaultAdapter(image);
    }

    internal static IEntryProvider CreateDefaultAdapter(IElementWriter image)
    {
        return new DefaultEntryProvider(image);
    }

    public static IResettable CreateOptionalHandle(IElementWriter image)
    {
        return image is FontFile ? new OpenTypeMetricsWriter((FontFile)image) : null;
    }
}

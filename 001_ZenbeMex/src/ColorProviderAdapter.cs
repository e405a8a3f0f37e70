/// <summary>
/// Exposes a ColorSource through two interfaces: Configure returns the source's provider, and
/// ResolveHandle wraps the source's handle with Asn1Handle.FromValue.
/// </summary>
internal sealed class ColorProviderAdapter : IConfigurable, IColorProvider
{
	private readonly ColorSource source;

	internal ColorProviderAdapter(ColorSource source)
	{
		this.source = source;
	}

	public IColorProvider Configure()
	{
		return source.GetProvider();
	}

	public Asn1Object ResolveHandle()
	{
		return CreateFromSource(source);
	}

	internal static Asn1Handle CreateFromSource(ColorSource source)
	{
		return Asn1Handle.FromValue(source.GetHandle());
	}
}

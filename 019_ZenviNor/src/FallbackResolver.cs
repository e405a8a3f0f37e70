/// <summary>
/// Resolves a font by name and style from the supplied resources first. Only when that lookup
/// returns null does it fall back to the shared StyleResolver2 instance, whose result, null
/// included, is returned as is.
/// </summary>
internal sealed class FallbackResolver : RegistryBase
{
	private readonly FontResolver _fontResolver;

	public FallbackResolver(StreamSourceBase2[] resources)
	{
		_fontResolver = new FontResolver(resources);
	}

	public override GlyphFont Resolve(string name, FontStyle3 style)
	{
		var result = _fontResolver.FindFont(name, style, false);
		if (result == null)
			result = StyleResolver2.GetInstance().FindStyle(name, style);
		return result;
	}
}

/*
 * Builds one font source set and shares it between a catalog, which resolves fonts by family and
 * style, and the array of in-memory font sources that GetFontSources returns.
 */
using System.Drawing;
using System.Linq;

internal sealed class FontSourceProvider : IFontProvider
{
	private readonly FontCatalog catalog;

	private readonly ZenbeMex.Fonts.FontSourceBase[] fontSources;

	public FontSourceProvider()
	{
		FontSourceSet sourceSet = new FontSourceSet();
		catalog = new FontCatalog(new IResourceProvider[1] { sourceSet });
		fontSources = CreateFontSources(sourceSet);
	}

	public IFontDescriptor CreateFont(string familyName, float emSize, FontStyle fontStyle)
	{
		// When the catalog has no match for the family and style, the catalog's default font is
		// scaled instead.
		return new FontDescriptor(new ScaledFont(emSize, fontStyle, catalog.FindFont(familyName, fontStyle) ?? catalog.GetDefaultFont()));
	}

	public ZenbeMex.Fonts.FontSourceBase[] GetFontSources()
	{
		return fontSources;
	}

	/// <summary>
	/// Only FontDataEntry resources become sources; the provider's other resources are dropped.
	/// </summary>
	private static ZenbeMex.Fonts.FontSourceBase[] CreateFontSources(IResourceProvider provider)
	{
		return provider.GetResources().OfType<FontDataEntry>().Select((FontDataEntry o) => new ZenbeMex.Fonts.MemoryFontSource(o))
			.Cast<ZenbeMex.Fonts.FontSourceBase>()
			.ToArray();
	}
}

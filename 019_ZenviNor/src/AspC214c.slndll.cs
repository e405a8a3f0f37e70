/*
 * A singleton font lookup over two sources: folders registered in ChunkCollector, with
 * CachedFontResolver as the fallback. Each lookup asks the collector first and asks the resolver
 * only when the collector returns null. GetAllNames puts the collector's names first, followed by
 * the resolver's.
 */
using System;

internal sealed class StyleResolver2 : RegistryBase
{
	private static readonly StyleResolver2 instance = new StyleResolver2();

	public void AddEntries(string[] folders, bool enabled)
	{
		// A null array throws, but null elements inside it are passed on.
		if (folders == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923522470));
		}
		// The enabled flag is set even when the array is empty.
		ChunkCollector.GetInstance().SetEnabled(enabled);
		string[] folderList = folders;
		foreach (string configFileFolder in folderList)
		{
			ChunkCollector.GetInstance().AddString(configFileFolder);
		}
	}

	public string[] GetAllNames()
	{
		string[] collectorNames = ChunkCollector.GetInstance().GetNames();
		string[] resolverNames = CachedFontResolver.GetInstance().GetNames();
		string[] result = new string[collectorNames.Length + resolverNames.Length];
		collectorNames.CopyTo(result, 0);
		resolverNames.CopyTo(result, collectorNames.Length);
		return result;
	}

	public void ClearAll()
	{
		// Only the collector is cleared, so the resolver's names still appear in GetAllNames.
		ChunkCollector.GetInstance().Clear();
	}

	public override GlyphFont FindStyle(string name, FontStyle3 style)
	{
		GlyphFont font = ChunkCollector.GetInstance().LoadFont(name, style);
		if (font == null)
		{
			font = CachedFontResolver.GetInstance().LoadFont(name, style);
		}
		return font;
	}

	public override GlyphFont FindStyleInFile(string name, FontStyle3 style, string fileName)
	{
		GlyphFont font = ChunkCollector.GetInstance().LoadFont(name, style);
		if (font == null)
		{
			// Only this fallback uses fileName; the collector lookup ignores it.
			font = CachedFontResolver.GetInstance().ResolveFont(name, style, fileName);
		}
		return font;
	}

	public GlyphFont GetDefault()
	{
		return CachedFontResolver.GetInstance().GetDefaultFont();
	}

	public static StyleResolver2 GetInstance()
	{
		return instance;
	}
}

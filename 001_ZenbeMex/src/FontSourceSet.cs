/*
 * Supplies a single embedded resource taken from loaded font data. The list is built once and
 * shared by every instance through a static Lazy.
 */
using System;
using System.Collections.Generic;

internal sealed class FontSourceSet : DirectoryProviderBase
{
	private static readonly Lazy<IReadOnlyCollection<IEmbeddedResource>> items;

	static FontSourceSet()
	{
		items = new Lazy<IReadOnlyCollection<IEmbeddedResource>>(CreateItems);
	}

	public FontSourceSet()
		: base(-1)
	{
	}

	public override IEnumerable<IEmbeddedResource> GetItems()
	{
		return items.Value;
	}

	/// <summary>
	/// Runs on the first access to items.Value; in the Lazy default mode only one thread runs it.
	/// </summary>
	private static IReadOnlyCollection<IEmbeddedResource> CreateItems()
	{
		FontMatch fontMatch = FontUtilities.LoadFontData();
		return new IEmbeddedResource[1] { fontMatch.GetResource() };
	}
}

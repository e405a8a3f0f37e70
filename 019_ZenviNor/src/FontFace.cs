/*
 * Represents a font family by name, backed by a NameIndex of style entries. The public
 * constructors resolve the name through the given search service or ResourceRegistry2, then an
 * embedded manifest resource of that name, then an embedded fallback resource. If all of these
 * fail, they throw ArgumentException; otherwise they replace the name with the index's first value
 * name. Metrics for each style are built through ResolveEntry on first request and cached in a
 * dictionary keyed by FontStyle3. The platform factories choose a resource name by operating
 * system and fall back to another one when construction throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal sealed partial class FontFace : IDisposable
{
	private string fontName;
	private NameIndex cadFont;
	private Dictionary<FontStyle3, FontMetrics2> cachedFonts;
	public FontFace(string name)
	{
		this.Initialise(name, null);
	}
	public FontFace(string name, NamedSymbolTable searchService)
	{
		this.Initialise(name, searchService);
	}
	/// <summary>
	/// Wraps an index that is already loaded, with no lookup and no null check; the name is kept
	/// exactly as given.
	/// </summary>
	internal FontFace(string name, NameIndex font)
	{
		this.fontName = name;
		this.cadFont = font;
	}

	public static FontFace[] GetInstalledFonts()
	{
		return new ResourceRegistry2().GetItemArray();
	}
	public static FontFace CreatePlatformDefault()
	{
		if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			return getCadFont(ResourceStrings2.GetString(-923530629));
		else
			return getCadFont(ResourceStrings2.GetString(-923577061));
	}
	public static FontFace CreatePlatformAlternate()
	{
		if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			return getCadFont(ResourceStrings2.GetString(-923522113));
		else
			return getCadFont(ResourceStrings2.GetString(-923576580));
	}
	public static FontFace CreatePlatformMonospace()
	{
		if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			return getCadFont(ResourceStrings2.GetString(-923521255));
		else
			return getCadFont(ResourceStrings2.GetString(-923310933));
	}
	public string GetFamilyName()
	{
		return this.fontName;
	}
	public void Dispose()
	{
	}

	public string GetFamilyNameAt(int encoding)
	{
		return this.fontName;
	}

	public bool SupportsStyle(FontStyle3 style)
	{
		return true;
	}

	public int GetAscentFor(FontStyle3 style)
	{
		return this.cachedFont(style).GetTotalHeight();
	}

	public int GetDescentFor(FontStyle3 style)
	{
		return this.cachedFont(style).GetBaseWidth();
	}

	public int GetLineGapFor(FontStyle3 style)
	{
		return this.cachedFont(style).GetDescent();
	}

	/// <summary>
	/// The hash uses the family name, ignoring case in the same way as Equals, so two faces that
	/// are equal hash the same.
	/// </summary>
	override public int GetHashCode()
	{
		return StringComparer.CurrentCultureIgnoreCase.GetHashCode(GetFamilyNameAt(0));
	}

	/// <summary>
	/// Checks identity first, then compares family names case-insensitively under the current
	/// culture; null and other types give false.
	/// </summary>
	override public bool Equals(Object obj)
	{
		if (obj == this)
			return true;
		FontFace castObj = obj as FontFace;
		if (castObj != null)
			return string.Equals(castObj.GetFamilyName(), this.GetFamilyName(), StringComparison.CurrentCultureIgnoreCase);
		return false;
	}

	public int GetAdvanceFor(FontStyle3 style)
	{
		return this.cachedFont(style).GetWeight();
	}

	/// <summary>
	/// Reads the style straight from the index with Fetch and returns null when there is no index
	/// or entry; GetTypefaceForStyle goes through ResolveEntry instead.
	/// </summary>
	internal IShapeDocument GetTypefaceFor(FontStyle2 style)
	{
		if (cadFont == null)
		{
			return null;
		}
		ResourceEntry2 entry = cadFont.Fetch(style);
		if (entry == null)
		{
			return null;
		}
		return entry.GetHandle();
	}

	internal NameIndex GetSource()
	{
		return this.cadFont;
	}

	internal IShapeDocument GetTypefaceForStyle(FontStyle2 style)
	{
		ResourceEntry2 entry = ResolveEntry(style);
		return (entry == null) ? null : entry.GetHandle();
	}

	/// <summary>
	/// Only the four listed combinations have their own mapping; any other value becomes Regular.
	/// </summary>
	private static FontStyle2 convertFontStyle(FontStyle3 style)
	{
		switch (style)
		{
			case FontStyle3.Bold:
				return FontStyle2.Bold;
			case FontStyle3.Italic:
				return FontStyle2.Italic;
			case FontStyle3.Regular:
				return FontStyle2.Regular;
			case FontStyle3.Bold | FontStyle3.Italic:
				return FontStyle2.Bold | FontStyle2.Italic;
			default:
				return FontStyle2.Regular;
		}
	}

	/// <summary>
	/// An ArgumentException from Initialise, thrown for a null or missing font, triggers the
	/// fallback name; an exception from the fallback constructor propagates to the caller.
	/// </summary>
	private static FontFace getCadFont(string resourceName)
	{
		FontFace cadFont;
		try
		{
			cadFont = new FontFace(resourceName);
		}
		catch (ArgumentException)
		{
			cadFont = new FontFace(ResourceStrings2.GetString(-923576596));
		}
		return cadFont;
	}

	private void Initialise(string name, NamedSymbolTable searchService)
	{
		fontName = name;
		if (fontName == null)
		{
			throw new ArgumentException("Invalid argument. Font name is null.");
		}

		if (searchService == null)
		{
			cadFont = ResourceRegistry2.LookupDefinition(fontName);
		}
		else
		{
			cadFont = searchService.FindItem(fontName);
		}

		if (cadFont == null)
		{
			cadFont = LoadEmbeddedSource(fontName);
		}
		if (cadFont == null)
		{
			cadFont = LoadEmbeddedSource(ResourceStrings2.GetString(-923577061));
		}

		if (cadFont == null)
		{
			throw new ArgumentException($"Invalid argument. Font '{fontName}' could not be found.");
		}

		// The stored name comes from the index, so GetFamilyName, Equals and GetHashCode may work
		// with a different name than the one requested.
		fontName = cadFont.FirstValueName();
	}

	/// <summary>
	/// Returns null when the assembly has no resource with the built name. Otherwise it reads the
	/// whole stream into memory and registers it as one TTF entry under Regular only.
	/// </summary>
	internal static NameIndex LoadEmbeddedSource(string fontPath)
	{
		NameIndex font = null;

		Assembly assembly = Assembly.GetExecutingAssembly();

		string ApplicationDirectoryPath = ResourceStrings2.GetString(-923576661) + fontPath + ".lic";
		using (Stream stream = assembly.GetManifestResourceStream(ApplicationDirectoryPath))
		{
			if (stream == null)
			{
				return null;
			}

			using (MemoryStream ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				NameIndex result = new NameIndex();
				StreamSourceBase rbs = new ByteArrayStreamSource(ms.ToArray());
				CaseInsensitiveKey sr = new CaseInsensitiveKey("foreign font", rbs, 0L);
				ResourceEntry2 fd = new ResourceEntry2();
				fd.SetFullName(fontPath);
				fd.SetDirectoryName(fontPath);
				fd.SetParent(FontFileType.TTF);
				fd.SetItem(sr);
				result.Put(FontStyle2.Regular, fd);
				font = result;
			}
		}
		return font;
	}

	/// <summary>
	/// Builds the metrics for each style once and reuses them afterwards; the dictionary itself is
	/// created on first use.
	/// </summary>
	private FontMetrics2 cachedFont(FontStyle3 ff)
	{
		if (cachedFonts == null)
		{
			cachedFonts = new Dictionary<FontStyle3, FontMetrics2>();
		}
		FontMetrics2 result = null;
		if (!cachedFonts.TryGetValue(ff, out result))
		{
			result = FontMetrics2.Create(ResolveEntry(convertFontStyle(ff)));
			cachedFonts.Add(ff, result);
		}
		return result;
	}
}

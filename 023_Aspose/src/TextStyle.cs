/// <summary>
/// Abstract style holder for style flags, a cached flag, a locked flag and a font host. Both
/// factories build a PageSettings and store the flags, but only CreateFromFont sets the cached
/// flag; Create leaves it false. ToFontStyle maps the Bold and Italic flags onto Lc, so Bold plus
/// Italic gives Lc.Bold combined with Lc.Italic, and it falls back to Lc.Regular when neither is
/// set. Subclasses must supply CreateGlyphs.
/// </summary>
internal abstract class TextStyle
{
	protected DocumentHost font;

	private bool locked;

	private FontFlags style;

	private bool cached;

	internal FontFlags GetStyle()
	{
		return style;
	}

	private void SetStyle(FontFlags value)
	{
		style = value;
	}

	internal bool IsCached()
	{
		return cached;
	}

	private void SetCached(bool value)
	{
		cached = value;
	}

	internal DocumentHost GetFont()
	{
		return font;
	}

	public static TextStyle Create(string name, FontFlags flags)
	{
		PageSettings settings = new PageSettings(name, flags);
		settings.SetStyle(flags);
		return settings;
	}

	public static TextStyle CreateFromFont(DocumentHost host, FontFlags flags, bool isCached)
	{
		PageSettings settings = new PageSettings(host);
		settings.SetStyle(flags);
		settings.SetCached(isCached);
		return settings;
	}

	public static Lc ToFontStyle(FontFlags flags)
	{
		Lc result = default(Lc);
		if ((flags & FontFlags.Bold) != 0)
		{
			result |= Lc.Bold;
		}
		if ((flags & FontFlags.Italic) != 0)
		{
			result |= Lc.Italic;
		}
		if (result == default(Lc))
		{
			result = Lc.Regular;
		}
		return result;
	}

	internal abstract PageRendererBase CreateGlyphs(DocumentSource source);

	public bool IsLocked()
	{
		return locked;
	}

	public void IsLocked(bool value)
	{
		locked = value;
	}

	protected TextStyle()
	{
	}
}

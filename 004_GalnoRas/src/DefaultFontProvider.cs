/*
 * Supplies one font, loaded once when the shared instance is created, to every caller regardless
 * of the requested name or style.
 */
using System.Drawing;

internal sealed class DefaultFontProvider : IFontProviderExtended, IFontProvider
{
	private readonly FontDescriptor2 _font;

	private DefaultFontProvider()
	{
		_font = FontHelper3.LoadFanwoodFont();
	}

	private static readonly DefaultFontProvider Instance = new DefaultFontProvider();

	public FontDescriptor2 GetFont(string name, FontStyle style)
	{
		return _font;
	}

	public FontDescriptor2 GetFallbackFont(string name, FontStyle style)
	{
		return _font;
	}

	public FontDescriptor2 GetFont(FontDescriptor2 font, int index, bool strict)
	{
		return null;
	}

	/// <summary>
	/// Only size and style are applied to the shared font; the name is ignored, as are the extra
	/// flags in the overload below.
	/// </summary>
	public SizedFont CreateFontInfo(string name, float size, FontStyle style)
	{
		return new SizedFont(size, style, _font);
	}

	public SizedFont CreateFontInfo(string name, float size, FontStyle style, FontStyle requestedStyle, bool bold, bool italic)
	{
		return new SizedFont(size, style, _font);
	}

	public static DefaultFontProvider GetInstance()
	{
		return Instance;
	}
}

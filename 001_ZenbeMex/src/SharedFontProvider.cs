/*
 * Single shared font provider that answers every request with the one font from CharMapper.eqty(),
 * ignoring names and styles. Metrics use the requested size and style over that font, and the
 * detailed overload ignores its extra arguments. ResolveFont always returns null, and the private
 * constructor leaves GetInstance as the only access.
 */
using System.Drawing;

internal sealed class SharedFontProvider : FontFactory, IFontProvider
{
  private readonly Font2 _font = (Font2) CharMapper.eqty();
  private static readonly SharedFontProvider _instance = new SharedFontProvider();

  private SharedFontProvider()
  {
  }

  public Font2 GetFont(string name, FontStyle style) => this._font;

  public Font2 GetFontOrDefault(string name, FontStyle style) => this._font;

  public Font2 ResolveFont(Font2 font, int code, bool strict) => (Font2) null;

  public FontMetrics CreateFontMetrics(string name, float size, FontStyle style) => new FontMetrics(size, style, this._font);

  public FontMetrics CreateFontMetricsDetailed(string name, float size, FontStyle style, FontStyle requestedStyle, bool bold, bool italic)
  {
    return new FontMetrics(size, style, this._font);
  }

  public static SharedFontProvider GetInstance() => SharedFontProvider._instance;
}

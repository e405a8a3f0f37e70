/// <summary>
/// Shared defaults: level 4, the -1 no-value marker, and TokenSpan entries built from -1 or 0.
/// </summary>
internal static class Defaults3
{
	public static readonly int DefaultLevel = 4;

	public static readonly int NoValue = -1;

	public static readonly IGlyphEntry Unbounded = new TokenSpan(NoValue);

	public static readonly IGlyphEntry Empty = new TokenSpan(0);

	public static readonly IGlyphEntry Default = new TokenSpan(0);
}

/// <summary>
/// Static factories that return CharClassMatcher objects: the shared Instance for Empty, or a new
/// matcher built from a CipherKey or from key components.
/// </summary>
internal abstract class PatternFactory2 : TextEncoderBase
{
	public static PatternFactory2 Empty()
	{
		return CharClassMatcher.Instance;
	}

	public static PatternFactory2 FromPattern(CipherKey key)
	{
		return new CharClassMatcher(key);
	}

	public static PatternFactory2 FromStops(KeyComponent[] components)
	{
		return new CharClassMatcher(new CipherKey(components));
	}
}

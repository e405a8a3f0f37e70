/*
 * Finds a font descriptor by trying a chain of lookups that subclasses supply, and wraps the
 * result with size and style in a FontSpec. ResolveFont tries the lookups in order: the requested
 * family, then the suffix name, then a fallback for the style, then the default. All four Create
 * methods go through it.
 */
using System.Drawing;
using System;

internal abstract class FontResolver2
{
	public abstract FontDescriptor2 FindFont(string p0, FontStyle p1);
	internal abstract FontDescriptor2 FindFallbackFont(FontStyle p0);
	internal abstract FontDescriptor2 GetDefaultFont();
	public FontDescriptor2 ResolveFont(string familyName, global::System.Drawing.FontStyle style, string codePointsDefaultSuffix)
	{
		FontDescriptor2 result = FindFont(familyName, style);
		if (result == null)
		{
			// The suffix is tried as a second family name only when the first lookup returns null
			// and HasText accepts the suffix.
			if (DataHelper.HasText(codePointsDefaultSuffix))
			{
				result = FindFont(codePointsDefaultSuffix, style);
			}
		}

		if (result == null)
		{
			result = FindFallbackFont(style);
		}

		if (result == null)
		{
			result = GetDefaultFont();
		}

		// Reached only when every lookup, the default included, returned null. The message is
		// formatted with the family name and style.
		if (result == null)
		{
			throw new global::System.InvalidOperationException(string.Format(StringDecoder.DecodeString(313135796), familyName, style ));
		}

		return result;
	}

	public FontSpec CreateFont(string familyName, float emSize, FontStyle style)
	{
		FontSpec newVar001 = CreateFontWithFallback(familyName, emSize, style, null);
		return newVar001;
	}

	public FontSpec CreateFontWithOptions(string familyName, float emSize, FontStyle style, CapitalsMode capitalsMode)
	{
		FontSpec newVar001 = CreateFontWithFallbackAndOptions(familyName, emSize, style, null, capitalsMode);
		return newVar001;
	}

	public FontSpec CreateFontWithFallback(string familyName, float emSize, FontStyle style, string codePointsDefaultSuffix)
	{
		// The font is resolved before the FontSpec is built, so a font that cannot be found throws
		// and no FontSpec is created.
		FontSpec newVar001 = new FontSpec(emSize, style, ResolveFont(familyName, style, codePointsDefaultSuffix));
		return newVar001;
	}

	public FontSpec CreateFontWithFallbackAndOptions(string familyName, float emSize, FontStyle style, string codePointsDefaultSuffix, CapitalsMode capitalsMode)
	{
		FontSpec newVar001 = new FontSpec(emSize, style, ResolveFont(familyName, style, codePointsDefaultSuffix), capitalsMode);
		return newVar001;
	}
}

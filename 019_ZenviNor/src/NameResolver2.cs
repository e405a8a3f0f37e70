/// <exclude />
/// <summary>
/// Resolves font names depending on the current platform.
/// </summary>
internal sealed class NameResolver2
{
    /// <summary>Instance of the resolver.</summary>
    private static NameResolver2 instance = new NameResolver2();

    /// <exclude />
    /// <summary>
    /// Returns the instance of the resolver.
    /// </summary>
    public static NameResolver2 GetInstance()
    {
        return NameResolver2.instance;
    }

    /// <exclude />
    /// <summary>
    /// Gets the name of the current font.
    /// </summary>
    /// <returns>The name of the current font.</returns>
    public string GetName()
    {
        // Any platform value other than 0 takes the active path from the font registry; only
        // platform 0 falls back to the family name of the wide preset font.
        if (RuntimeHelper.GetPlatform() != 0)
        {
            return FontRegistry2.GetInstance().GetActivePath();
        }

        return FontPresets.CreateWideFont().GetFamilyName();
    }

    /// <exclude />
    /// <summary>
    /// Determines whether the resolved font differs from the current font.
    /// </summary>
    /// <param name="font">The font specification.</param>
    internal static bool IsDifferentFromCurrent(FontSpec font)
    {
        // The resolved font is disposed when the block ends, so only its family name string is
        // kept for the comparison.
        using (TextFont textFont = FontCache3.ResolveFont(font, new ValueFactory2(FontRegistry2.GetInstance().GetSettingsStore)))
        {
            // Uses the same platform split as GetName, so the comparison is always made against
            // the name GetName would return.
            if (RuntimeHelper.GetPlatform() != 0)
            {
                // Equals is case-sensitive, so names differing only in letter case count as
                // different.
                return !textFont.GetFamilyName().Equals(FontRegistry2.GetInstance().GetActivePath());
            }

            return !textFont.GetFamilyName().Equals(FontPresets.CreateWideFont().GetFamilyName());
        }
    }

    /// <exclude />
    /// <summary>
    /// Finds the entry for the specified font name or null.
    /// </summary>
    /// <param name="name">The font name.</param>
    internal static LayoutAccessor FindEntry(string name)
    {
        // No entry object is built when the lookup fails; callers must handle a null result.
        FormatSpec formatSpec = FontCache3.FindFont(name);
        if (formatSpec != null)
        {
            return new LayoutAccessor(formatSpec);
        }

        return null;
    }

    /// <exclude />
    /// <summary>
    /// Creates a copy of the font specification with another name.
    /// </summary>
    /// <param name="font">The font specification.</param>
    /// <param name="name">The new name.</param>
    internal static FontSpec CloneWithName(FontSpec font, string name)
    {
        // Only size, style and unit are carried over; anything else held by the original
        // specification is not copied.
        return new FontSpec(name, font.GetSize(), font.GetFontStyle(), font.GetUnit());
    }
}

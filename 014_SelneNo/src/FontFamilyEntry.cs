/*
 * Groups the faces of one font family by style and picks the closest face for a requested style.
 */
#pragma warning disable CS1591

internal sealed class FontFamilyEntry
{
    private readonly string familyName;

    /// <summary>
    /// Keyed by FontStyle; adding a face whose style is already present replaces the earlier one.
    /// </summary>
    private readonly System.Collections.Hashtable faces;

    internal FontFamilyEntry(string name)
    {
        familyName = name;
        faces = new System.Collections.Hashtable();
    }

    internal string GetFamilyName()
    {
        return familyName;
    }

    internal int GetFaceCount()
    {
        return faces.Count;
    }

    internal void AddFace(FontMetrics2 face)
    {
        faces[face.Style()] = face;
    }

    /// <summary>
    /// With exactOnly set, only an exact match counts; otherwise the code below widens the search
    /// step by step.
    /// </summary>
    internal FontMetrics2 FindFace(System.Drawing.FontStyle style, bool exactOnly)
    {
        FontMetrics2 face = (FontMetrics2)faces[style];

        if (face != null)
        {
            return face;
        }
        else
        {
            if (exactOnly)
            {
                return null;
            }
        }

        // Each attempt drops one flag from the requested style, not from the previous attempt. For
        // Bold|Italic|Underline it tries Bold|Italic, then the unchanged style, then
        // Bold|Underline, then Italic|Underline, then Regular.
        System.Drawing.FontStyle fallback = style & ~System.Drawing.FontStyle.Underline;
        face = (FontMetrics2)faces[fallback];

        if (face != null)
        {
            return face;
        }

        fallback = style & ~System.Drawing.FontStyle.Strikeout;
        face = (FontMetrics2)faces[fallback];

        if (face != null)
        {
            return face;
        }

        fallback = style & ~System.Drawing.FontStyle.Italic;
        face = (FontMetrics2)faces[fallback];

        if (face != null)
        {
            return face;
        }

        fallback = style & ~System.Drawing.FontStyle.Bold;
        face = (FontMetrics2)faces[fallback];

        if (face != null)
        {
            return face;
        }

        fallback = System.Drawing.FontStyle.Regular;
        face = (FontMetrics2)faces[fallback];

        if (face != null)
        {
            return face;
        }

        // Any remaining face is taken in the hashtable's enumeration order; null is returned only
        // when the family has no faces.
        foreach (object anyFace in faces.Values)
        {
            return (FontMetrics2)anyFace;
        }

        return null;
    }
}

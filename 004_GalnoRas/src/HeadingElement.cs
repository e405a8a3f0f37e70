using System;

/// <summary>
/// (Internal use only) Represents a &lt;h1&gt;, &lt;h2&gt;, &lt;h3&gt;, &lt;h4&gt;, &lt;h5&gt; or &lt;h6&gt; element.
/// </summary>
internal sealed class HeadingElement : ParentElement
{
    private byte _level;

    /// <summary>
    /// Creates a new instance of the <see cref="HeadingElement"/> class. (Internal use only)
    /// </summary>
    /// <param name="level">The section level, [1..6] for <c>h1</c>..<c>h6</c>.</param>
    public HeadingElement(byte level)
    {
        // Rejects levels outside 1..6 so TagName can always map the stored level to a tag; for
        // example, 0 or 7 throws here.
        if (level < 1 || level > 6)
        {
            throw new ArgumentOutOfRangeException("level", level, "Level number should be within [1..6] range (inclusive)");
        }
        _level = level;
    }

    public byte GetLevel()
    {
        return _level;
    }

    public void SetLevel(byte value)
    {
        // Same range rule as the constructor; when the check throws, the previous level is kept.
        if (value < 1 || value > 6)
        {
            throw new ArgumentOutOfRangeException("value");
        }
        _level = value;
    }

    public override String TagName
    {
        get
        {
            // The constructor and SetLevel keep the level within 1..6, so the throw below is
            // reached only if that rule is broken.
            switch (_level)
            {
                case 1: return "h1";
                case 2: return "h2";
                case 3: return "h3";
                case 4: return "h4";
                case 5: return "h5";
                case 6: return "h6";
            }
            throw new InvalidOperationException(string.Format("Internal error - this instance holds an invalid heading level {0}, which doesn't match the [1..6] range", _level));
        }
    }

    public override ElementCategory GetNodeType() => ElementCategory.Flow | ElementCategory.Heading;

    protected internal override ElementCategory ContentCategory => ElementCategory.Phrasing;

    protected internal override CssNodeBase CloneNode()
    {
        HeadingElement clone = new HeadingElement(_level);
        // The clone starts with its own attribute collection, and the source attributes are copied
        // into it.
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), null);
        return clone;
    }

    /// <summary>
    /// Tries to convert the specified string, holding a heading tag (e.g. h1, H2, H3) into an instance of this type.
    /// </summary>
    /// <param name="s">String to convert.</param>
    /// <returns>A new instance of this type if the conversion was successful; null otherwise.</returns>
    internal static HeadingElement Parse(string s)
    {
        // White-space-only input yields null instead of a heading.
        if (TextDirectionHelper.IsWhiteSpaceOnly(s))
        {
            return null;
        }
        // Trimming and lower-casing make " H2 " and "h2" parse alike; anything else, such as "h7"
        // or "header", falls through to null.
        string val = s.Trim().ToLowerInvariant();
        switch (val)
        {
            case "h1": return new HeadingElement(1);
            case "h2": return new HeadingElement(2);
            case "h3": return new HeadingElement(3);
            case "h4": return new HeadingElement(4);
            case "h5": return new HeadingElement(5);
            case "h6": return new HeadingElement(6);
        }
        return null;
    }
}

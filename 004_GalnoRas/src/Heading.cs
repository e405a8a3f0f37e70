/*
 * Represents a heading element whose level is kept between 1 and 6 by both the constructor and the
 * setter. The level maps to the tag names h1 to h6 in both directions: GetName2 turns the level
 * into a tag, and Parse turns a tag name back into a new heading. A clone copies the level and the
 * attributes.
 */
using System;

/// <summary>
/// Heading element of levels 1 to 6
/// </summary>
internal sealed class Heading : ElementNode4
{
    /// <summary>
    /// The value is 1 to 6 because both the constructor and the setter reject anything else, and
    /// GetName2 depends on this.
    /// </summary>
    private byte level;

    public Heading(byte level)
    {
        if (level < 1 || level > 6)
        {
            throw new ArgumentOutOfRangeException("level", level, "Level number should be within [1..6] range (inclusive)");
        }
        this.level = level;
    }

    public byte Level()
    {
        return level;
    }

    /// <summary>
    /// An out-of-range value throws before the field is touched, so the old level stays.
    /// </summary>
    public void Level(byte value)
    {
        if (value < 1 || value > 6)
        {
            throw new ArgumentOutOfRangeException("value");
        }
        level = value;
    }

    public override string GetName2()
    {
        switch (level)
        {
            case 1:
                return "h1";
            case 2:
                return "h2";
            case 3:
                return "h3";
            case 4:
                return "h4";
            case 5:
                return "h5";
            case 6:
                return "h6";
        }
        // Reached only if the level leaves 1 to 6, which the checks in the constructor and setter
        // prevent.
        throw new InvalidOperationException(string.Format("Internal error - this instance holds an invalid heading level {0}, which doesn't match the [1..6] range", level));
    }

    /// <summary>
    /// Returns the flag combination Flow | Heading.
    /// </summary>
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Heading;
    }

    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    /// <summary>
    /// Empty override, so child additions through this method do nothing.
    /// </summary>
    protected internal override void AddChild(IStringAttributes child)
    {
    }

    public override DocumentNode CloneNode()
    {
        var copy = new Heading(level);
        NamedItemCollection2.CopyAttributes(GetContext(), copy.GetContext(), (string[])null);
        return copy;
    }

    /// <summary>
    /// Creates a heading from its tag name, or returns null for other names
    /// </summary>
    internal static Heading Parse(string name)
    {
        if (TextDirectionAlt.IsNullOrBlank(name))
        {
            return null;
        }

        // Matching ignores case and surrounding white space, so " H3 " yields a level-3 heading,
        // while any other name, such as "h7", gives null.
        switch (name.Trim().ToLowerInvariant())
        {
            case "h1":
                return new Heading(1);
            case "h2":
                return new Heading(2);
            case "h3":
                return new Heading(3);
            case "h4":
                return new Heading(4);
            case "h5":
                return new Heading(5);
            case "h6":
                return new Heading(6);
            default:
                return null;
        }
    }
}

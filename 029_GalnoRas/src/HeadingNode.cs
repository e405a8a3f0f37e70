/*
 * Heading element whose tag is chosen by a level from 1 to 6. Both the constructor and the setter
 * keep the level in that range by throwing ArgumentOutOfRangeException outside it.
 */
using System;

internal sealed class HeadingNode : ElementNode2
{
    private byte level;

    public HeadingNode(byte level)
    {
        if (level < 1 || level > 6)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678620592), level, StringTable.Lookup(678620557));
        }

        this.level = level;
    }

    public byte Level()
    {
        return level;
    }

    public void Level(byte value)
    {
        if (value < 1 || value > 6)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678620616));
        }

        level = value;
    }

    /// <summary>
    /// Each level from 1 to 6 maps to its own looked-up tag name; any other value throws
    /// InvalidOperationException.
    /// </summary>
    public override string TagName
    {
        get
        {
            switch (level)
            {
                case 1:
                    return StringTable.Lookup(678620613);
                case 2:
                    return StringTable.Lookup(678620636);
                case 3:
                    return StringTable.Lookup(678620459);
                case 4:
                    return StringTable.Lookup(678620450);
                case 5:
                    return StringTable.Lookup(678620473);
                case 6:
                    return StringTable.Lookup(678620464);
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678620431), level));
            }
        }
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Flow | ContentCategory.Heading; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.Phrasing; }
    }

    /// <summary>
    /// The level is passed to the constructor, so no attribute needs excluding and every attribute
    /// is copied.
    /// </summary>
    protected internal override Node2 Clone()
    {
        HeadingNode copy = new HeadingNode(level);
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), null);
        return copy;
    }

    /// <summary>
    /// Inverse of TagName: the text is trimmed and lowercased, then compared with the same six
    /// names in the same level order, so a match on the third name gives level 3. Blank or
    /// unmatched text returns null instead of throwing.
    /// </summary>
    internal static HeadingNode Parse(string text)
    {
        if (TextFlow.IsBlank(text))
        {
            return null;
        }

        string tag = text.Trim().ToLowerInvariant();

        if (tag == StringTable.Lookup(678620613))
        {
            return new HeadingNode(1);
        }

        if (tag == StringTable.Lookup(678620636))
        {
            return new HeadingNode(2);
        }

        if (tag == StringTable.Lookup(678620459))
        {
            return new HeadingNode(3);
        }

        if (tag == StringTable.Lookup(678620450))
        {
            return new HeadingNode(4);
        }

        if (tag == StringTable.Lookup(678620473))
        {
            return new HeadingNode(5);
        }

        if (tag == StringTable.Lookup(678620464))
        {
            return new HeadingNode(6);
        }

        return null;
    }
}

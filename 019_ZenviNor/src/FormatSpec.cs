/*
 * Builds a font description from a name table by copying its full, PostScript, family and
 * subfamily names and then deriving a FontStyles value. Style resolution first tries the
 * FontStyleParser.StyleByName lookup on the subfamily. If that fails, a subfamily containing a
 * marker string is split into words by ApplyCompositeStyle, and any other subfamily is parsed as
 * an enum name. When the subfamily is empty or cannot be parsed, the style comes from the
 * PostScript name after its first hyphen, or else defaults to Regular. ToString prints the four
 * names but not the style.
 */
using System;
using System.Text;

[Serializable]
internal sealed class FormatSpec
{
    private string label;

    private string tag;

    private string source;

    private string spec;

    private FontStyles style;

    /// <summary>
    /// The tag and spec setters run before the style logic because the later branches read them
    /// back through GetTag and GetSpec.
    /// </summary>
    internal FormatSpec(NameTableProcessor nameTable)
    {
        SetLabel(nameTable.GetFullName());
        SetTag(nameTable.GetPostScriptName());
        SetSource(nameTable.GetFontFamilyName());
        string subfamily = nameTable.GetFontSubfamilyName();
        SetSpec(subfamily);
        // A null or empty subfamily skips every subfamily-based rule and goes straight to the
        // tag-based fallback.
        if (!string.IsNullOrEmpty(subfamily))
        {
            if (FontStyleParser.StyleByName.ContainsKey(subfamily))
            {
                SetStyle(FontStyleParser.StyleByName[subfamily]);
            }
            else if (!subfamily.Contains(ResourceStrings2.GetString(-923334665)))
            {
                try
                {
                    // Enum.Parse is case-sensitive here and throws for text that names no
                    // FontStyles member, which sends control to the catch below.
                    SetStyle((FontStyles)Enum.Parse(typeof(FontStyles), subfamily));
                }
                catch (Exception)
                {
                    if (GetTag().Contains(ResourceStrings2.GetString(-923331280)))
                    {
                        // Takes the segment after the first hyphen; for example, a tag of
                        // "Family-Bold" gives "Bold" to ParseStyle.
                        SetStyle(FontStyleParser.ParseStyle(GetTag().Split(new char[]
                        {
                            '-'
                        })[1]));
                    }
                    else
                    {
                        SetStyle(FontStyles.Regular);
                    }
                }
            }
            else
            {
                // The same marker check that chose this branch is repeated inside
                // ApplyCompositeStyle, so here it always passes.
                ApplyCompositeStyle();
            }
        }
        else if (GetTag().Contains(ResourceStrings2.GetString(-923331280)))
        {
            SetStyle(FontStyleParser.ParseStyle(GetTag().Split(new char[]
            {
                '-'
            })[1]));
        }
        else
        {
            SetStyle(FontStyles.Regular);
        }
    }

    public string GetLabel()
    {
        return (label);
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public string GetTag()
    {
        return (tag);
    }

    public void SetTag(string value)
    {
        tag = value;
    }

    public string GetSource()
    {
        return (source);
    }

    public void SetSource(string value)
    {
        source = value;
    }

    public string GetSpec()
    {
        return (spec);
    }

    public void SetSpec(string value)
    {
        spec = value;
    }

    public FontStyles GetStyle()
    {
        return (style);
    }

    public void SetStyle(FontStyles value)
    {
        style = value;
    }

    /// <summary>
    /// The style field is not included in the text.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(ResourceStrings2.GetString(-923757136) + GetLabel());
        builder.AppendLine(ResourceStrings2.GetString(-923757173) + GetTag());
        builder.AppendLine(ResourceStrings2.GetString(-923757212) + GetSource());
        builder.AppendLine(ResourceStrings2.GetString(-923757199) + GetSpec());
        return (builder.ToString());
    }

    /// <summary>
    /// Splits the spec on spaces and combines the style of each word with bitwise OR. For example,
    /// "Bold Italic" sets the style from ParseSingleStyle("Bold") and then ORs in
    /// ParseSingleStyle("Italic").
    /// </summary>
    private void ApplyCompositeStyle()
    {
        string text = GetSpec();
        if (text.Contains(ResourceStrings2.GetString(-923334665)))
        {
            string[] array = text.Split(new char[]
            {
                ' '
            });
            for (int i = 0; i < array.Length; i++)
            {
                // The first word replaces whatever style was set earlier, so earlier results do
                // not leak into the combination.
                if (i == 0)
                {
                    SetStyle(FontStyleParser.ParseSingleStyle(array[i]));
                }
                else
                {
                    SetStyle(GetStyle() | FontStyleParser.ParseSingleStyle(array[i]));
                }
            }
        }
    }
}

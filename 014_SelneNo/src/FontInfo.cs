/*
 * Holds the name strings of a font's SFNT name table and derives a FontStyle from them. The
 * subfamily is tried first as a table lookup, then as an enum name or as space-separated tokens.
 * After that the part after the first '-' in the PostScript name is tried, with Regular as the
 * fallback. The opt-in JSON attributes limit serialization to the five marked properties.
 */
using System;
using System.Text;
using Newtonsoft.Json;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
internal sealed class FontInfo
{
    private string fullFontName;
    private string postScriptName;
    private string familyName;
    private string subfamilyName;
    private SelneNo.FontStyle style;

    internal FontInfo(SfntNameTable nameTable)
    {
        FullFontName = nameTable.FullFontName;
        PostScriptName = nameTable.PostScriptName;
        FamilyName = nameTable.FamilyName;
        string subfamily = nameTable.SubfamilyName;
        SubfamilyName = subfamily;
        if (!string.IsNullOrEmpty(subfamily))
        {
            // An exact dictionary hit wins and ends the constructor.
            if (FontStyleParser.StyleNames.ContainsKey(subfamily))
            {
                Style = FontStyleParser.StyleNames[subfamily];
                return;
            }

            // Subfamilies that contain the marker string go to token parsing instead of enum
            // parsing.
            if (!subfamily.Contains(StringDecoder.DecodeString(312691584)))
            {
                try
                {
                    // Enum.Parse is case-sensitive and throws on unknown names, which sends
                    // control to the fallbacks below. It also accepts numeric strings and
                    // comma-separated names.
                    Style = (SelneNo.FontStyle)Enum.Parse(typeof(SelneNo.FontStyle), subfamily);
                }
                catch (Exception)
                {
                    if (PostScriptName.Contains(StringDecoder.DecodeString(312717449)))
                    {
                        // Takes the second '-'-separated piece, so for "Family-Bold" the style is
                        // parsed from "Bold".
                        Style = FontStyleParser.ParseFontStyle(PostScriptName.Split('-', StringSplitOptions.None)[1]);
                    }
                    else
                    {
                        Style = SelneNo.FontStyle.Regular;
                    }
                }
            }
            else
            {
                ParseSubfamilyStyle();
            }
        }
        else
        {
            // An empty or null subfamily skips straight to the PostScript-name fallback.
            if (PostScriptName.Contains(StringDecoder.DecodeString(312717449)))
            {
                Style = FontStyleParser.ParseFontStyle(PostScriptName.Split('-', StringSplitOptions.None)[1]);
                return;
            }

            Style = SelneNo.FontStyle.Regular;
        }
    }

    [JsonProperty]
    public string FullFontName
    {
        get { return fullFontName; }
        set { fullFontName = value; }
    }

    [JsonProperty]
    public string PostScriptName
    {
        get { return postScriptName; }
        set { postScriptName = value; }
    }

    [JsonProperty]
    public string FamilyName
    {
        get { return familyName; }
        set { familyName = value; }
    }

    [JsonProperty]
    public string SubfamilyName
    {
        get { return subfamilyName; }
        set { subfamilyName = value; }
    }

    [JsonProperty]
    public SelneNo.FontStyle Style
    {
        get { return style; }
        set { style = value; }
    }

    public override string ToString()
    {
        // Style is not included in the text.
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(StringDecoder.DecodeString(312925948) + FullFontName);
        builder.AppendLine(StringDecoder.DecodeString(312925833) + PostScriptName);
        builder.AppendLine(StringDecoder.DecodeString(312925840) + FamilyName);
        builder.AppendLine(StringDecoder.DecodeString(312925887) + SubfamilyName);
        return builder.ToString();
    }

    private void ParseSubfamilyStyle()
    {
        string subfamily = SubfamilyName;
        if (subfamily.Contains(StringDecoder.DecodeString(312691584)))
        {
            string[] tokens = subfamily.Split(' ', StringSplitOptions.None);
            for (int i = 0; i < tokens.Length; i++)
            {
                // The first token sets Style, and each later token is OR-ed in. For "Bold Italic"
                // the result is ParseStyleToken("Bold") | ParseStyleToken("Italic").
                if (i == 0)
                {
                    Style = FontStyleParser.ParseStyleToken(tokens[i]);
                }
                else
                {
                    Style |= FontStyleParser.ParseStyleToken(tokens[i]);
                }
            }
        }
    }
}

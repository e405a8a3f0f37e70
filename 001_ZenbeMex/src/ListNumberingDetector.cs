/*
 * Detects list numbering at the start of a text line by trying an ordered set of parsers and
 * returning the first accepted match as a ListInfo. Static state is shared by all calls. The first
 * parser's enabled flag is reset from the options each time, and the first letter of the last
 * accepted key is remembered, so results depend on the order in which lines arrive.
 */
using System;

internal static class ListNumberingDetector
{
    private static char _previousChar;

    private static readonly NumberParserBase[] _parsers;

    static ListNumberingDetector()
    {
        _previousChar = ' ';
        _parsers = new NumberParserBase[]
        {
            new ArabicNumbering(),
            new inz(),
            new LowerRomanListFormat(),
            new shc(),
            new RomanListStyle(),
            new vsw(),
            new hfg(),
            new NumberingTemplate(),
            new ParenListFormat(),
            new ebg(),
            new fcl(),
            new HyphenNameStyle(),
            new wui(),
            new tig()
        };
    }

    internal static ListInfo Detect(string line, bool whitespacesEnabled)
    {
        ZenbeMex.Loading.TxtLoadOptions txtLoadOptions = new ZenbeMex.Loading.TxtLoadOptions();
        txtLoadOptions.DetectNumberingWithWhitespaces = whitespacesEnabled;
        ZenbeMex.Loading.TxtLoadOptions loadOptions = txtLoadOptions;
        return Detect(line, loadOptions);
    }

    internal static ListInfo Detect(string line, ZenbeMex.Loading.TxtLoadOptions loadOptions)
    {
        if (!loadOptions.AutoNumberingDetection)
        {
            return null;
        }

        _parsers[0].SetEnabled(loadOptions.DetectNumberingWithWhitespaces);
        NumberParserBase[] array = _parsers;
        foreach (NumberParserBase parser in array)
        {
            StringList entry = parser.ResolveEntry(line);
            // A match with more than 8 values is skipped and the next parser is tried.
            // AcceptsNumber runs only after the earlier checks pass, so only such candidates
            // update the remembered letter.
            if (entry != null && entry.GetValues().Length <= 8 && AcceptsNumber(parser, entry))
            {
                return new ListInfo(parser, entry.GetValues(), entry.GetKey());
            }
        }

        return null;
    }

    private static bool AcceptsNumber(NumberParserBase item, StringList contextNumberedText)
    {
        bool result = true;
        char c = char.ToLower(contextNumberedText.GetKey()[0]);
        if (item.GetNumberStyle() == ZenbeMex.NumberStyle.LowercaseRoman || item.GetNumberStyle() == ZenbeMex.NumberStyle.UppercaseRoman)
        {
            // A roman-style key whose first letter is in Defaults.cciq is rejected when the
            // previous accepted key began with the letter just before it. For example, previous h
            // and current i is rejected if i is in that set, and the line is left to a later
            // parser.
            if (Array.IndexOf(Defaults.cciq, c) != -1)
            {
                result = (ushort)(c - 1) != _previousChar;
            }
        }

        if (result)
        {
            _previousChar = c;
        }

        return result;
    }
}

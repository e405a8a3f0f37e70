/*
 * Reads an index field's settings once, at construction, into values with defaults and
 * normalization applied, and exposes them through getters and Has checks. Separators fall back to
 * table defaults when null and are cut to 15 characters, and the level is clamped to 0..4. The
 * letter range becomes two upper-case letters, an empty string or null. The heading is parsed into
 * either a fixed string or a template that FormatHeading fills with a letter through
 * string.Format.
 */
using System;
using System.Text;
using ZenbeMex;

internal sealed class IndexFieldInfo
{
    private readonly string bookmarkName;
    private readonly int level;
    private readonly string sequenceSeparator;
    private readonly string pageNumberSeparator;
    private readonly int entryType;
    private readonly string pageRangeSeparator;
    private readonly string crossReferenceSeparator;
    private readonly string pageNumberListSeparator;
    private readonly string letterRange;
    private readonly bool sameLine;
    private readonly string sequenceName;
    private readonly bool useYomi;
    private readonly string languageId;
    /// <summary>
    /// Both heading fields are set only by ParseHeading, which leaves at most one of them non-null,
    /// or both null when the heading is not valid.
    /// </summary>
    private string fixedHeading;
    private string headingFormat;

    internal IndexFieldInfo(ZenbeMex.Fields.FieldIndex f)
    {
        bookmarkName = f.BookmarkName;
        level = ComputeLevel(f);
        sequenceSeparator = LimitLength(f.SequenceSeparator, StringTable2.Lookup(-2076875419));
        pageNumberSeparator = LimitLength(f.PageNumberSeparator, StringTable2.Lookup(-2076844183));
        entryType = IndexEntryTypes.cusa(f.EntryType);
        pageRangeSeparator = LimitLength(f.PageRangeSeparator, StringTable2.Lookup(-2076804048));
        crossReferenceSeparator = LimitLength(f.CrossReferenceSeparator, StringTable2.Lookup(-2076931653));
        // The page-list separator uses the same table default as the page-number separator.
        pageNumberListSeparator = LimitLength(f.PageNumberListSeparator, StringTable2.Lookup(-2076844183));
        letterRange = NormalizeLetterRange(f.LetterRange);
        sameLine = f.RunSubentriesOnSameLine;
        sequenceName = f.SequenceName;
        useYomi = f.UseYomi;
        languageId = f.LanguageId;
        ParseHeading(f.Heading);
    }

    private static int ComputeLevel(ZenbeMex.Fields.FieldIndex f)
    {
        OptionalInt filterSpaceOptions;
        int num;
        // When fffh() is false the level is 0; otherwise it is fffj()'s value, or 0 when that has
        // no value.
        if (!f.fffh())
        {
            num = 0;
        }
        else
        {
            filterSpaceOptions = f.fffj();
            num = filterSpaceOptions.GetValueOrDefault(0);
        }
        int i = num;
        // Max runs first and lifts negatives to 0, so the uint casts never see a negative value:
        // -3 gives 0, 2 stays 2 and 9 becomes 4.
        return (int)Math.Min((uint)4, (uint)Math.Max(0, i));
    }

    private static string LimitLength(string value, string defaultValue)
    {
        // Null gives the default, but an empty string is kept as empty; longer values keep only
        // their first 15 characters, so a 20-character separator loses its last 5.
        if (value == null)
            return defaultValue;

        if (value.Length <= 15)
            return value;

        return value.Substring(0, 15);
    }

    private static string NormalizeLetterRange(string rangeBookmark)
    {
        if (rangeBookmark == null)
            return null;

        rangeBookmark = rangeBookmark.Trim();

        // A trimmed string under two characters gives empty, not null, so HasLetterRange is true
        // but HasNonEmptyLetterRange is false. Only the first and last characters count,
        // upper-cased and compared by char code: "a-f" gives "AF", while "z..a" gives empty
        // because Z is greater than A.
        if (rangeBookmark.Length < 2)
            return string.Empty;

        char first = char.ToUpperInvariant(rangeBookmark[0]);
        char second = char.ToUpperInvariant(rangeBookmark[rangeBookmark.Length - 1]);
        if (first > second)
            return string.Empty;

        return new string(new char[] { first, second });
    }

    private void ParseHeading(string headingFormat)
    {
        if (!StringHelper.IsValid(headingFormat))
            return;

        // A single pass: the first A or a becomes a table placeholder and switches on replacing,
        // and any later A or a is copied as is. Braces are replaced by table strings in either
        // state.
        bool replacing = false;
        StringBuilder sb;

        sb = new StringBuilder();
        foreach (char ch in headingFormat)
        {
            switch (ch)
            {
                case 'A':
                case 'a':
                    if (replacing)
                    {
                        sb.Append(ch);
                        continue;
                    }
                    sb.Append(StringTable2.Lookup(-2076934277));
                    replacing = true;
                    continue;

                case '{':
                    sb.Append(StringTable2.Lookup(-2076804049));
                    continue;
                case '}':
                    sb.Append(StringTable2.Lookup(-2076804058));
                    continue;
            }

            // A letter other than A or a seen before the first A or a makes the whole heading
            // ControlChar.fcqn and stops parsing. So "Section A" becomes fcqn, while "- A -"
            // becomes a template.
            if (!replacing && char.IsLetter(ch))
            {
                fixedHeading = ControlChar.fcqn;
                return;
            }

            sb.Append(ch);
        }

        if (replacing)
        {
            this.headingFormat = sb.ToString();
            return;
        }

        // With no A or a and no other letters, such as "---" or "12", the original text, not the
        // built string, becomes the fixed heading.
        fixedHeading = headingFormat;
    }

    internal string FormatHeading(char ch)
    {
        // A fixed heading takes precedence; otherwise the letter is formatted into the template,
        // and null means ParseHeading found no heading.
        if (fixedHeading != null)
            return fixedHeading;

        if (headingFormat != null)
            return string.Format(headingFormat, ch);

        return null;
    }

    internal bool HasHeading()
    {
        return fixedHeading != null || headingFormat != null;
    }

    internal string GetBookmarkName()
    {
        return bookmarkName;
    }

    internal bool HasBookmark()
    {
        return (GetBookmarkName() != null);
    }

    internal int GetLevel()
    {
        return level;
    }

    internal bool HasLevel()
    {
        // Level 0 counts as no level, and after clamping that includes absent and non-positive
        // values.
        return GetLevel() > 0;
    }

    internal string GetSequenceSeparator()
    {
        return sequenceSeparator;
    }

    internal string GetPageSeparator()
    {
        return pageNumberSeparator;
    }

    internal int GetEntryType()
    {
        return entryType;
    }

    internal string GetRangeSeparator()
    {
        return pageRangeSeparator;
    }

    internal string GetCrossRefSeparator()
    {
        return crossReferenceSeparator;
    }

    internal string GetPageListSeparator()
    {
        return pageNumberListSeparator;
    }

    internal string GetLetterRange()
    {
        return letterRange;
    }

    internal bool HasLetterRange()
    {
        // This is true even for an empty range; use HasNonEmptyLetterRange to tell the two apart.
        return (GetLetterRange() != null);
    }

    internal bool HasNonEmptyLetterRange()
    {
        return StringHelper.IsValid(GetLetterRange());
    }

    internal bool GetSameLine()
    {
        return sameLine;
    }

    internal string GetSequenceName()
    {
        return sequenceName;
    }

    internal bool HasSequenceName()
    {
        return (GetSequenceName() != null);
    }

    internal bool GetUseYomi()
    {
        return useYomi;
    }

    internal string GetLanguageId()
    {
        return languageId;
    }
}

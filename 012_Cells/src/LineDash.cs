/*
 * Gathers cell-format adjustments and replays them later, and converts formula reference text
 * between letter-and-digit references and R and C notation, plus two small serialization helpers.
 * FormatChangeList records ScopedValue entries keyed by FormatChangeKind for a CellFormat7's
 * indent, gradient, and its theme colors or RGB colors missing from the workbook palette.
 * ApplyChanges later writes each entry back onto a format in list order. FormulaConverter keeps no
 * state: each converter copies the text between references through and hands each reference token
 * to private helpers, which raise FormulaException through ThrowInvalidReference when a reference
 * falls out of range. BinaryRecord2 lays a ConditionRule into a fixed byte layout, and
 * PayloadWrapper pairs a CipherParameters with a byte array.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Ordered list of ScopedValue entries, each pairing a FormatChangeKind in Source with its payload
/// in Value; entries sit untyped in the CollectionBase InnerList and are cast back to ScopedValue
/// when read.
/// </summary>
internal sealed class FormatChangeList : System.Collections.CollectionBase
{
    /// <summary>
    /// Appends the other list's entries in their order; the ScopedValue objects themselves end up
    /// shared by both lists rather than cloned.
    /// </summary>
    public void AddRange(FormatChangeList other)
    {
        InnerList.AddRange(other.InnerList);
    }

    public int Add(ScopedValue value)
    {
        InnerList.Add(value);
        // The new entry is always last, so its index is Count - 1; adding to a list of three
        // entries returns 3.
        return Count - 1;
    }

    /// <summary>
    /// Wraps kind and value in a fresh ScopedValue and appends it, returning its index the same way
    /// Add does; the value is stored as object, so ApplyChanges casts it back to the type that
    /// matches the kind.
    /// </summary>
    public int AddChange(FormatChangeKind kind, object value)
    {
        ScopedValue change = new ScopedValue();
        change.Source = kind;
        change.Value = value;
        InnerList.Add(change);
        return Count - 1;
    }

    /// <summary>
    /// Casts the stored object back to ScopedValue; an index outside 0..Count-1 throws from the
    /// underlying list.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ScopedValue this[int index]
    {
        get
        {
            ScopedValue result = (ScopedValue)InnerList[index];
            return result;
        }
    }

    /// <summary>
    /// Linear search from the front that returns the first entry whose Source equals kind, so later
    /// duplicates stay hidden; it returns null when nothing matches or the list is empty.
    /// </summary>
    public ScopedValue Find(FormatChangeKind kind)
    {
        for (int i = 0; i < Count; i++)
        {
            if (this[i].Source == kind)
            {
                return this[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Decides whether a color must be recorded. Theme colors always qualify. RGB colors qualify
    /// only when their System.Drawing.Color, resolved with the workbook context, is absent from the
    /// workbook palette. Every other color model gives false. CollectChanges uses it for font, fill
    /// and border colors alike.
    /// </summary>
    internal bool NeedsBorderUpdate(Workbook3 workbook, CellColor color)
    {
        switch (color.GetColorModel())
        {
            case ColorModel.Rgb:
                if (!workbook.GetPalette().Contains(color.ToColor(workbook.GetContext())))
                {
                    return true;
                }

                // An RGB color already in the palette breaks out to the false result.
                break;
            case ColorModel.Theme:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Appends one entry per qualifying property of format. With bordersOnly, only the five border
    /// colors are considered. Otherwise entries go in the order indent, font color, gradient or
    /// fill colors, then border colors. The list is not cleared first, so calling it twice on the
    /// same list duplicates entries.
    /// </summary>
    internal void CollectChanges(CellFormat7 format, bool bordersOnly)
    {
        Workbook3 workbook = format.GetWorkbook();
        if (bordersOnly)
        {
            // The Borders flag gates every per-side check; if no border was modified, the method
            // stops without looking at individual sides.
            if (!format.IsModified(BorderFlags3.Borders))
            {
                return;
            }

            // Each side is recorded only when its own flag is set and its color qualifies: a
            // modified left border with a theme color adds LeftBorderColor, while an unmodified
            // right border is skipped even if its color is a theme color.
            if (format.IsModified(BorderFlags3.LeftBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.LeftBorder].Color))
            {
                AddChange(FormatChangeKind.LeftBorderColor, format.GetBorders()[BorderSide.LeftBorder].Color);
            }

            if (format.IsModified(BorderFlags3.RightBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.RightBorder].Color))
            {
                AddChange(FormatChangeKind.RightBorderColor, format.GetBorders()[BorderSide.RightBorder].Color);
            }

            if (format.IsModified(BorderFlags3.TopBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.TopBorder].Color))
            {
                AddChange(FormatChangeKind.TopBorderColor, format.GetBorders()[BorderSide.TopBorder].Color);
            }

            if (format.IsModified(BorderFlags3.BottomBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.BottomBorder].Color))
            {
                AddChange(FormatChangeKind.BottomBorderColor, format.GetBorders()[BorderSide.BottomBorder].Color);
            }

            // Both diagonals share the one color read through GetDiagonalColor, so a single
            // DiagonalBorderColor entry covers them and ApplyChanges later writes it to both
            // diagonal sides.
            if (format.IsModified(BorderFlags3.DiagonalBorders) && NeedsBorderUpdate(workbook, format.GetBorders().GetDiagonalColor()))
            {
                AddChange(FormatChangeKind.DiagonalBorderColor, format.GetBorders().GetDiagonalColor());
            }

            return;
        }

        // Only indents above 15 are recorded; an indent of 15 or less, or an unmodified one, adds
        // nothing.
        if (format.IsModified(BorderFlags3.Indent) && format.GetIndent() > 15)
        {
            AddChange(FormatChangeKind.Indent, format.GetIndent());
        }

        if (format.IsModified(BorderFlags3.FontColor) && NeedsBorderUpdate(workbook, format.GetFont().GetColor()))
        {
            AddChange(FormatChangeKind.FontColor, format.GetFont().GetColor());
        }

        // A gradient fill takes precedence: when present, the plain foreground and background
        // colors are not recorded even if their flags are set.
        if (format.IsGradientFill())
        {
            // A GradientEditor built without owners is given the format's foreground and
            // background colors, the constant 0.0, the angle and the variant, with the shading
            // type fixed to Horizontal; the whole editor becomes the entry's value.
            GradientEditor gradient = new GradientEditor(null, null);
            gradient.SetGradient(GradientShadingType.Horizontal, format.ForegroundColor, 0.0, format.BackgroundColor, format.GetGradientAngle(), format.GetGradientVariant());
            AddChange(FormatChangeKind.Gradient, gradient);
        }
        else if (format.IsModified(BorderFlags3.FillColors))
        {
            if (format.IsModified(BorderFlags3.ForegroundColor) && NeedsBorderUpdate(workbook, format.ForegroundColor))
            {
                AddChange(FormatChangeKind.ForegroundColor, format.ForegroundColor);
            }

            if (format.IsModified(BorderFlags3.BackgroundColor) && NeedsBorderUpdate(workbook, format.BackgroundColor))
            {
                AddChange(FormatChangeKind.BackgroundColor, format.BackgroundColor);
            }
        }

        // The steps from here repeat the bordersOnly branch, so border entries always follow any
        // indent, font and fill entries already added.
        if (!format.IsModified(BorderFlags3.Borders))
        {
            return;
        }

        if (format.IsModified(BorderFlags3.LeftBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.LeftBorder].Color))
        {
            AddChange(FormatChangeKind.LeftBorderColor, format.GetBorders()[BorderSide.LeftBorder].Color);
        }

        if (format.IsModified(BorderFlags3.RightBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.RightBorder].Color))
        {
            AddChange(FormatChangeKind.RightBorderColor, format.GetBorders()[BorderSide.RightBorder].Color);
        }

        if (format.IsModified(BorderFlags3.TopBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.TopBorder].Color))
        {
            AddChange(FormatChangeKind.TopBorderColor, format.GetBorders()[BorderSide.TopBorder].Color);
        }

        if (format.IsModified(BorderFlags3.BottomBorder) && NeedsBorderUpdate(workbook, format.GetBorders()[BorderSide.BottomBorder].Color))
        {
            AddChange(FormatChangeKind.BottomBorderColor, format.GetBorders()[BorderSide.BottomBorder].Color);
        }

        if (format.IsModified(BorderFlags3.DiagonalBorders) && NeedsBorderUpdate(workbook, format.GetBorders().GetDiagonalColor()))
        {
            AddChange(FormatChangeKind.DiagonalBorderColor, format.GetBorders().GetDiagonalColor());
        }
    }

    /// <summary>
    /// Replays the entries in list order onto format, so when two entries share a kind the later
    /// one wins. Returns true once any FontScheme entry, whatever its value, or any FontColor entry
    /// has been seen; other kinds change the format without affecting the result. Either font name
    /// may be null, in which case only the scheme link is set.
    /// </summary>
    internal bool ApplyChanges(CellFormat7 format, string majorFontName, string minorFontName)
    {
        bool result = false;
        int i = 0;
        ScopedValue change;
        for (; i < Count; i++)
        {
            change = this[i];
            switch (change.Source)
            {
                // Reserved entries are skipped without touching the format.
                case FormatChangeKind.Reserved:
                    continue;
                case FormatChangeKind.FontScheme:
                    result = true;
                    // The value is unboxed as int: 1 links the font to the major scheme and 2 to
                    // the minor one, and any other number changes nothing although result is
                    // already true.
                    switch ((int)change.Value)
                    {
                        case 1:
                            format.GetFont().SetScheme(LinkTarget.Major);
                            if (majorFontName != null)
                            {
                                // The supplied name is applied with the same link target as the
                                // scheme just set.
                                format.GetFont().SetName(majorFontName, false, LinkTarget.Major);
                            }

                            continue;
                        case 2:
                            format.GetFont().SetScheme(LinkTarget.Minor);
                            if (minorFontName != null)
                            {
                                format.GetFont().SetName(minorFontName, false, LinkTarget.Minor);
                            }

                            continue;
                        default:
                            continue;
                    }
                case FormatChangeKind.Indent:
                    format.SetIndent((short)change.Value);
                    continue;
                case FormatChangeKind.FontColor:
                    result = true;
                    format.GetFont().SetColor((CellColor)change.Value);
                    continue;
                case FormatChangeKind.ForegroundColor:
                    format.ForegroundColor = (CellColor)change.Value;
                    continue;
                case FormatChangeKind.BackgroundColor:
                    format.BackgroundColor = (CellColor)change.Value;
                    continue;
                case FormatChangeKind.TopBorderColor:
                    format.GetBorders()[BorderSide.TopBorder].Color = (CellColor)change.Value;
                    continue;
                case FormatChangeKind.LeftBorderColor:
                    format.GetBorders()[BorderSide.LeftBorder].Color = (CellColor)change.Value;
                    continue;
                case FormatChangeKind.RightBorderColor:
                    format.GetBorders()[BorderSide.RightBorder].Color = (CellColor)change.Value;
                    continue;
                case FormatChangeKind.BottomBorderColor:
                    format.GetBorders()[BorderSide.BottomBorder].Color = (CellColor)change.Value;
                    continue;
                case FormatChangeKind.DiagonalBorderColor:
                    // One stored color feeds both DiagonalDown and DiagonalUp.
                    format.GetBorders()[BorderSide.DiagonalDown].Color = (CellColor)change.Value;
                    format.GetBorders()[BorderSide.DiagonalUp].Color = (CellColor)change.Value;
                    continue;
                case FormatChangeKind.Gradient:
                    // Gradient is the only case that leaves the switch; every other case continues
                    // the loop, so the ApplyTo call after the switch runs only for Gradient
                    // entries, using the format's own workbook context.
                    break;
                default:
                    // Kinds with no case here are skipped silently.
                    continue;
            }

            ((GradientEditor)change.Value).ApplyTo(format, format.GetWorkbook().GetContext());
        }

        return result;
    }
}

/// <summary>
/// Static helpers for formula and style text; nothing is kept between calls, so each method works
/// only from its arguments and StringPool lookups.
/// </summary>
internal sealed class FormulaConverter
{
    /// <summary>
    /// Shared pooled string held in a writable static field and resolved once, when the type is
    /// initialized.
    /// </summary>
    internal static string DefaultName = StringPool.Lookup(-187701875);

    /// <summary>
    /// Maps a border style to a pooled name and a numeric weight. Styles that share a name differ
    /// only in weight: Dashed gives 1.0 and MediumDashed 2.0 under one name, and Hair, Thin, Medium
    /// and Thick all use the Thin name with weights 0.0, 1.0, 2.0 and 3.0. A style not listed keeps
    /// the defaults, the Thin name with weight 1.0.
    /// </summary>
    internal static void GetBorderStyle(BorderStyle2 style, out string name, out double weight)
    {
        name = StringPool.Lookup(-187702030);
        weight = 1.0;
        switch (style)
        {
            // None and Hair both get weight 0.0 but different names, so weight alone does not tell
            // them apart.
            case BorderStyle2.None:
                name = StringPool.Lookup(-187702067);
                weight = 0.0;
                break;
            case BorderStyle2.Hair:
                name = StringPool.Lookup(-187702030);
                weight = 0.0;
                break;
            case BorderStyle2.Dotted:
                name = StringPool.Lookup(-187702058);
                weight = 1.0;
                break;
            case BorderStyle2.DashDotDot:
                name = StringPool.Lookup(-187702056);
                weight = 1.0;
                break;
            case BorderStyle2.DashDot:
                name = StringPool.Lookup(-187702101);
                weight = 1.0;
                break;
            case BorderStyle2.Dashed:
                name = StringPool.Lookup(-187702087);
                weight = 1.0;
                break;
            case BorderStyle2.Thin:
                name = StringPool.Lookup(-187702030);
                weight = 1.0;
                break;
            case BorderStyle2.MediumDashDotDot:
                name = StringPool.Lookup(-187702056);
                weight = 2.0;
                break;
            case BorderStyle2.SlantedDashDot:
                name = StringPool.Lookup(-187702142);
                weight = 2.0;
                break;
            case BorderStyle2.MediumDashDot:
                name = StringPool.Lookup(-187702101);
                weight = 2.0;
                break;
            case BorderStyle2.MediumDashed:
                name = StringPool.Lookup(-187702087);
                weight = 2.0;
                break;
            case BorderStyle2.Medium:
                name = StringPool.Lookup(-187702030);
                weight = 2.0;
                break;
            case BorderStyle2.Thick:
                name = StringPool.Lookup(-187702030);
                weight = 3.0;
                break;
            case BorderStyle2.Double:
                name = StringPool.Lookup(-187702113);
                weight = 3.0;
                break;
        }
    }

    /// <summary>
    /// Splits text at the two-character markers &amp;L, &amp;C and &amp;R, in either case, into
    /// slots 0, 1 and 2. Text before the first marker goes to slot 1. A slot that receives no text
    /// stays null, and a later marker for the same slot overwrites the earlier piece. For
    /// "a&amp;Lb&amp;Rc" the result is {"b", "a", "c"}.
    /// </summary>
    internal static string[] SplitAlignmentParts(string text)
    {
        int i;
        string[] result = new string[3];
        int section = 1;
        int start = 0;
        for (i = 0; i < text.Length; i++)
        {
            // An '&' at the very end, or followed by any other character, is not a marker and
            // stays inside the current piece.
            if (text[i] != '&' || i + 1 >= text.Length)
            {
                continue;
            }

            char c = text[i + 1];
            int nextSection;
            switch (c)
            {
                case 'L':
                case 'l':
                    nextSection = 0;
                    break;
                case 'C':
                case 'c':
                    nextSection = 1;
                    break;
                case 'R':
                case 'r':
                    nextSection = 2;
                    break;
                default:
                    continue;
            }

            // Adjacent markers, as in "&L&R", leave an empty piece that is not stored, so that
            // slot keeps its earlier value or null.
            if (i - start > 0)
            {
                result[section] = text.Substring(start, i - start);
            }

            section = nextSection;
            // start skips both marker characters; the loop still visits the marker letter, which
            // does no harm because only '&' is acted on.
            start = i + 2;
        }

        // The trailing piece after the last marker is stored only when it is non-empty.
        if (start < text.Length)
        {
            result[section] = text.Substring(start);
        }

        return result;
    }

    /// <summary>
    /// Builds '#' followed by the red, green and blue components, each formatted by
    /// StringConverter.FormatIntSpecC; the alpha channel is not written.
    /// </summary>
    public static string ToHex(System.Drawing.Color color)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(8);
        stringBuilder.Append('#');
        stringBuilder.Append(StringConverter.FormatIntSpecC(color.R));
        stringBuilder.Append(StringConverter.FormatIntSpecC(color.G));
        stringBuilder.Append(StringConverter.FormatIntSpecC(color.B));
        string result = stringBuilder.ToString();
        return result;
    }

    /// <summary>
    /// Rewrites letter-and-digit references into R and C notation, as offsets from the zero-based
    /// row and column, or as plain numbers where marked with '$' or where row or column is -1. Text
    /// between references goes through AppendSegment, which also turns '$' column letters into C
    /// numbers. With row 0 and column 0, "=A1+B2" becomes "=R[0]C[0]+R[1]C[1]".
    /// </summary>
    public static string ConvertR1C1ToA1(string formula, int row, int column)
    {
        // When the formula starts with the first pooled string and also with one of seven others,
        // the first of those seven that matches is returned in place of the whole formula.
        if (formula.StartsWith(StringPool.Lookup(-187701406)))
        {
            if (formula.StartsWith(StringPool.Lookup(-187701387)))
            {
                return StringPool.Lookup(-187701387);
            }

            if (formula.StartsWith(StringPool.Lookup(-187701381)))
            {
                return StringPool.Lookup(-187701381);
            }

            if (formula.StartsWith(StringPool.Lookup(-187701432)))
            {
                return StringPool.Lookup(-187701432);
            }

            if (formula.StartsWith(StringPool.Lookup(-187701415)))
            {
                return StringPool.Lookup(-187701415);
            }

            if (formula.StartsWith(StringPool.Lookup(-187701460)))
            {
                return StringPool.Lookup(-187701460);
            }

            if (formula.StartsWith(StringPool.Lookup(-187701454)))
            {
                return StringPool.Lookup(-187701454);
            }

            if (formula.StartsWith(StringPool.Lookup(-187701503)))
            {
                return StringPool.Lookup(-187701503);
            }
        }

        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        // copied marks the first character not yet appended and lastHandled the last character
        // consumed by a token; together they decide which raw text is flushed before each
        // reference and at the end.
        int copied = 0;
        int lastHandled = -1;
        for (int i = 0; i < formula.Length; i++)
        {
            char c = formula[i];
            // An opening quote skips to the closing quote or to the end, so digits inside a string
            // literal never start a reference; the skipped text is still flushed later with its
            // surrounding segment.
            if (c == '"')
            {
                i++;
                for (; i < formula.Length; i++)
                {
                    if (formula[i] == '"')
                    {
                        break;
                    }
                }

                continue;
            }

            // A digit anchors a possible reference: end becomes the last digit of the run, or the
            // formula's last character when the digits run to the end.
            if (char.IsDigit(c))
            {
                bool isSheetIndex = false;
                int start = copied;
                int end = formula.Length - 1;
                int j;
                for (j = i + 1; j < formula.Length; j++)
                {
                    char next = formula[j];
                    if (!char.IsDigit(next))
                    {
                        // Digits directly followed by '!' are a sheet index, not a row.
                        if (next == '!')
                        {
                            isSheetIndex = true;
                        }

                        end = j - 1;
                        break;
                    }
                }

                j = i - 1;
                if (isSheetIndex)
                {
                    // Copies everything from copied through the '!', a length of end - copied + 2,
                    // and resumes after it without converting.
                    builder.Append(formula, copied, end - copied + 2);
                    copied = end + 2;
                    i = end + 1;
                    lastHandled = i;
                    continue;
                }

                // Walks back over letters and '$' to find where the reference starts; for "$A$1",
                // start moves to the first '$'. With no letters, start stays at copied and
                // AppendR1C1Reference then copies the run as plain text.
                for (; j >= 0 && (char.IsLetter(formula, j) || formula[j] == '$'); j--)
                {
                    start = j;
                }

                // Flushes the raw text between the previous token and this one, stopping just
                // before start.
                if (start != copied)
                {
                    AppendSegment(builder, formula, copied, start - 1);
                }

                // A token joined to an underscore on either side is copied as written rather than
                // converted.
                if (start > 0 && formula[start - 1] == '_' || end < formula.Length - 1 && formula[end + 1] == '_')
                {
                    builder.Append(formula, start, end - start + 1);
                }
                else
                {
                    AppendR1C1Reference(builder, formula, start, end, row, column);
                }

                // Resumes after the token; the loop's i++ moves past end.
                i = end;
                copied = end + 1;
                lastHandled = end;
            }
        }

        // Flushes any text after the last token; an empty formula matches the initial -1 and
        // returns an empty string.
        if (lastHandled != formula.Length - 1)
        {
            AppendSegment(builder, formula, lastHandled + 1, formula.Length - 1);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Copies text[start..end] inclusive, except that a '$' directly followed by letters becomes
    /// 'C' plus the one-based column number, so "$B" becomes "C2" and "$AA" becomes "C27". A letter
    /// run longer than three characters makes ParseColumnIndex throw, and start past end appends
    /// nothing.
    /// </summary>
    private static void AppendSegment(System.Text.StringBuilder builder, string text, int start, int end)
    {
        for (int i = start; i <= end; i++)
        {
            // A '$' at the end of the range or before a non-letter is copied unchanged.
            if (text[i] == '$' && i != end && char.IsLetter(text[i + 1]))
            {
                int lettersEnd = end;
                int j;
                // The letter run stops at the first non-letter; if it reaches end, lettersEnd
                // stays at end.
                for (j = i + 2; j <= end; j++)
                {
                    if (!char.IsLetter(text[j]))
                    {
                        lettersEnd = j - 1;
                        break;
                    }
                }

                int columnIndex = ParseColumnIndex(text, i + 1, lettersEnd);
                builder.Append('C');
                builder.Append(columnIndex + 1);
                i = lettersEnd;
            }
            else
            {
                builder.Append(text[i]);
            }
        }
    }

    /// <summary>
    /// Writes the token text[start..end] in R and C form, with relative parts as bracketed offsets
    /// from row and column and absolute parts as one-based numbers. "$A$1" gives "R1C1", and with
    /// row 4 and column 2, "B3" gives "R[-2]C[-1]". Tokens that are not letters followed by digits
    /// fall back to AppendSegment.
    /// </summary>
    private static void AppendR1C1Reference(System.Text.StringBuilder builder, string text, int start, int end, int row, int column)
    {
        int i;
        int digitsStart;
        int lettersEnd;
        bool columnAbsolute;
        bool rowAbsolute = false;
        columnAbsolute = text[start] == '$';
        if (columnAbsolute)
        {
            start++;
        }

        // A '$' followed directly by digits is written as 'R' plus those digits with no column
        // part, so "$5" becomes "R5".
        if (columnAbsolute && char.IsDigit(text[start]))
        {
            builder.Append('R');
            builder.Append(text, start, end - start + 1);
            return;
        }

        // A token that does not start with a letter after any '$' is treated as plain text.
        if (!char.IsLetter(text[start]))
        {
            AppendSegment(builder, text, start, end);
            return;
        }

        lettersEnd = -1;
        digitsStart = -1;
        // Finds where the column letters end: the first digit starts the row, or a '$' marks an
        // absolute row whose digits begin after it.
        for (i = start + 1; i <= end; i++)
        {
            char c = text[i];
            if (char.IsDigit(c))
            {
                lettersEnd = i - 1;
                digitsStart = i;
                break;
            }

            if (c == '$')
            {
                lettersEnd = i - 1;
                rowAbsolute = true;
                digitsStart = i + 1;
                break;
            }
        }

        // Text is copied through AppendSegment when the letters are not followed by row digits,
        // the digits run past the token, or there are four or more letters. ParseColumnIndex
        // accepts up to three letters, so one- to three-letter columns convert.
        if (lettersEnd == -1 || digitsStart == -1 || digitsStart > end || lettersEnd - start >= 3)
        {
            AppendSegment(builder, text, start, end);
            return;
        }

        builder.Append('R');
        int rowNumber = int.Parse(text.Substring(digitsStart, end - digitsStart + 1));
        // The relative offset is rowNumber - row - 1 because rowNumber is one-based and row
        // zero-based, so row 0 and "A1" give R[0].
        if (rowAbsolute || row == -1)
        {
            builder.Append(rowNumber);
        }
        else
        {
            builder.Append('[');
            builder.Append(rowNumber - row - 1);
            builder.Append(']');
        }

        builder.Append('C');
        // ParseColumnIndex already returns a zero-based index, so the relative offset needs no
        // adjustment and the absolute form adds 1 back.
        int columnIndex = ParseColumnIndex(text, start, lettersEnd);
        if (columnAbsolute || column == -1)
        {
            builder.Append(columnIndex + 1);
            return;
        }

        builder.Append('[');
        builder.Append(columnIndex - column);
        builder.Append(']');
    }

    /// <summary>
    /// Reads the letters as a base-26 number in which A is 1 and Z is 26, in either case, then
    /// subtracts one, so "A" gives 0, "Z" gives 25 and "AB" gives 27 (1*26 + 2 - 1).
    /// </summary>
    private static int ParseColumnIndex(string text, int start, int end)
    {
        // Only one to three letters are accepted. Longer runs, an empty range or null text throw a
        // FormulaException.
        if (text == null || start > end || end - start > 2)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187701483) + text);
        }

        int i = start;
        int index = 0;
        for (; i <= end; i++)
        {
            char c = text[i];
            if (c >= 'A' && c <= 'Z')
            {
                index = index * 26 + c - 'A' + 1;
                continue;
            }

            if (c >= 'a' && c <= 'z')
            {
                index = index * 26 + c - 'a' + 1;
                continue;
            }

            // Any non-letter inside the range throws the same FormulaException as an over-long
            // run.
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187701483) + text);
        }

        if (index > 0)
        {
            index--;
        }

        return index;
    }

    /// <summary>
    /// Rewrites R and C tokens into letter-and-digit references, resolving bracketed offsets
    /// against the zero-based row and column. An 'R' token goes to AppendA1Reference. A 'C' that
    /// does not follow a letter goes to TryAppendColumnReference when it is followed by a digit,
    /// '[' or ":C". All other text is copied through unchanged at the next flush.
    /// </summary>
    public static string ConvertA1ToR1C1(string formula, int row, int column)
    {
        int i;
        char c;
        int copied;
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        copied = 0;
        int lastHandled = -1;
        for (i = 0; i < formula.Length; i++)
        {
            c = formula[i];
            switch (c)
            {
                // A doubled quote inside a string counts as an escaped quote, so scanning
                // continues past it; an unterminated string hides the rest of the formula from
                // reference detection.
                case '"':
                {
                    i++;
                    for (; i < formula.Length; i++)
                    {
                        c = formula[i];
                        if (c == '"')
                        {
                            if (i + 1 >= formula.Length || formula[i + 1] != '"')
                            {
                                break;
                            }

                            i++;
                        }
                    }

                    continue;
                }
                // Single-quoted text, with '' as an escaped quote, is skipped the same way so
                // letters inside it are not read as references.
                case '\'':
                {
                    i++;
                    for (; i < formula.Length; i++)
                    {
                        c = formula[i];
                        if (c == '\'')
                        {
                            if (i + 1 >= formula.Length || formula[i + 1] != '\'')
                            {
                                break;
                            }

                            i++;
                        }
                    }

                    continue;
                }
                case 'R':
                case 'r':
                {
                    // An 'R' preceded by a letter or '_', or followed by a letter other than C or
                    // c, is part of a longer word and left alone: the R in "ROW" is skipped, while
                    // "RC" and "R1C1" are converted.
                    if (i > 0 && (char.IsLetter(formula[i - 1]) || formula[i - 1] == '_') || i + 1 < formula.Length && char.IsLetter(formula[i + 1]) && formula[i + 1] != 'C' && formula[i + 1] != 'c')
                    {
                        continue;
                    }

                    if (i != copied)
                    {
                        // Flushes the raw text since the previous token before writing this one.
                        stringBuilder.Append(formula, copied, i - copied);
                    }

                    int j;
                    char next;
                    int end = formula.Length - 1;
                    bool inBracket = false;
                    // The token spans letters, digits and whole bracketed groups, and ends before
                    // the first other character outside brackets; if there is none, end stays at
                    // the last character.
                    for (j = i + 1; j < formula.Length; j++)
                    {
                        next = formula[j];
                        if (next == '[')
                        {
                            inBracket = true;
                        }
                        else if (next == ']')
                        {
                            inBracket = false;
                        }
                        else if (!inBracket && !char.IsLetterOrDigit(next) && next != '[' && next != ']')
                        {
                            end = j - 1;
                            break;
                        }
                    }

                    // A '[' with no closing ']' before the end of the formula makes the whole
                    // formula invalid.
                    if (inBracket)
                    {
                        ThrowInvalidReference(formula, row, column);
                    }

                    // AppendA1Reference can move end for a row range such as "R2:R5", so i and
                    // copied are taken from end only after the call.
                    AppendA1Reference(stringBuilder, formula, i, ref end, row, column);
                    i = end;
                    copied = end + 1;
                    lastHandled = end;
                    continue;
                }
                case 'C':
                case 'c':
                    break;
                default:
                    continue;
            }

            // Only a 'C' that does not continue a word can start a column reference.
            if (i <= 0 || !char.IsLetter(formula[i - 1]))
            {
                if (i + 1 < formula.Length)
                {
                    if (char.IsDigit(formula[i + 1]) || formula[i + 1] == '[')
                    {
                        // When TryAppendColumnReference declines, copied is left alone and the
                        // text is later flushed as ordinary characters.
                        if (!TryAppendColumnReference(stringBuilder, formula, copied, ref i, row, column))
                        {
                            continue;
                        }

                        copied = i + 1;
                        lastHandled = i;
                        continue;
                    }
                }

                // Handles a column range in which an uppercase 'C' is followed by ':' and another
                // 'C' instead of a digit.
                if (i + 2 < formula.Length && formula[i + 1] == ':' && formula[i + 2] == 'C' && TryAppendColumnReference(stringBuilder, formula, copied, ref i, row, column))
                {
                    copied = i + 1;
                    lastHandled = i;
                }
            }
        }

        // Copies the characters after the last token; if the formula ends in a reference, nothing
        // is left to copy.
        if (lastHandled != formula.Length - 1)
        {
            stringBuilder.Append(formula, lastHandled + 1, formula.Length - lastHandled - 1);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Turns a column token starting at position into an A1 column range and returns true, leaving
    /// position on the token's last character. "C3" gives "$" plus the name for index 2, then ':'
    /// and the same again. With column 2, "C[1]" gives the name for index 3 twice, without '$'. In
    /// a "C..:C.." pair each side converts separately.
    /// </summary>
    private static bool TryAppendColumnReference(System.Text.StringBuilder builder, string text, int copyFrom, ref int position, int row, int column)
    {
        int i;
        int start;
        bool isRange;
        bool inBracket = false;
        isRange = false;
        int end = text.Length - 1;
        int rangeEnd = text.Length - 1;
        bool hasBracket = false;
        // Brackets are tracked with a flag. Outside them, a ':' followed by C or c ends the first
        // part at end and marks a range. Any other non-digit ends the token and sets rangeEnd, and
        // also end when no range has been seen.
        for (i = position + 1; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '[')
            {
                inBracket = true;
                hasBracket = true;
            }
            else if (c == ']')
            {
                inBracket = false;
            }
            else if (!inBracket)
            {
                if (c == ':' && i + 1 < text.Length)
                {
                    if (text[i + 1] == 'C' || text[i + 1] == 'c')
                    {
                        end = i - 1;
                        i++;
                        isRange = true;
                        continue;
                    }
                }

                if (!char.IsDigit(c) && c != '[' && c != ']')
                {
                    rangeEnd = i - 1;
                    if (isRange)
                    {
                        break;
                    }

                    end = i - 1;
                    break;
                }
            }
        }

        // Without brackets or a range, a token followed by '.' is not taken as a column reference,
        // so the caller keeps it as raw text.
        if (!hasBracket && !isRange && end + 1 < text.Length && text[end + 1] == '.')
        {
            return false;
        }

        if (copyFrom != position)
        {
            // The pending raw text is flushed only once the token is known to convert.
            builder.Append(text, copyFrom, position - copyFrom);
        }

        bool absolute = true;
        int columnIndex = 0;
        // Part 0 writes the first column; part 1 writes ':' and then either converts the range's
        // second column or repeats the first.
        for (int part = 0; part < 2; part++)
        {
            absolute = true;
            if (part == 1)
            {
                builder.Append(':');
                if (isRange)
                {
                    // In a range, the second part starts at the second 'C', two characters past
                    // the first part's end, and runs to rangeEnd.
                    position = end + 2;
                    end = rangeEnd;
                }
                else
                {
                    if (position != end && (column == -1 || text[position + 1] != '['))
                    {
                        builder.Append('$');
                    }

                    DateConverter3.AppendColumnName(builder, columnIndex);
                    break;
                }
            }

            start = position;
            // A '[' right after the C marks a relative column.
            if (start != end && text[start + 1] == '[')
            {
                absolute = false;
            }

            try
            {
                if (absolute || column == -1)
                {
                    // A bare C means the current column, or 'A' when column is -1.
                    if (start == end)
                    {
                        if (column == -1)
                        {
                            builder.Append('A');
                        }
                        else
                        {
                            DateConverter3.AppendColumnName(builder, column);
                        }
                    }
                    else
                    {
                        builder.Append('$');
                        if (absolute)
                        {
                            // Absolute numbers are one-based, so C3 gives index 2; with column -1,
                            // a bracketed value is read from inside the brackets instead.
                            columnIndex = int.Parse(text.Substring(start + 1, end - start)) - 1;
                        }
                        else
                        {
                            columnIndex = int.Parse(text.Substring(start + 2, end - start - 2)) - 1;
                        }

                        // Indexes above 16383 or below 0 are rejected through
                        // ThrowInvalidReference.
                        if (columnIndex > 16383 || columnIndex < 0)
                        {
                            ThrowInvalidReference(text, row, column);
                        }

                        DateConverter3.AppendColumnName(builder, columnIndex);
                    }
                }
                else
                {
                    // A relative column adds the bracketed offset to column, so column 2 with
                    // "C[-1]" gives index 1.
                    columnIndex = column + int.Parse(text.Substring(start + 2, end - start - 2));
                    if (columnIndex > 16383 || columnIndex < 0)
                    {
                        ThrowInvalidReference(text, row, column);
                    }

                    DateConverter3.AppendColumnName(builder, columnIndex);
                }
            }
            catch (System.Exception)
            {
                // Any failure inside, including parse errors and the FormulaException from
                // ThrowInvalidReference itself, is reported as the same invalid-reference error.
                ThrowInvalidReference(text, row, column);
            }
        }

        // position ends on the token's last character, including a range's second part.
        position = rangeEnd;
        return true;
    }

    /// <summary>
    /// Converts one R token, text[start..end], to A1 form. With a C inside, it writes a cell
    /// reference, column first. Without one, it writes a row range, either from an explicit
    /// "R..:R.." pair or by repeating a single row. Bracketed parts are offsets from the zero-based
    /// row and column, and other numbers are one-based with '$'. end is passed by reference so that
    /// a row range can extend it.
    /// </summary>
    private static void AppendA1Reference(System.Text.StringBuilder builder, string text, int start, ref int end, int row, int column)
    {
        int rowPos, columnPos;
        bool rowAbsolute = true;
        bool columnAbsolute = true;
        columnPos = -1;
        int k;
        // columnPos is the first C or c in the token, or -1 for a row-only token.
        for (k = start; k <= end; k++)
        {
            if (text[k] != 'C' && text[k] != 'c')
            {
                continue;
            }

            columnPos = k;
            break;
        }

        rowPos = start;
        if (columnPos == -1)
        {
            // A ':' right after the token starts a row range such as "R2:R5".
            if (end + 1 != text.Length && text[end + 1] == ':')
            {
                for (int part = 0; part < 2; part++)
                {
                    if (part == 1)
                    {
                        builder.Append(':');
                        // The second part begins two characters past the first part's end, at its
                        // 'R'; its digits and brackets are scanned to find the new end.
                        rowPos = end + 2;
                        bool inBracket = false;
                        for (int scan = rowPos + 1; scan < text.Length; scan++)
                        {
                            char c = text[scan];
                            if (c == '[')
                            {
                                inBracket = true;
                            }
                            else if (c == ']')
                            {
                                inBracket = false;
                            }
                            else if (!inBracket && !char.IsDigit(c) && c != '[' && c != ']')
                            {
                                end = scan - 1;
                                break;
                            }
                        }

                        // If the scan reached the formula's end without a break, end still points
                        // into the first part, so it moves to the last character; "R2:R5" then
                        // ends with end 4 and yields "$2:$5".
                        if (rowPos > end)
                        {
                            end = text.Length - 1;
                        }
                    }

                    rowAbsolute = true;
                    // A bracket or a ':' right after R makes this part relative, so a bare R means
                    // the current row.
                    if (text[rowPos + 1] == '[' || text[rowPos + 1] == ':')
                    {
                        rowAbsolute = false;
                    }

                    if (rowAbsolute || row == -1)
                    {
                        builder.Append('$');
                        int rowNumber = 0;
                        if (end > rowPos)
                        {
                            rowNumber = int.Parse(text.Substring(rowPos + 1, end - rowPos));
                        }

                        // Absolute rows outside 1..1048575 throw.
                        if (rowNumber > 1048575 || rowNumber < 1)
                        {
                            ThrowInvalidReference(text, row, column);
                        }

                        builder.Append(rowNumber);
                    }
                    else
                    {
                        // A relative row is row + 1 plus the bracketed offset, and a bare R adds
                        // nothing; row 4 with "R[-1]" gives 4.
                        int rowNumber = row + 1;
                        if (end > rowPos + 2)
                        {
                            rowNumber += int.Parse(text.Substring(rowPos + 2, end - rowPos - 2));
                        }

                        if (rowNumber > 1048575 || rowNumber < 1)
                        {
                            ThrowInvalidReference(text, row, column);
                        }

                        builder.Append(rowNumber);
                    }
                }

                return;
            }

            // A single row with no C and no range is written as a one-row range: "R2" becomes
            // "$2:$2", and with row 4, "R[1]" becomes "6:6".
            if (rowPos == end || text[rowPos + 1] == '[')
            {
                rowAbsolute = false;
            }

            int singleRow = 0;
            if (rowAbsolute || row == -1)
            {
                builder.Append('$');
                if (end > rowPos)
                {
                    singleRow = int.Parse(text.Substring(rowPos + 1, end - rowPos));
                }

                if (singleRow > 1048575 || singleRow < 1)
                {
                    ThrowInvalidReference(text, row, column);
                }

                builder.Append(singleRow);
            }
            else
            {
                singleRow = row + 1;
                if (end > rowPos + 2)
                {
                    singleRow += int.Parse(text.Substring(rowPos + 2, end - rowPos - 2));
                }

                if (singleRow > 1048575 || singleRow < 1)
                {
                    ThrowInvalidReference(text, row, column);
                }

                builder.Append(singleRow);
            }

            builder.Append(':');
            if (rowAbsolute || row == -1)
            {
                builder.Append('$');
            }

            builder.Append(singleRow);
            return;
        }

        // The row is relative when a '[' follows the R, and the column is relative when a '['
        // follows the C.
        if (rowPos + 1 < text.Length && text[rowPos + 1] == '[')
        {
            rowAbsolute = false;
        }

        if (columnPos != end && columnPos + 1 < text.Length && text[columnPos + 1] == '[')
        {
            columnAbsolute = false;
        }

        try
        {
            if (columnAbsolute)
            {
                // A C with nothing after it is the current column, or 'A' when column is -1.
                if (columnPos == end)
                {
                    if (column == -1)
                    {
                        builder.Append('A');
                    }
                    else
                    {
                        DateConverter3.AppendColumnName(builder, column);
                    }
                }
                else
                {
                    builder.Append('$');
                    // One-based absolute column numbers become zero-based indexes for
                    // AppendColumnName, so C4 gives index 3.
                    int columnIndex = int.Parse(text.Substring(columnPos + 1, end - columnPos)) - 1;
                    if (columnIndex > 16383 || columnIndex < 0)
                    {
                        ThrowInvalidReference(text, row, column);
                    }

                    DateConverter3.AppendColumnName(builder, columnIndex);
                }
            }
            else
            {
                int columnIndex = column + int.Parse(text.Substring(columnPos + 2, end - columnPos - 2));
                if (columnIndex > 16383 || columnIndex < 0)
                {
                    ThrowInvalidReference(text, row, column);
                }

                DateConverter3.AppendColumnName(builder, columnIndex);
            }

            if (rowAbsolute)
            {
                // An R immediately followed by C means the current row, written as row + 1, or 1
                // when row is -1.
                if (rowPos + 1 == columnPos)
                {
                    if (row == -1)
                    {
                        builder.Append('1');
                    }
                    else
                    {
                        builder.Append(row + 1);
                    }
                }
                else
                {
                    builder.Append('$');
                    // The row digits lie between R and C; values outside 1..1048576 throw.
                    int rowNumber = int.Parse(text.Substring(rowPos + 1, columnPos - rowPos - 1));
                    if (rowNumber > 1048576 || rowNumber < 1)
                    {
                        ThrowInvalidReference(text, row, column);
                    }

                    builder.Append(rowNumber);
                }
            }
            else
            {
                // The bracket contents sit between "R[" and "]C", hence the length columnPos -
                // rowPos - 3. The zero-based result must lie in 0..1048575 and is written
                // one-based, so row 0 with "R[1]C[2]" gives the name for column index 2 followed
                // by 2.
                int rowIndex = row + int.Parse(text.Substring(rowPos + 2, columnPos - rowPos - 3));
                if (rowIndex > 1048575 || rowIndex < 0)
                {
                    ThrowInvalidReference(text, row, column);
                }

                builder.Append(rowIndex + 1);
            }
        }
        catch (System.Exception)
        {
            // Parse errors and the invalid-reference exception itself are all rethrown as one
            // invalid-reference FormulaException.
            ThrowInvalidReference(text, row, column);
        }
    }

    /// <summary>
    /// Always throws a FormulaException of kind Formula. The message is a pooled string, then the
    /// cell name for row and column, then a second pooled string and the formula text, so code
    /// after a call never runs.
    /// </summary>
    private static void ThrowInvalidReference(string formula, int row, int column)
    {
        string message = StringPool.Lookup(-187701257);
        string cellName = DateConverter3.GetCellName(row, column);
        string suffix = StringPool.Lookup(-187701292);
        throw new FormulaException(ErrorKind.Formula, message + cellName + suffix + formula);
    }
}

/// <summary>
/// Serializes a ConditionRule as record type 504 into a buffer of 22 bytes plus two per character
/// of Text. Id sits at offset 0 and Priority at 4, four bytes each, followed by eight zero bytes,
/// two bytes of Flags at 16, and Text written by BinaryCodec.WriteString from 18. A null Text adds
/// nothing to the size; a three-character text gives 28 bytes.
/// </summary>
internal sealed class BinaryRecord2 : RecordBase3
{
    internal BinaryRecord2(ConditionRule rule)
    {
        RecordType = 504;
        int size = 22 + ((rule.Text == null) ? 0 : (rule.Text.Length * 2));
        RecordData = new byte[size];
        int offset = 0;
        Array.Copy(BitConverter.GetBytes(rule.Id), 0, RecordData, offset, 4);
        offset += 4;
        Array.Copy(BitConverter.GetBytes(rule.Priority), 0, RecordData, offset, 4);
        // Skips Priority's four bytes plus an eight-byte gap that keeps the zeros of the new
        // array.
        offset += 4 + 8;
        // Only the first two bytes of the Flags conversion are copied; BitConverter uses the
        // machine's byte order, as it does for Id and Priority.
        Array.Copy(BitConverter.GetBytes(rule.Flags), 0, RecordData, offset, 2);
        offset += 2;
        BinaryCodec.WriteString(RecordData, offset, rule.Text);
    }
}

/// <summary>
/// Pairs another CipherParameters with a byte array and returns both exactly as given; the array is
/// stored and returned by reference, so a change made through one holder is seen through the other.
/// </summary>
internal sealed class PayloadWrapper : CipherParameters
{
    private CipherParameters inner;
    private byte[] bytes;

    public PayloadWrapper(CipherParameters inner, byte[] bytes)
    {
        this.inner = inner;
        this.bytes = bytes;
    }

    public byte[] GetBytes()
    {
        byte[] result = bytes;
        return result;
    }

    public CipherParameters GetInner()
    {
        CipherParameters result = inner;
        return result;
    }
}

/*
 * Turns presentational attributes of a document element into a StyleDeclaration. Convert picks one
 * Apply method by exact, case-sensitive tag name, and each method reads named attributes and
 * writes property values into a new declaration. Colour attributes all go through one shared,
 * lazily built regex, and size and border attributes are normalised before they are written. Cell
 * styling also reads the nearest table-tagged ancestor within three levels, found through
 * FindAncestor. The row and cell position fields are instance state that Convert sets and
 * ApplyShorthandBorder reads, so a row must be converted before its cells for them to see that
 * row's position.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed partial class BorderShorthandConverter {
    /// <summary>
    /// Handed to every StyleDeclaration that Convert creates.
    /// </summary>
    private ParseContext context;
    /// <summary>
    /// Static, so it is built once by GetColorPattern and then shared by every instance.
    /// </summary>
    private static Regex colorPattern;
    /// <summary>
    /// Position of the most recently converted row among its siblings. Convert sets it, and
    /// ApplyShorthandBorder reads it later when a cell is converted. Until the first row is
    /// converted it holds the enum's default value.
    /// </summary>
    private EdgeMode rowPosition;
    /// <summary>
    /// Set by Convert just before each cell goes to ApplyShorthandBorder, which decides from it
    /// which side properties get the column rule values.
    /// </summary>
    private EdgeMode cellPosition;
    /// <summary>
    /// Rules values that ApplyStyleProperties accepts, matched exactly and case-sensitively by
    /// List.Contains. Four of these ids are the same rule values that ApplyShorthandBorder tells
    /// apart for its cells.
    /// </summary>
    private List<string> rulesKeywords = new List<string>(5){StringDecoder.DecodeString(312695487), StringDecoder.DecodeString(312695084), StringDecoder.DecodeString(312677674), StringDecoder.DecodeString(312697398), StringDecoder.DecodeString(312677665)};
    public BorderShorthandConverter(ParseContext context) {
        this.context = context;
    }
    /// <summary>
    /// Creates the regex with RegexOptions.Compiled only on the first call; every later call
    /// returns the cached instance.
    /// </summary>
    private static Regex GetColorPattern() {
        if (colorPattern == null) {
            colorPattern = new Regex(StringDecoder.DecodeString(312677682), RegexOptions.Compiled);
        }
        return colorPattern;
    }
    /// <summary>
    /// Builds a fresh declaration for each call and fills it through exactly one Apply method, so
    /// nothing from a previous element leaks into it except the row and cell position fields.
    /// </summary>
    public StyleDeclaration Convert(IDocumentStore element) {
        StyleDeclaration style = new StyleDeclaration(context);
        string tagName = element.GetNodeName();
        // Tag names are compared with ==, so only an exact-case match picks a branch. An element
        // that matches none of the names falls through to ApplyFallbackValue.
        if (tagName == "A") {
            ApplyPaddingPair(element, style);
        } else if (tagName == StringDecoder.DecodeString(312677626) || tagName == StringDecoder.DecodeString(312677617)) {
            ApplyLengthProperties(element, style);
        } else if (tagName == StringDecoder.DecodeString(312674124)) {
            ApplyRawWidth(element, style);
        } else if (tagName == StringDecoder.DecodeString(312677526)) {
            ApplyStyleProperties(element, style);
        } else if (tagName == StringDecoder.DecodeString(312677546) || tagName == StringDecoder.DecodeString(312677539)) {
            // Position comes only from whether siblings exist. A previous but no next sibling
            // gives Last, neither gives Single, a next but no previous gives First, and both give
            // Middle. A Single cell later gets no side properties from the table's rules.
            if (element.GetPreviousSibling() != null && element.GetNextSibling() == null) {
                cellPosition = EdgeMode.Last;
            } else if (element.GetPreviousSibling() == null && element.GetNextSibling() == null) {
                cellPosition = EdgeMode.Single;
            } else if (element.GetPreviousSibling() == null && element.GetNextSibling() != null) {
                cellPosition = EdgeMode.First;
            } else {
                cellPosition = EdgeMode.Middle;
            }
            ApplyShorthandBorder(element, style);
        } else if (tagName == StringDecoder.DecodeString(312677560)) {
            // The same sibling test as for cells. The result stays in rowPosition, so every cell
            // converted after this row uses it until another row is converted.
            if (element.GetPreviousSibling() != null && element.GetNextSibling() == null) {
                rowPosition = EdgeMode.Last;
            } else if (element.GetPreviousSibling() == null && element.GetNextSibling() == null) {
                rowPosition = EdgeMode.Single;
            } else if (element.GetPreviousSibling() == null && element.GetNextSibling() != null) {
                rowPosition = EdgeMode.First;
            } else {
                rowPosition = EdgeMode.Middle;
            }
            ApplyFirstLength(element, style);
        } else if (tagName == "P" || tagName == StringDecoder.DecodeString(312677504) || tagName == StringDecoder.DecodeString(312677553)) {
            ApplyWidthOnly(element, style);
        } else {
            ApplyFallbackValue(element, style);
        }
        return style;
    }
    /// <summary>
    /// Copies any non-empty value of this attribute unchanged. ApplyStyleProperties reads the same
    /// attribute but accepts only two exact values.
    /// </summary>
    internal void ApplyFallbackValue(IDocumentStore element, StyleDeclaration style) {
        if (element.HasAttribute(StringDecoder.DecodeString(312677281))) {
            string value = element.GetAttribute(StringDecoder.DecodeString(312677281));
            if (!string.IsNullOrEmpty(value)) {
                style.SetProperty(StringDecoder.DecodeString(312702458), value, null);
            }
        }
    }
    /// <summary>
    /// Only the attribute's presence counts, and its value is never read. Even an empty value sets
    /// both fixed property values.
    /// </summary>
    internal void ApplyPaddingPair(IDocumentStore element, StyleDeclaration style) {
        if (element.HasAttribute(StringDecoder.DecodeString(312676920))) {
            style.SetProperty(StringDecoder.DecodeString(312701450), StringDecoder.DecodeString(312703748), null);
            style.SetProperty(StringDecoder.DecodeString(312703387), StringDecoder.DecodeString(312700137), null);
        }
    }
    /// <summary>
    /// The colour attribute's id is also used as the property name, so the colour is copied across
    /// under one name once normalised.
    /// </summary>
    internal void ApplyLengthProperties(IDocumentStore element, StyleDeclaration style) {
        if (element.HasAttribute(StringDecoder.DecodeString(312701450))) {
            string color = element.GetAttribute(StringDecoder.DecodeString(312701450));
            if (!string.IsNullOrEmpty(color)) {
                // When the pattern matches, only the matched substring is kept, behind a fixed
                // prefix. When it does not match, the raw attribute value is written unchanged.
                Match match = GetColorPattern().Match(color);
                if (match.Success) {
                    color = StringDecoder.DecodeString(312677356) + match.Value;
                }
                style.SetProperty(StringDecoder.DecodeString(312701450), color, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312702578))) {
            string size = element.GetAttribute(StringDecoder.DecodeString(312702578));
            if (!string.IsNullOrEmpty(size)) {
                // The size text is parsed into a record, and its float value is truncated to int.
                // If parsing throws DecodeException2, the raw text is written to the property as
                // it is.
                try {
                    RecordReader reader = new RecordReader();
                    LineStyleBase parsed = (LineStyleBase)reader.CreateRecord(size);
                    // Indexing [0] is reached only for non-empty text. A leading sign makes the
                    // value relative to 3: a parsed -1 gives 2, +2 gives 5, and an unsigned 4
                    // stays 4.
                    if (size[0] == '-' || size[0] == '+') {
                        size = ToWidthKeyword(3 + (int)parsed.GetFloatValue(1));
                    } else {
                        size = ToWidthKeyword((int)parsed.GetFloatValue(1));
                    }
                } catch (DecodeException2) {
                }
                style.SetProperty(StringDecoder.DecodeString(312699953), size, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677446))) {
            string face = element.GetAttribute(StringDecoder.DecodeString(312677446));
            if (!string.IsNullOrEmpty(face)) {
                style.SetProperty(StringDecoder.DecodeString(312702286), face, null);
            }
        }
    }
    /// <summary>
    /// Writes properties from the element's own attributes in a fixed order, then looks at the
    /// alignment of the direct parent, and finally at the two-value attribute.
    /// </summary>
    internal void ApplyStyleProperties(IDocumentStore element, StyleDeclaration style) {
        if (element.HasAttribute(StringDecoder.DecodeString(312703186))) {
            string value = element.GetAttribute(StringDecoder.DecodeString(312703186));
            if (!string.IsNullOrEmpty(value)) {
                style.SetProperty(StringDecoder.DecodeString(312703186), value, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312701047))) {
            string border = element.GetAttribute(StringDecoder.DecodeString(312701047));
            if (!string.IsNullOrEmpty(border)) {
                int width;
                // Unparseable text falls back to 1. So "3" becomes 3 and any non-integer text
                // becomes 1, each followed by the fixed suffix. The second property gets a fixed
                // style whenever the attribute is non-empty, even for a width of 0.
                if (!int.TryParse(border, out width)) {
                    width = 1;
                }
                border = width.ToString() + StringDecoder.DecodeString(312695330);
                style.SetProperty(StringDecoder.DecodeString(312701513), border, null);
                style.SetProperty(StringDecoder.DecodeString(312701898), StringDecoder.DecodeString(312695635), null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677469))) {
            string rules = element.GetAttribute(StringDecoder.DecodeString(312677469));
            if (!string.IsNullOrEmpty(rules)) {
                // Only an exact member of rulesKeywords sets the fixed property. Any other rules
                // value writes nothing.
                if (rulesKeywords.Contains(rules)) {
                    style.SetProperty(StringDecoder.DecodeString(312700936), StringDecoder.DecodeString(312695764), null);
                }
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677457))) {
            string background = element.GetAttribute(StringDecoder.DecodeString(312677457));
            if (!string.IsNullOrEmpty(background)) {
                Match backgroundMatch = GetColorPattern().Match(background);
                if (backgroundMatch.Success) {
                    background = StringDecoder.DecodeString(312677356) + backgroundMatch.Value;
                }
                style.SetProperty(StringDecoder.DecodeString(312701079), background, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677475))) {
            string borderColor = element.GetAttribute(StringDecoder.DecodeString(312677475));
            if (!string.IsNullOrEmpty(borderColor)) {
                Match borderMatch = GetColorPattern().Match(borderColor);
                if (borderMatch.Success) {
                    borderColor = StringDecoder.DecodeString(312677356) + borderMatch.Value;
                }
                style.SetProperty(StringDecoder.DecodeString(312700946), borderColor, null);
                // The border colour writes the same style property name that the border attribute
                // wrote above, and its write comes second.
                style.SetProperty(StringDecoder.DecodeString(312701898), StringDecoder.DecodeString(312695672), null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677489))) {
            string align = element.GetAttribute(StringDecoder.DecodeString(312677489));
            if (!string.IsNullOrEmpty(align)) {
                // Lowercasing makes only this align comparison case-insensitive. The only value
                // acted on sets one fixed property.
                align = align.ToLower();
                if (align == StringDecoder.DecodeString(312694427)) {
                    style.SetProperty(StringDecoder.DecodeString(312702128), StringDecoder.DecodeString(312677381), null);
                }
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677396))) {
            string spacing = element.GetAttribute(StringDecoder.DecodeString(312677396));
            if (!string.IsNullOrEmpty(spacing)) {
                style.SetProperty(StringDecoder.DecodeString(312700961), spacing, null);
            }
        }
        // Only the direct parent is checked, and only when it is an element whose name matches one
        // of two tags. When its lowercased align equals the value tested above, two properties get
        // the same fixed value.
        if (element.GetParent() != null && element.GetParent().GetNodeKind() == NodeKind.Element) {
            IDocumentStore parent = (IDocumentStore)element.GetParent();
            if (parent.GetNodeName() == StringDecoder.DecodeString(312677504) || parent.GetNodeName() == StringDecoder.DecodeString(312677546)) {
                if (parent.HasAttribute(StringDecoder.DecodeString(312677489))) {
                    string parentAlign = parent.GetAttribute(StringDecoder.DecodeString(312677489));
                    if (!string.IsNullOrEmpty(parentAlign) && StringDecoder.DecodeString(312694427) == parentAlign.ToLower()) {
                        style.SetProperty(StringDecoder.DecodeString(312701965), StringDecoder.DecodeString(312694298), null);
                        style.SetProperty(StringDecoder.DecodeString(312702034), StringDecoder.DecodeString(312694298), null);
                    }
                }
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677281))) {
            string direction = element.GetAttribute(StringDecoder.DecodeString(312677281));
            if (!string.IsNullOrEmpty(direction)) {
                // Unlike ApplyFallbackValue, only two exact values are copied here, and anything
                // else is dropped.
                if (StringDecoder.DecodeString(312695990) == direction || StringDecoder.DecodeString(312695968) == direction) {
                    style.SetProperty(StringDecoder.DecodeString(312702458), direction, null);
                }
            }
        }
    }
    internal void ApplyShorthandBorder(IDocumentStore element, StyleDeclaration style) {
        // Searches at most three levels up, for example cell, row, row group, table. A deeper
        // table gives null, and then all table-derived properties are skipped, but the cell's own
        // attributes below still apply.
        IDocumentStore table = FindAncestor(element, StringDecoder.DecodeString(312677526), 3);
        if (table != null) {
            if (table.HasAttribute(StringDecoder.DecodeString(312701047))) {
                string border = table.GetAttribute(StringDecoder.DecodeString(312701047));
                if (!string.IsNullOrEmpty(border)) {
                    int width;
                    if (!int.TryParse(border, out width)) {
                        width = 1;
                    }
                    // A width of 0 writes one fixed width and style pair. Any other width,
                    // including the fallback 1 for unparseable text, writes the other pair.
                    if (width == 0) {
                        style.SetProperty(StringDecoder.DecodeString(312701513), StringDecoder.DecodeString(312690894), null);
                        style.SetProperty(StringDecoder.DecodeString(312701898), StringDecoder.DecodeString(312695084), null);
                    } else {
                        style.SetProperty(StringDecoder.DecodeString(312701513), StringDecoder.DecodeString(312677410), null);
                        style.SetProperty(StringDecoder.DecodeString(312701898), StringDecoder.DecodeString(312695647), null);
                    }
                }
            }
            if (table.HasAttribute(StringDecoder.DecodeString(312677469))) {
                string rules = table.GetAttribute(StringDecoder.DecodeString(312677469));
                // Row and column values start at the same defaults. Four rule values change them,
                // and any other non-empty value keeps the defaults, which are still written to the
                // cell's sides below.
                string rowWidth = StringDecoder.DecodeString(312690894);
                string columnWidth = StringDecoder.DecodeString(312690894);
                string rowStyle = StringDecoder.DecodeString(312695084);
                string columnStyle = StringDecoder.DecodeString(312695084);
                if (!string.IsNullOrEmpty(rules)) {
                    if (rules == StringDecoder.DecodeString(312697398)) {
                        rowWidth = StringDecoder.DecodeString(312694656);
                        rowStyle = StringDecoder.DecodeString(312695647);
                        columnWidth = StringDecoder.DecodeString(312690894);
                        columnStyle = StringDecoder.DecodeString(312695084);
                    } else if (rules == StringDecoder.DecodeString(312677674)) {
                        columnWidth = StringDecoder.DecodeString(312694656);
                        columnStyle = StringDecoder.DecodeString(312695647);
                        rowWidth = StringDecoder.DecodeString(312690894);
                        rowStyle = StringDecoder.DecodeString(312695084);
                    } else if (rules == StringDecoder.DecodeString(312695084)) {
                        rowWidth = columnWidth = StringDecoder.DecodeString(312690894);
                        rowStyle = columnStyle = StringDecoder.DecodeString(312695084);
                    } else if (rules == StringDecoder.DecodeString(312695487)) {
                        rowWidth = columnWidth = StringDecoder.DecodeString(312694656);
                        rowStyle = columnStyle = StringDecoder.DecodeString(312695647);
                    }
                    // Column values go on the cell's sides according to its position among
                    // siblings: Last gets one side, First the opposite side, Middle both, and
                    // Single none.
                    switch (cellPosition) {
                    case EdgeMode.Last:
                        style.SetProperty(StringDecoder.DecodeString(312701682), columnWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701716), columnStyle, null);
                        break;
                    case EdgeMode.First:
                        style.SetProperty(StringDecoder.DecodeString(312701601), columnWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701635), columnStyle, null);
                        break;
                    case EdgeMode.Middle:
                        style.SetProperty(StringDecoder.DecodeString(312701601), columnWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701635), columnStyle, null);
                        style.SetProperty(StringDecoder.DecodeString(312701682), columnWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701716), columnStyle, null);
                        break;
                    }
                    // Row values use the rowPosition left by the last converted row, with the same
                    // pattern: Last one side, First the other, Middle both, Single nothing.
                    switch (rowPosition) {
                    case EdgeMode.Last:
                        style.SetProperty(StringDecoder.DecodeString(312701595), rowWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701757), rowStyle, null);
                        break;
                    case EdgeMode.First:
                        style.SetProperty(StringDecoder.DecodeString(312701675), rowWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701709), rowStyle, null);
                        break;
                    case EdgeMode.Middle:
                        style.SetProperty(StringDecoder.DecodeString(312701595), rowWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701757), rowStyle, null);
                        style.SetProperty(StringDecoder.DecodeString(312701675), rowWidth, null);
                        style.SetProperty(StringDecoder.DecodeString(312701709), rowStyle, null);
                        break;
                    }
                }
            }
            if (table.HasAttribute(StringDecoder.DecodeString(312677475))) {
                string borderColor = table.GetAttribute(StringDecoder.DecodeString(312677475));
                if (!string.IsNullOrEmpty(borderColor)) {
                    Match borderMatch = GetColorPattern().Match(borderColor);
                    if (borderMatch.Success) {
                        borderColor = StringDecoder.DecodeString(312677356) + borderMatch.Value;
                    }
                    style.SetProperty(StringDecoder.DecodeString(312700946), borderColor, null);
                    style.SetProperty(StringDecoder.DecodeString(312701898), StringDecoder.DecodeString(312695672), null);
                }
            }
            // The table's padding is copied into every cell found under it.
            if (table.HasAttribute(StringDecoder.DecodeString(312677432))) {
                string padding = table.GetAttribute(StringDecoder.DecodeString(312677432));
                if (!string.IsNullOrEmpty(padding)) {
                    style.SetProperty(StringDecoder.DecodeString(312702787), padding, null);
                }
            }
        }
        // From here on the cell's own attributes are applied, whether or not a table was found.
        if (element.HasAttribute(StringDecoder.DecodeString(312677489))) {
            string align = element.GetAttribute(StringDecoder.DecodeString(312677489));
            if (!string.IsNullOrEmpty(align)) {
                style.SetProperty(StringDecoder.DecodeString(312703370), align, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312678342))) {
            string verticalAlign = element.GetAttribute(StringDecoder.DecodeString(312678342));
            if (!string.IsNullOrEmpty(verticalAlign)) {
                style.SetProperty(StringDecoder.DecodeString(312703353), verticalAlign, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312703186))) {
            string value = element.GetAttribute(StringDecoder.DecodeString(312703186));
            if (!string.IsNullOrEmpty(value)) {
                style.SetProperty(StringDecoder.DecodeString(312703186), value, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312702268))) {
            string value = element.GetAttribute(StringDecoder.DecodeString(312702268));
            if (!string.IsNullOrEmpty(value)) {
                style.SetProperty(StringDecoder.DecodeString(312702268), value, null);
            }
        }
        if (element.HasAttribute(StringDecoder.DecodeString(312677457))) {
            string background = element.GetAttribute(StringDecoder.DecodeString(312677457));
            if (!string.IsNullOrEmpty(background)) {
                Match backgroundMatch = GetColorPattern().Match(background);
                if (backgroundMatch.Success) {
                    background = StringDecoder.DecodeString(312677356) + backgroundMatch.Value;
                }
                style.SetProperty(StringDecoder.DecodeString(312701079), background, null);
            }
        }
    }
    /// <summary>
    /// Rows get only a background colour, normalised through the shared pattern just as cells and
    /// tables are.
    /// </summary>
    internal void ApplyFirstLength(IDocumentStore element, StyleDeclaration style) {
        if (element.HasAttribute(StringDecoder.DecodeString(312677457))) {
            string background = element.GetAttribute(StringDecoder.DecodeString(312677457));
            if (!string.IsNullOrEmpty(background)) {
                Match match = GetColorPattern().Match(background);
                if (match.Success) {
                    background = StringDecoder.DecodeString(312677356) + match.Value;
                }
                style.SetProperty(StringDecoder.DecodeString(312701079), background, null);
            }
        }
    }
    /// <summary>
    /// Writes align into the same property that cells use for their own align.
    /// </summary>
    internal void ApplyWidthOnly(IDocumentStore element, StyleDeclaration style) {
        if (element.HasAttribute(StringDecoder.DecodeString(312677489))) {
            string align = element.GetAttribute(StringDecoder.DecodeString(312677489));
            if (!string.IsNullOrEmpty(align)) {
                style.SetProperty(StringDecoder.DecodeString(312703370), align, null);
            }
        }
    }
    /// <summary>
    /// Writes align into a different property from the one ApplyWidthOnly and cells use.
    /// </summary>
    internal void ApplyRawWidth(IDocumentStore element, StyleDeclaration style) {
        if (element.HasAttribute(StringDecoder.DecodeString(312677489))) {
            string align = element.GetAttribute(StringDecoder.DecodeString(312677489));
            if (!string.IsNullOrEmpty(align)) {
                style.SetProperty(StringDecoder.DecodeString(312702394), align, null);
            }
        }
    }
    /// <summary>
    /// Checks up to maxDepth ancestors, never the element itself, using an ordinal name comparison.
    /// It returns null if it first hits a null or non-element parent, or if maxDepth is 0 or less.
    /// </summary>
    internal static IDocumentStore FindAncestor(IDocumentStore element, string tagName, int maxDepth) {
        IDocumentStore current = element;
        for (; maxDepth > 0; maxDepth--) {
            if (current.GetParent() == null || current.GetParent().GetNodeKind() != NodeKind.Element) {
                break;
            }
            current = (IDocumentStore)current.GetParent();
            if (string.Equals(current.GetNodeName(), tagName)) {
                return current;
            }
        }
        return null;
    }
    /// <summary>
    /// Sizes 1 to 7 map to their own keywords. Anything above 7 gets the keyword for 7, and
    /// anything below 1 gets the keyword for 2, so 9 maps like 7 and 0 or -4 map like 2.
    /// </summary>
    internal static string ToWidthKeyword(int size) {
        switch (size) {
        case 1:
            return StringDecoder.DecodeString(312694644);
        case 2:
            return StringDecoder.DecodeString(312694553);
        case 3:
            return StringDecoder.DecodeString(312694573);
        case 4:
            return StringDecoder.DecodeString(312694590);
        case 5:
            return StringDecoder.DecodeString(312694578);
        case 6:
            return StringDecoder.DecodeString(312694468);
        case 7:
            return StringDecoder.DecodeString(312694487);
        default:
            if (size >= 1) {
                return StringDecoder.DecodeString(312694487);
            }
            return StringDecoder.DecodeString(312694553);
        }
    }
}

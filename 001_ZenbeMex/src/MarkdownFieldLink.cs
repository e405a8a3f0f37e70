/*
 * Turns a field into Markdown link text. OnFieldSeparator parses the collected field code and
 * registers it with the ImageWriter, and RenderLink later builds an autolink, a reference link or
 * an inline link from it. A reference definition is added when writer.djbt returns false for it,
 * and the export mode captured at construction can force inline output.
 */
using ZenbeMex.Saving;

/// <summary>
/// Encapsulates a markdown link to be exported.
/// </summary>
internal sealed class MarkdownFieldLink : FieldLinkBase
{
    private FieldCode2 fieldCode;

    private readonly ZenbeMex.Fields.FieldType fieldType;

    private readonly ImageWriter writer;

    private readonly MarkdownLinkExportMode linkExportMode;

    internal MarkdownFieldLink(ZenbeMex.Fields.FieldStart fieldStart, ImageWriter imageWriter, ExportContext2 context) : base(fieldStart, context)
    {
        writer = imageWriter;
        linkExportMode = context.dkur().LinkExportMode;
        fieldType = fieldStart.FieldType;
    }

    internal override void OnFieldSeparator(ZenbeMex.Fields.FieldSeparator separator)
    {
        string target = cecy().ToString();
        // Returning early also skips the base call, and fieldCode stays null, so RenderLink
        // returns an empty string.
        if (!StringHelper.IsValid(target))
            return;

        fieldCode = FieldCode2.ehsv(target);
        // For FieldRef and FieldPageRef fields, ehsx is written back with its own value and ehsw
        // is cleared.
        if (fieldType == ZenbeMex.Fields.FieldType.FieldRef || fieldType == ZenbeMex.Fields.FieldType.FieldPageRef)
        {
            fieldCode.ehsx(fieldCode.ehsx());
            fieldCode.ehsw(string.Empty);
        }

        writer.djbt(fieldCode);
        base.OnFieldSeparator(separator);
    }

    protected override string RenderLink()
    {
        if (fieldCode == null)
        {
            return string.Empty;
        }

        if (CanUseAutolink())
        {
            return string.Format(StringTable2.Lookup(-2076746066), '<', cecy(), '>');
        }

        string id = MarkdownHelpers.EscapeCodeChars(cecy().ToString());
        string referenceFormat = ImageWriter.djbu(fieldCode);

        string anchor = MarkdownHelpers.EscapeMarkers(fieldCode.ehtb().azkq(false));
        // Vertical tabs in the title become U+E00D before marker swapping; an empty ehsz gives no
        // title part at all.
        string title = fieldCode.ehsz().Length > 0 ? string.Format(StringTable2.Lookup(-2076251885), MarkdownHelpers.SwapEscapedMarkers(fieldCode.ehsz().Replace('\v', '\uE00D'))) : string.Empty;
        if (StringHelper.IsValid(anchor) && anchor.StartsWith(StringTable2.Lookup(-2076957806), System.StringComparison.InvariantCulture))
        {
            anchor = anchor.ToLowerInvariant();
        }

        if (!writer.djbt(referenceFormat, fieldCode.ehtb().azkq(false), fieldCode.ehsz()))
        {
            string reference = string.Format(StringTable2.Lookup(-2076746066), '[', id, ']');

            // Add the link reference.
            writer.djbu(reference, fieldCode.ehtb().azkq(false), fieldCode.ehsz());
        }

        // Output is inline when the export mode is Inline or when writer.djbt returns false for
        // the url and title.
        bool isInlineMode = linkExportMode == MarkdownLinkExportMode.Inline || !writer.djbt(fieldCode.ehtb().azkq(false), fieldCode.ehsz());
        // Compares id with referenceFormat stripped of its first and last characters, e.g. "[abc]"
        // yields "abc"; an empty referenceFormat also counts as a match.
        bool isIdSameAsAnchor = referenceFormat == string.Empty || referenceFormat.Substring(1, referenceFormat.Length - 2) == id;
        if (!isInlineMode)
        {
            if (!isIdSameAsAnchor)
            {
                return string.Format(StringTable2.Lookup(-2076913381), '[', id, ']', referenceFormat);
            }

            return string.Format(StringTable2.Lookup(-2076746066), '[', id, ']');
        }

        return string.Format(StringTable2.Lookup(-2076251890), '[', id, ']', '(', anchor, title, ')');
    }

    private bool CanUseAutolink()
    {
        string target = cecy().ToString();
        string anchor = fieldCode.ehtb().azkq(false);
        // An autolink needs the anchor to equal the field text, either whole or after its first
        // seven characters when it starts with the prefix (compared case-insensitively), and cjal
        // must accept the full anchor range.
        return (string.Equals(anchor, target, System.StringComparison.Ordinal) || anchor.StartsWith(StringTable2.Lookup(-2076251862), System.StringComparison.InvariantCultureIgnoreCase) && string.Equals(anchor.Substring(7), target, System.StringComparison.Ordinal)) && LinkValidator.cjal(anchor, 0, anchor.Length - 1);
    }
}

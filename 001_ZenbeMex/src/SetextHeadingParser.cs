/// <summary>
/// Accepts a line made of one repeated character as an underline that turns earlier content into a
/// heading, with level 1 for '=' and level 2 otherwise. CopyFrom takes over the lines and content
/// of another container, and the length and indent methods report sizes based on that copied state.
/// </summary>
internal sealed class SetextHeadingParser : BlockParserBase {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string originalContent;

    public SetextHeadingParser() {
        // empty
    }

    /// <summary>
    /// Each check can reject the line: a failed byqg, a byqz() above 3, an empty byqv(), mixed
    /// characters, or a failed brpw on byqx() or byqw(). For example, "===" passes and sets level
    /// 1, "---" sets 2, and "=-=" is rejected.
    /// </summary>
    internal override bool TryStart(string d, int e) {
        if (!byqg(d, e)) {
            return false;
        }

        if (byqz() > 3) {
            return false;
        }

        if (byqv().Length == 0) {
            return false;
        }

        var marker = byqv()[0];
        for (var i = 1; i < byqv().Length; i++) {
            if (byqv()[i] != marker) {
                return false;
            }
        }

        if (!StringHelper.brpw(byqx()) || !StringHelper.brpw(byqw())) {
            return false;
        }

        byqf(BlockState.Continue);
        ecgx(marker == '=' ? 1 : 2);

        return true;
    }

    internal void CopyFrom(BlockContainer d) {
        this.bdds().AddRange(d.bdds());
        CopyContent(d);
    }

    /// <summary>
    /// Rejected inside an Alert when byqq() holds, and inside a bullet or ordered list item unless
    /// that item's state is ContinueDiscard.
    /// </summary>
    internal static bool IsValidContext(BlockContainer d) {
        if (d.byqq() && d.byqf(BlockType.Alert, true) != null) {
            return false;
        }

        var listItem = (ListBlock)d.byqf(new[] {BlockType.BulletListItem, BlockType.OrderedListItem});
        if (listItem != null && listItem.byqs() != BlockState.ContinueDiscard) {
            return false;
        }
        return true;
    }

    protected override bool IsUnderlineChar(char d) {
        return d == '=' || d == '-';
    }

    /// <summary>
    /// Saves the current byqu() before overwriting it, so OriginalContent still returns the
    /// pre-copy text afterward.
    /// </summary>
    private void CopyContent(Block2 d) {
        originalContent = byqu();
        byqf(d.byqu());
    }

    internal override BlockType BlockKind() => BlockType.SetextHeading;
    internal override int ContentLength() => OriginalContent().Length + byqv().Length;
    /// <summary>
    /// Adds the measured width of the first line's text before the brpy position; when brpy returns
    /// -1, only byqz() is used.
    /// </summary>
    internal override int LeadingIndent() {
        var indent = byqz();

        if (this.bdds().Count > 0) {
            var firstLine = this.bdds()[0];

            var position = StringHelper.brpy(firstLine);
            if (position != -1) {
                indent += MarkdownHelpers.MeasureWidth(firstLine.Substring(0, position));
            }
        }

        return indent;
    }

    private string OriginalContent() => originalContent ?? byqu();
}

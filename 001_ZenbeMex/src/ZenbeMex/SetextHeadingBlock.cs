/*
 * Recognizes a heading underline made of one repeated '=' or '-' character and sets the heading
 * level from it. It also tracks a prefix taken over from a list block: MergeListItems pulls in
 * that block's lines and prefix while keeping the earlier prefix, which GetContentLength still
 * counts.
 */
using System.Diagnostics;
using System.Collections.Generic;
namespace ZenbeMex
{
    internal sealed class SetextHeadingBlock : ZenbeMex.BlockParser
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string originalPrefix;
        public SetextHeadingBlock()
        {
        }
        /// <summary>
        /// Accepts only when the marker matches, indent is at most 3, the marker is non-empty and
        /// made of one repeated character, and no other text sits before or after it; '=' gives
        /// level 1, any other marker character level 2. Example: "===" gives level 1, "--" gives 2,
        /// while "=-=" and a marker indented four spaces are rejected.
        /// </summary>
        internal override bool TryOpenBlock(string line, int position)
        {
            if (!MatchMarker(line, position))
            {
                return false;
            }
            if (GetIndent() > 3)
            {
                return false;
            }
            if (GetMarker().Length == 0)
            {
                return false;
            }
            char markerChar = GetMarker()[0];
            for (int i = 1; i < GetMarker().Length; i++)
            {
                if (GetMarker()[i] != markerChar)
                {
                    return false;
                }
            }
            if (!TextUtilities.IsBlank(GetTrailingText()) || !TextUtilities.IsBlank(GetLeadingText()))
            {
                return false;
            }
            SetState(ZenbeMex.BlockMarker.Complete);
            SetLevel(markerChar == '=' ? 1 : 2);
            return true;
        }
        internal void MergeListItems(ListBlock block)
        {
            this.GetLines().AddRange(block.GetLines());
            AdoptPrefix(block);
        }
        /// <summary>
        /// Returns false for a nested list that contains fenced code, or when a bullet or ordered
        /// list item is found that is no longer open; a list with no such item returns true.
        /// </summary>
        internal static bool IsParagraphContinuation(ZenbeMex.ListBlock block)
        {
            if (block.IsNested() && block.FindBlock(ZenbeMex.BlockKind.FencedCode, true) != null)
            {
                return false;
            }
            ListItemBlock item = (ListItemBlock)block.FindBlock(new ZenbeMex.BlockKind[] { ZenbeMex.BlockKind.BulletListItem, ZenbeMex.BlockKind.OrderedListItem });
            if (item != null && item.GetState() != ZenbeMex.BlockMarker.Open)
            {
                return false;
            }
            return true;
        }
        protected override bool IsUnderlineChar(char c)
        {
            return c == '=' || c == '-';
        }
        private void AdoptPrefix(BlockNode block)
        {
            originalPrefix = GetPrefix();
            SetPrefix(block.GetPrefix());
        }
        internal override ZenbeMex.BlockKind GetBlockKind()
        {
            return ZenbeMex.BlockKind.SetextHeading;
        }
        /// <summary>
        /// Uses the prefix from before MergeListItems, so a 2-character prefix and the marker "==="
        /// give 5.
        /// </summary>
        internal override int GetContentLength()
        {
            return GetOriginalPrefix().Length + GetMarker().Length;
        }
        /// <summary>
        /// Adds the display width of the first line's leading whitespace to the indent; a blank or
        /// empty first line (index -1) adds nothing.
        /// </summary>
        internal override int GetLeadingWidth()
        {
            int width = GetIndent();
            if (this.GetLines().Count > 0)
            {
                string firstLine = this.GetLines()[0];
                int index = TextUtilities.FirstNonWhitespaceIndex(firstLine);
                if (index != -1)
                {
                    width += ZenbeMex.TextHelper.GetColumnWidth(firstLine.Substring(0, index));
                }
            }
            return width;
        }
        private string GetOriginalPrefix()
        {
            if (originalPrefix != null)
            {
                return originalPrefix;
            }
            return GetPrefix();
        }
    }
}

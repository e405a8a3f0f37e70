/*
 * Models one line-based block in a tree of containers. ParseParts splits a line into leading
 * space, opening marker, content, closing marker and trailing space. It relies on hooks that
 * subclasses override (IsMarkerChar, GetMaxMarkerWidth, AllowsClosingMarker, IsSpaceChar), because
 * the base class recognises no marker characters. Each block keeps an open flag and a parent link.
 * The ancestor helpers climb from the parent and never test the block itself, while
 * FindPrecedingBlock scans earlier siblings level by level. Widths are measured in columns through
 * ColumnWidth, but GetLength counts characters.
 */
namespace ZenbeMex
{
    /// <summary>
    /// A block of a Markdown document. A line of a block is split into leading space,
    /// an opening marker, the content, an optional closing marker and trailing space.
    /// </summary>
    internal abstract class MarkdownBlock
    {
        private BlockSource source;
        /// <summary>
        /// Parent link set through SetParent; every ancestor helper and sibling lookup starts its
        /// walk from here.
        /// </summary>
        [NotCloned]
        private ContainerBlock parent;

        internal abstract bool TryParse(string line, int start);
        internal abstract bool CanAppend(MarkdownBlock block);
        internal abstract BlockType GetBlockType();
        internal abstract BlockStyle GetStyle();

        /// <summary>
        /// Blocks start open; Close, Open, ToggleOpen and the ancestor helpers change this flag,
        /// and the FindAncestor overload with an open argument and FindPrecedingBlock filter on it.
        /// </summary>
        private bool isOpen = true;
        /// <summary>
        /// The five parts start empty so the getters and GetLength work before any parse;
        /// ClearParts sets them to null instead.
        /// </summary>
        private string leadingSpace = string.Empty;
        private string openingMarker = string.Empty;
        private string content = string.Empty;
        private string closingMarker = string.Empty;
        private string trailingSpace = string.Empty;

        protected MarkdownBlock()
        {
        }

        internal void Close()
        {
            isOpen = false;
        }

        internal void Open()
        {
            isOpen = true;
        }

        internal void RemoveFromParent()
        {
            if (GetParent() != null)
                GetParent().RemoveChild(this);
        }

        /// <summary>
        /// Returns the nearest ancestor of the type, starting at the parent, or null once the root
        /// has been passed.
        /// </summary>
        internal ContainerBlock FindAncestor(BlockType type)
        {
            for (ContainerBlock ancestor = parent; ancestor != null; ancestor = ancestor.GetParent())
            {
                if (ancestor.GetBlockType() == type)
                    return ancestor;
            }

            return null;
        }

        internal ContainerBlock FindAncestor(BlockType type, bool open)
        {
            for (ContainerBlock ancestor = parent; ancestor != null; ancestor = ancestor.GetParent())
            {
                if (ancestor.GetBlockType() == type && ancestor.IsOpen() == open)
                    return ancestor;
            }

            return null;
        }

        internal ContainerBlock FindAncestor(BlockType[] types)
        {
            for (ContainerBlock ancestor = parent; ancestor != null; ancestor = ancestor.GetParent())
            {
                if (ancestor.IsOneOf(types))
                    return ancestor;
            }

            return null;
        }

        /// <summary>
        /// Unlike FindAncestor, this keeps overwriting found while climbing, so the match returned
        /// is the one closest to the root.
        /// </summary>
        internal ContainerBlock FindOutermostAncestor(BlockType type, bool open)
        {
            ContainerBlock found = null;
            for (ContainerBlock ancestor = parent; ancestor != null; ancestor = ancestor.GetParent())
            {
                if (ancestor.GetBlockType() == type && ancestor.IsOpen() == open)
                    found = ancestor;
            }

            return found;
        }

        internal void OpenAncestors(BlockType type)
        {
            for (ContainerBlock ancestor = parent; ancestor != null; ancestor = ancestor.GetParent())
            {
                if (ancestor.GetBlockType() == type)
                    ((MarkdownBlock)ancestor).Open();
            }
        }

        /// <summary>
        /// Closes only the unbroken run of ancestors of the type directly above this block; the
        /// loop stops at the first ancestor of another type, whereas OpenAncestors and
        /// ToggleAncestors scan the whole chain.
        /// </summary>
        internal void CloseAncestors(BlockType type)
        {
            for (ContainerBlock ancestor = parent; ancestor != null && ancestor.GetBlockType() == type; ancestor = ancestor.GetParent())
                ancestor.Close();
        }

        /// <summary>
        /// Each matching ancestor flips on its own, so open ones close and closed ones open.
        /// </summary>
        internal void ToggleAncestors(BlockType type)
        {
            for (ContainerBlock ancestor = parent; ancestor != null; ancestor = ancestor.GetParent())
            {
                if (ancestor.GetBlockType() == type)
                    ancestor.ToggleOpen();
            }
        }

        internal bool IsOneOf(BlockType[] types)
        {
            foreach (BlockType type in types)
            {
                if (GetBlockType() == type)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Looks backwards through the siblings of this block and of its ancestors for a block
        /// of one of the given types with the given open state.
        /// </summary>
        internal MarkdownBlock FindPrecedingBlock(bool open, BlockType[] types)
        {
            // In each container only the children before this block, or before the ancestor of
            // this block in that container, are searched, from last to first.
            MarkdownBlock child = this;
            for (ContainerBlock container = GetParent(); container != null; child = (MarkdownBlock)container, container = container.GetParent())
            {
                // child is this block or its ancestor inside container, so starting one below its
                // index skips it and every later sibling.
                int last = child.GetIndex() - 1;
                for (int index = last; index >= 0; index--)
                {
                    MarkdownBlock block = container[index];
                    if (block.IsOneOf(types) && block.IsOpen() == open)
                        return block;
                }
            }

            return null;
        }

        internal virtual void Write(MarkdownWriteContext context)
        {
            context.GetWriter().Write(GetText());
        }

        /// <summary>
        /// Returns false only for a null line. Example: take a subclass whose marker char is '#',
        /// with closing markers allowed and no width cap reached, parsing "  ## Title ##  " from 0.
        /// Leading space is "  ", opening marker is "##" and contentStart is 4. Trailing space is "
        /// " and closingEnd is 12. The closing marker is "##", since the run at 11..12 has a space
        /// at 10 before it. That gives contentEnd 10 and content " Title ".
        /// </summary>
        protected bool ParseParts(string line, int start)
        {
            if (line == null)
                return false;

            leadingSpace = ReadLeadingSpace(line, start);
            int markerStart = start + leadingSpace.Length;
            openingMarker = ReadOpeningMarker(line, markerStart);
            int contentStart = markerStart + openingMarker.Length;
            // Trailing space is read before the closing marker so the marker search can start just
            // left of it; ReadTrailingSpace stops at contentStart, so it never overlaps the
            // opening marker.
            trailingSpace = ReadTrailingSpace(line, contentStart);
            int closingEnd = line.Length - 1 - trailingSpace.Length;
            // A closing marker is sought only when no opening marker was found or the subclass
            // allows one.
            closingMarker = StringHelper.IsEmpty(openingMarker) || AllowsClosingMarker()
                ? ReadClosingMarker(line, contentStart, closingEnd)
                : string.Empty;
            int contentEnd = closingEnd - closingMarker.Length;

            content = ReadContent(line, contentStart, contentEnd);
            return true;
        }

        /// <summary>
        /// Collects characters accepted by IsSpaceChar from start; empty when the first character
        /// is not one or start is at the end.
        /// </summary>
        protected virtual string ReadLeadingSpace(string line, int start)
        {
            int end = start;
            while (end < line.Length && IsSpaceChar(line[end]))
                end++;

            int length = end - start;
            if (length <= 0)
                return string.Empty;

            return line.Substring(start, length);
        }

        protected virtual string ReadTrailingSpace(string line, int start)
        {
            if (start >= line.Length)
                return string.Empty;

            int index = line.Length - 1;
            while (index >= start && IsSpaceChar(line[index]))
                index--;

            // length counts the space run after index; for "ab  " from 0 the loop stops at index
            // 1, giving length 2.
            int length = line.Length - 1 - index;
            if (length <= 0)
                return string.Empty;

            return line.Substring(index + 1, length);
        }

        /// <summary>
        /// Takes marker characters from start, summing their column widths, and stops once the sum
        /// equals GetMaxMarkerWidth exactly; with the base IsMarkerChar the result is empty.
        /// </summary>
        protected virtual string ReadOpeningMarker(string line, int start)
        {
            int index = start;
            int width = 0;
            while (index < line.Length && IsMarkerChar(line[index]))
            {
                width += ColumnWidth.GetCharWidth(line[index]);
                index++;
                if (width == GetMaxMarkerWidth())
                    break;
            }

            if (width <= 0)
                return string.Empty;

            return line.Substring(start, index - start);
        }

        protected virtual string ReadClosingMarker(string line, int start, int end)
        {
            int index = end;
            while (index >= start && IsMarkerChar(line[index]))
                index--;

            // The marker run must be preceded by whitespace, so in "a##" nothing becomes a closing
            // marker; a run reaching the line's first character (index -1) is also rejected.
            if (index < 0 || !StringHelper.IsWhitespace(line[index]))
                return string.Empty;

            int length = end - index;
            if (length <= 0)
                return string.Empty;

            return line.Substring(index + 1, length);
        }

        protected virtual string ReadContent(string line, int start, int end)
        {
            // end is inclusive, so the length is end - start + 1; an end before start yields an
            // empty string.
            int length = end - start + 1;
            if (length <= 0)
                return string.Empty;

            return line.Substring(start, length);
        }

        protected virtual bool IsSpaceChar(char c)
        {
            return c == ' ' || c == '\t';
        }

        protected virtual bool IsMarkerChar(char c)
        {
            return false;
        }

        /// <summary>
        /// Sets all five parts to null rather than empty, so later readers of the parts get null.
        /// </summary>
        protected void ClearParts()
        {
            leadingSpace = null;
            openingMarker = null;
            content = null;
            closingMarker = null;
            trailingSpace = null;
        }

        protected void ToggleOpen()
        {
            isOpen = !isOpen;
        }

        internal ContainerBlock GetParent()
        {
            return parent;
        }

        internal void SetParent(ContainerBlock value)
        {
            parent = value;
        }

        internal bool IsFirstChild()
        {
            // Compares by reference with the parent's first child.
            return GetParent() != null && GetParent()[0] == this;
        }

        internal MarkdownBlock GetPreviousSibling()
        {
            // With no parent GetIndex is -1, so index is -2 and null is returned.
            int index = GetIndex() - 1;
            if (index >= 0)
                return GetParent()[index];

            return null;
        }

        internal MarkdownBlock GetNextSibling()
        {
            int index = GetIndex() + 1;
            if (index >= GetParent().GetChildCount())
                return null;

            return GetParent()[index];
        }

        internal bool IsInQuote()
        {
            return FindAncestor(BlockType.Quote) != null;
        }

        internal bool IsInListItem()
        {
            return FindAncestor(new BlockType[] { BlockType.BulletListItem, BlockType.OrderedListItem }) != null;
        }

        internal BlockSource GetSource()
        {
            return source;
        }

        internal void SetSource(BlockSource value)
        {
            source = value;
        }

        internal bool IsOpen()
        {
            return isOpen;
        }

        internal string GetLeadingSpace()
        {
            return leadingSpace;
        }

        internal void SetLeadingSpace(string value)
        {
            leadingSpace = value;
        }

        internal string GetOpeningMarker()
        {
            return openingMarker;
        }

        internal string GetClosingMarker()
        {
            return closingMarker;
        }

        internal string GetContent()
        {
            return content;
        }

        internal int GetOpeningMarkerWidth()
        {
            return ColumnWidth.GetTextWidth(openingMarker);
        }

        internal int GetLeadingSpaceWidth()
        {
            return ColumnWidth.GetTextWidth(leadingSpace);
        }

        /// <summary>
        /// Returns the column width of the whitespace before the first non-whitespace character of
        /// content. When content has none, it returns content.Length, a character count rather than
        /// a width. For content "  x" this is the width of two spaces.
        /// </summary>
        internal int GetContentIndent()
        {
            int index = StringHelper.IndexOfNonWhitespace(content);
            if (index == -1)
                return content.Length;

            return ColumnWidth.GetTextWidth(content.Substring(0, index));
        }

        /// <summary>
        /// Adds character counts of the five parts, not column widths.
        /// </summary>
        internal virtual int GetLength()
        {
            return leadingSpace.Length + openingMarker.Length + content.Length + closingMarker.Length + trailingSpace.Length;
        }

        /// <summary>
        /// Content only, without space or markers; the base Write outputs this.
        /// </summary>
        internal virtual string GetText()
        {
            return GetContent();
        }

        internal virtual int GetIndent()
        {
            return GetLeadingSpaceWidth();
        }

        /// <summary>
        /// No cap by default, so ReadOpeningMarker takes the whole run of marker characters.
        /// </summary>
        protected virtual int GetMaxMarkerWidth()
        {
            return int.MaxValue;
        }

        protected virtual bool AllowsClosingMarker()
        {
            return false;
        }

        /// <summary>
        /// Linear reference search among the parent's children; -1 when there is no parent or the
        /// block is not among them.
        /// </summary>
        protected int GetIndex()
        {
            if (GetParent() != null)
            {
                for (int index = 0; index < GetParent().GetChildCount(); index++)
                {
                    if (GetParent()[index] == this)
                        return index;
                }
            }

            return -1;
        }
    }
}

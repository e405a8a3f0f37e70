/*
 * Turns a story's stored text into builder calls. WriteStory writes the separators, the first
 * section's headers and footers, and then the body, while nested StoryWriter instances write
 * headers, notes, comments and textboxes. WriteText reads each text piece from its file offset.
 * WriteSpan scans the characters for section ends and paragraph breaks and pushes each finished
 * block onto a span stack, and FinishBlock writes it as a paragraph or a table row end. Walkers
 * over the positional tables are attached at the story start and advanced at row ends and cells,
 * and headerFooterIndex is shared by every separator and header/footer slot in write order.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Loading;
using ZenbeMex.Notes;

internal sealed partial class StoryWriter
{
    /// <summary>
    /// Used instead of the section's flag property when the file has no story flags, so all six
    /// header and footer slots are tried and headerFooterIndex advances six times per section.
    /// </summary>
    private const HeaderFooterFlags AllHeadersAndFooters =
        HeaderFooterFlags.HeaderEven | HeaderFooterFlags.HeaderPrimary |
        HeaderFooterFlags.FooterEven | HeaderFooterFlags.FooterPrimary |
        HeaderFooterFlags.HeaderFirst | HeaderFooterFlags.FooterFirst;

    private readonly BindingContext context;
    /// <summary>
    /// Picks the coordinates that MapPosition uses, and limits section breaks, comments and notes
    /// to the main story.
    /// </summary>
    private readonly StoryKind storyKind;
    /// <summary>
    /// Reports whether the writer is outside a table, in a table or in a cell; a section break is
    /// refused unless it reports TableState.None.
    /// </summary>
    private readonly TableStateTracker tableTracker;
    /// <summary>
    /// Index in cachedSpan of the character that ends the current section, or -1 when no boundary
    /// lies ahead; it only counts while cachedSpan is the span being scanned.
    /// </summary>
    private int sectionEndIndex;
    /// <summary>
    /// Nesting depth of fields, raised at each field begin char and lowered at each field end;
    /// AppendText attaches frames only at depth zero.
    /// </summary>
    private int fieldDepth;
    private CharSpan cachedSpan;
    /// <summary>
    /// Slot counter into the header story table. It advances once for each separator or
    /// header/footer that is considered, whether it was written or empty, across all sections.
    /// </summary>
    private int headerFooterIndex;
    internal static bool flagsInitialized;
    /// <summary>
    /// Holds the pieces of the paragraph being built; a paragraph that crosses text pieces keeps
    /// one entry per piece until its break char completes it.
    /// </summary>
    private readonly SpanStack spans = new SpanStack();
    /// <summary>
    /// The walkers below run over positional tables; AttachWalkers places each one at the start of
    /// the story.
    /// </summary>
    private readonly BookmarkFieldProcessor bookmarkProcessor = new BookmarkFieldProcessor();
    private readonly ListStyleWriter listStyleWriter = new ListStyleWriter();
    private readonly EditableRangeStartWriter editableRangeStartWriter = new EditableRangeStartWriter();
    private readonly EditableRangeEndInserter editableRangeEndInserter = new EditableRangeEndInserter();
    private readonly SmartTagBinder smartTagStartBinder = new SmartTagBinder();
    private readonly SmartTagEndBinder smartTagEndBinder = new SmartTagEndBinder();
    private readonly CommentStartWriter commentStartWriter = new CommentStartWriter();
    private readonly CommentEndWriter commentEndWriter = new CommentEndWriter();
    private readonly NoteReferenceWriter footnoteWriter = new NoteReferenceWriter();
    private readonly NoteReferenceWriter endnoteWriter = new NoteReferenceWriter();
    private readonly ShapeAnchorWriter shapeAnchorWriter = new ShapeAnchorWriter();
    private readonly PropertyWriter2 propertyWriter = new PropertyWriter2();
    /// <summary>
    /// Cached position of the next paragraph-table entry; -1 means it has not been computed yet.
    /// </summary>
    private int nextShapePosition = -1;

    /// <summary>
    /// Entry point for the main story; nested stories use the private constructor with their own
    /// StoryKind.
    /// </summary>
    internal StoryWriter(BindingContext context)
        : this(context, StoryKind.Main)
    {
    }

    private StoryWriter(BindingContext context, StoryKind storyKind)
    {
        this.context = context;
        this.storyKind = storyKind;
        // Each writer, nested ones included, gets its own table tracker over the shared builder.
        this.tableTracker = new TableStateTracker(this.context.GetBuilder());
    }

    /// <summary>
    /// Writes the main story in a fixed order: separators, the first section and its headers and
    /// footers, the body text, the closing of the section and the restore of the default section.
    /// Separators and headers come first because they use up headerFooterIndex slots before the
    /// body's section breaks read more of them.
    /// </summary>
    internal void WriteStory()
    {
        this.context.GetBuilder().Begin();
        // With story flags, only the separators named in the note settings are written; without
        // them, all six are attempted and WriteSeparator skips the empty ones.
        if (this.context.GetFileInfo().HasStoryFlags())
        {
            FootnoteSeparatorFlags flags = this.context.GetDocument().GetNoteSettings().SeparatorFlags;
            if ((flags & FootnoteSeparatorFlags.FootnoteSeparator) != 0)
            {
                WriteSeparator(FootnoteSeparatorType.FootnoteSeparator);
            }
            if ((flags & FootnoteSeparatorFlags.FootnoteContinuationSeparator) != 0)
            {
                WriteSeparator(FootnoteSeparatorType.FootnoteContinuationSeparator);
            }
            if ((flags & FootnoteSeparatorFlags.FootnoteContinuationNotice) != 0)
            {
                WriteSeparator(FootnoteSeparatorType.FootnoteContinuationNotice);
            }
            // Endnote separators are not written here, but each still takes a slot, so the later
            // header and footer lookups skip past them.
            if ((flags & FootnoteSeparatorFlags.EndnoteSeparator) != 0)
            {
                headerFooterIndex++;
            }
            if ((flags & FootnoteSeparatorFlags.EndnoteContinuationSeparator) != 0)
            {
                headerFooterIndex++;
            }
            if ((flags & FootnoteSeparatorFlags.EndnoteContinuationNotice) != 0)
            {
                headerFooterIndex++;
            }
        }
        else
        {
            WriteSeparator(FootnoteSeparatorType.FootnoteSeparator);
            WriteSeparator(FootnoteSeparatorType.FootnoteContinuationSeparator);
            WriteSeparator(FootnoteSeparatorType.FootnoteContinuationNotice);
            WriteSeparator(FootnoteSeparatorType.EndnoteSeparator);
            WriteSeparator(FootnoteSeparatorType.EndnoteContinuationSeparator);
            WriteSeparator(FootnoteSeparatorType.EndnoteContinuationNotice);
        }
        // Section 0 covers the text before the first section break; a missing entry is reported
        // and replaced by a default page setup.
        PageSetup2 section = this.context.GetSection(0);
        if (section == null)
        {
            Warn(StringTable.GetString(1247577493));
            section = new PageSetup2();
        }
        this.context.GetBuilder().ApplySection(section);
        // Property 2650 of the section supplies the header/footer flags only when the file carries
        // story flags.
        HeaderFooterFlags headerFooters = this.context.GetFileInfo().HasStoryFlags()
            ? (HeaderFooterFlags) section.GetProperty(2650)
            : AllHeadersAndFooters;
        WriteHeadersFooters(headerFooters);
        // Progress is sized to the main text length, ticks once per character in WriteSpan and is
        // forced to complete after the body.
        LoadingProgressNotifier notifier = new LoadingProgressNotifier(this.context.GetDocument(),
            this.context.GetLoadOptions(), LoadingStageType.Reading, this.context.GetFileInfo().MainTextLength);
        this.context.GetBuilder().BeginBody();
        // The length is doubled for double-byte files; for example, a MainTextLength of 100 is
        // passed as 200.
        WriteText(0, this.context.GetFileInfo().MainTextLength *
            (this.context.GetFileInfo().IsDoubleByte() ? 2 : 1), notifier);
        this.context.GetBuilder().EndBody();
        notifier.NotifyProgress(true);
        this.context.GetBuilder().EndSection();
        // Restores the default section once the last section of the story has been closed.
        this.context.GetBuilder().ApplySection(this.context.GetDefaultSection());
    }

    /// <summary>
    /// Writes the header and footer slots named in flags in this fixed order. Each call takes the
    /// slot at headerFooterIndex, so the order decides which stored range each type gets. A flag
    /// that is not set takes no slot.
    /// </summary>
    private void WriteHeadersFooters(HeaderFooterFlags flags)
    {
        if ((flags & HeaderFooterFlags.HeaderEven) != 0)
        {
            WriteHeaderFooter(HeaderFooterType.HeaderEven);
        }
        if ((flags & HeaderFooterFlags.HeaderPrimary) != 0)
        {
            WriteHeaderFooter(HeaderFooterType.HeaderPrimary);
        }
        if ((flags & HeaderFooterFlags.FooterEven) != 0)
        {
            WriteHeaderFooter(HeaderFooterType.FooterEven);
        }
        if ((flags & HeaderFooterFlags.FooterPrimary) != 0)
        {
            WriteHeaderFooter(HeaderFooterType.FooterPrimary);
        }
        if ((flags & HeaderFooterFlags.HeaderFirst) != 0)
        {
            WriteHeaderFooter(HeaderFooterType.HeaderFirst);
        }
        if ((flags & HeaderFooterFlags.FooterFirst) != 0)
        {
            WriteHeaderFooter(HeaderFooterType.FooterFirst);
        }
    }

    /// <summary>
    /// Writes one header or footer from the current slot through a nested Header writer; a missing
    /// or empty range writes nothing but still advances the index.
    /// </summary>
    private void WriteHeaderFooter(HeaderFooterType type)
    {
        StoryRange range = context.GetHeaderStories().GetRange(headerFooterIndex);
        if (range != null && range.GetLength() > 0)
        {
            StoryWriter writer = new StoryWriter(this.context, StoryKind.Header);
            this.context.GetBuilder().BeginHeaderFooter(type);
            writer.WriteText(range.GetStart(), range.GetLength(), null);
            this.context.GetBuilder().EndHeaderFooter();
        }
        headerFooterIndex++;
    }

    /// <summary>
    /// Separators are looked up by type, not by index, yet the index still advances so that later
    /// header lookups stay past the separator slots.
    /// </summary>
    private void WriteSeparator(FootnoteSeparatorType type)
    {
        StoryRange range = context.GetHeaderStories().GetRange(type);
        if (range != null && range.GetLength() > 0)
        {
            StoryWriter writer = new StoryWriter(this.context, StoryKind.Header);
            this.context.GetBuilder().BeginFootnoteSeparator(type);
            writer.WriteText(range.GetStart(), range.GetLength(), null);
            this.context.GetBuilder().EndFootnoteSeparator();
        }
        headerFooterIndex++;
    }

    /// <summary>
    /// Reads length units of a story that begins at start, one piece at a time from the text
    /// stream, and passes each piece's characters to WriteSpan. start is mapped into file-wide
    /// coordinates, the walkers are attached there, and the piece holding that position is found;
    /// if no piece holds it, the story is dropped with a data-loss warning.
    /// </summary>
    private void WriteText(int start, int length, LoadingProgressNotifier notifier)
    {
        int count, pieceIndex;
        CacheEntry piece;
        int offset, remaining, filePosition;
        int position = context.GetFileInfo().MapPosition(storyKind, start);
        AttachWalkers(position);
        pieceIndex = context.GetPieces().FindPiece(position);
        if (pieceIndex == -1)
        {
            Warn(WarningType.DataLoss, StringTable.GetString(1247577434));
            return;
        }

        // Distance into the first piece; for example, a piece covering 40..70 and a position of 50
        // give an offset of 10.
        offset = position - this.context.GetPieces()[pieceIndex].GetRange().GetStart();

        remaining = length;
        // Stops when the requested length is used up or the piece table runs out, whichever comes
        // first.
        while (remaining > 0 && pieceIndex < this.context.GetPieces().GetCount())
        {
            piece = this.context.GetPieces()[pieceIndex];
            filePosition = piece.FilePosition;
            count = piece.GetRange().GetLength();
            // Only the first piece can start partway through. Its file position moves by offset
            // characters, doubled for Unicode pieces, so an offset of 10 moves 20 bytes, and in
            // the 40..70 example the usable count drops to 20.
            if (offset > 0)
            {
                filePosition += offset *
                    (piece.IsUnicode ? 2 : 1);
                count -= offset;
            }
            this.context.GetTextReader().BaseStream.Position = filePosition;
            // The last piece is cut down to what is left of the request; with 15 remaining, only
            // 15 of the 20 available are read.
            count = count > remaining ? remaining : count;
            char[] chars;
            int charSize;
            // In single-byte files each piece is decoded on its own: Unicode pieces use two bytes
            // per char through TextEncodings.GetUnicode, and other pieces use one byte per char
            // through the context's encoding.
            if (!this.context.GetFileInfo().IsDoubleByte())
            {
                charSize = piece.IsUnicode ? 2 : 1;
                chars = (piece.IsUnicode ? TextEncodings.GetUnicode(true)
                    : this.context.GetEncoding()).GetChars(this.context.GetTextReader().ReadBytes(count *
                    charSize));
            }
            else
            {
                // Double-byte files go through ReadFarEastChars, which can return fewer chars than
                // count.
                chars = ReadFarEastChars(count);
            }
            // Each span carries its piece, the offset into that piece and the file position it was
            // read from.
            CharSpan span = new CharSpan(chars, new NodeIndexPair(piece, offset), filePosition);
            WriteSpan(span, notifier);
            remaining -= count;
            pieceIndex++;
            // Every piece after the first is read from its beginning.
            offset = 0;
        }
        // Text after the last paragraph break is still on the stack; it is written as one final
        // block with empty paragraph, table and row formats so that it is not lost.
        if (spans.GetCount() > 0)
        {
            StateTriple state = new StateTriple(new ParagraphFormat3(), new TableInfo(), new RowFormat());
            FinishBlock(spans[0], 0, state);
        }
    }

    /// <summary>
    /// Reads count two-byte units, swaps the two bytes of each pair (A,B becomes B,A), decodes the
    /// result with code page 932 and drops NUL chars.
    /// </summary>
    private char[] ReadFarEastChars(int count)
    {
        int index;

        byte[] bytes = this.context.GetTextReader().ReadBytes(count * 2);

        for (index = 0; index < bytes.Length; index += 2)
        {
            byte swap = bytes[index];
            bytes[index] = bytes[index + 1];
            bytes[index + 1] = swap;
        }

        char[] decoded = Encoding.GetEncoding(932).GetChars(bytes);
        StringBuilder builder = new StringBuilder(decoded.Length);

        foreach (char c in decoded)
        {
            // Because NULs are dropped, the returned array can be shorter than count.
            if (c != 0)
                builder.Append(c);
        }

        return builder.ToString().ToCharArray();
    }

    /// <summary>
    /// Places each table walker at the story's start position, so later Walk calls advance from
    /// there; each table is passed through its NodeRange5 view.
    /// </summary>
    private void AttachWalkers(int position)
    {
        BookmarkTable bookmarks = this.context.GetBookmarks();

        this.bookmarkProcessor.Attach(this.context, (NodeRange5)bookmarks.GetStarts(), position);
        this.listStyleWriter.Attach(this.context, (NodeRange5)bookmarks.GetEnds(), position);

        EditableRangeTable editableRanges = this.context.GetEditableRanges();
        this.editableRangeStartWriter.Attach(this.context, (NodeRange5)editableRanges.GetStartRanges(), position);
        this.editableRangeEndInserter.Attach(this.context, (NodeRange5)editableRanges.GetEndRanges(), position);

        XmlPartMap xmlParts = this.context.GetXmlParts();
        this.smartTagStartBinder.Attach(this.context, (NodeRange5)xmlParts.GetStarts(), position);
        this.smartTagEndBinder.Attach(this.context, (NodeRange5)xmlParts.GetEnds(), position);

        CommentTable comments = this.context.GetComments();
        this.commentStartWriter.Attach(this.context, (NodeRange5)comments.GetStarts(), position);
        this.commentEndWriter.Attach(this.context, (NodeRange5)comments.GetEnds(), position);

        NoteTable footnotes = this.context.GetFootnotes();
        NoteTable endnotes = this.context.GetEndnotes();
        this.footnoteWriter.Attach(this.context, (NodeRange5)footnotes.GetReferences(), position);
        this.endnoteWriter.Attach(this.context, (NodeRange5)endnotes.GetReferences(), position);

        // The shape anchor walker starts at 0, not at the story position.
        this.shapeAnchorWriter.Attach(this.context, (NodeRange5)this.context.GetDrawingTable().GetAnchors(), 0);
        this.propertyWriter.Attach(this.context, (NodeRange5)this.context.GetRevisions().Marks, position);
    }

    /// <summary>
    /// Scans one piece's characters and ends a block at each section end and at each break char
    /// (12, 7 or 13) that sits just before a paragraph boundary. A block runs from blockStart
    /// through its break char; a break char with no boundary after it stays ordinary text.
    /// </summary>
    private void WriteSpan(CharSpan span, LoadingProgressNotifier notifier)
    {
        int blockStart = 0;
        for (int i = 0; i < span.GetChars().Length; i++)
        {
            // The section-end test runs first, so a char that ends a section is never also treated
            // as a paragraph break.
            if (IsSectionEnd(span, i))
            {
                WriteSectionBreak(span, blockStart, i);
                blockStart = i + 1;
            }
            else if (IsBreakChar(span.GetChars()[i]) && HasBoundaryAfter(span, i))
            {
                // Only char 12 marks the block as ending in a page break.
                bool isPageBreak = span.GetChars()[i] == (char) 12;
                StateTriple state = SplitSpan(span, blockStart, i, isPageBreak);
                blockStart = i + 1;
                FinishBlock(span, i, state);
            }
            if (notifier != null)
            {
                notifier.NotifyProgress(false);
            }
        }
        // The unfinished tail stays on the stack to join the next piece's text; for example, after
        // a break at char 7, chars 8 to the end are kept.
        if (blockStart < span.GetChars().Length)
        {
            spans.Push(new CharSpan(span, blockStart, span.GetChars().Length, false));
        }
    }

    /// <summary>
    /// Closes the block that ends at a section boundary and, when allowed, ends the current section
    /// and opens the next one. The next section's settings are found by the absolute position just
    /// after the break char.
    /// </summary>
    private void WriteSectionBreak(CharSpan span, int blockStart, int index)
    {
        char breakChar = span.GetChars()[index];

        int sectionIndex = span.AbsolutePosition(index + 1);

        PageSetup2 section = context.GetSection(sectionIndex);

        bool startNewSection = true;
        // A section end on any char other than 12 is reported. It still opens a new section only
        // after a char 13, at the span's first char, or when the next section is continuous.
        if (breakChar != (char) 12)
        {
            Warn(string.Format(StringTable.GetString(1247577388), sectionIndex));

            int previous;
            if (index <= 0)
            {
                previous = 0;
            }
            else
            {
                previous = span.GetChars()[index - 1];
            }
            startNewSection = previous == 13 || index == 0 || section != null &&
                section.GetSectionStart() == SectionStart.Continuous;
        }

        // The block is written before any of the checks below, so its text is kept even when no
        // new section can start.
        StateTriple state = SplitSpan(span, blockStart, index, false);
        FinishBlock(span, index, state);

        // A break inside nested content, inside a table or outside the main story is reported, and
        // the current section just continues.
        if (state.Value.Depth != 0)
        {
            Warn(StringTable.GetString(1247577330));
            return;
        }

        if (tableTracker.GetState() != TableState.None)
        {
            Warn(StringTable.GetString(1247577330));
            return;
        }

        if (storyKind != StoryKind.Main)
        {
            Warn(StringTable.GetString(1247577270));
            return;
        }

        if (!startNewSection)
        {
            return;
        }

        // The body is closed before the section. The next section's headers and footers are
        // written before its body opens, and they use further header slots.
        context.GetBuilder().EndBody();
        context.GetBuilder().EndSection();

        // An unknown section falls back to a default page setup.
        if (section == null)
        {
            section = new PageSetup2();
        }
        context.GetBuilder().ApplySection(section);
        HeaderFooterFlags headerFooters = this.context.GetFileInfo().HasStoryFlags()
            ? (HeaderFooterFlags) section.GetProperty(2650)
            : AllHeadersAndFooters;
        WriteHeadersFooters(headerFooters);
        context.GetBuilder().BeginBody();
    }

    private static bool IsBreakChar(char c)
    {
        return c == (char) 12 || c == (char) 7 || c == (char) 13;
    }

    /// <summary>
    /// True when the offset just after char index is in the paragraph boundary list; that is what
    /// makes a break char end a paragraph.
    /// </summary>
    private bool HasBoundaryAfter(CharSpan span, int index)
    {
        int offset = span.OffsetAt(index + 1);
        return context.GetParagraphBoundaries().IndexOf(offset) >= 0;
    }

    /// <summary>
    /// Reports whether char index ends the current section, looking up the boundary only once per
    /// span. On the first call for a new span, it finds the next section boundary at or after the
    /// position following char index and turns it into a char index within the span.
    /// </summary>
    private bool IsSectionEnd(CharSpan span, int index)
    {
        if (!ReferenceEquals(span, cachedSpan))
        {
            cachedSpan = span;
            SequenceCursor cursor = this.context.GetSectionBoundaries().FindAt(span.AbsolutePosition(index + 1));
            if (!cursor.IsAtEnd())
            {
                // The stored index is the boundary minus AbsolutePosition(1); for example, with
                // AbsolutePosition(1) = 101 and a boundary at 108, the section ends at char 7.
                this.sectionEndIndex = cursor.GetCurrent() - span.AbsolutePosition(1);
            }
            else
            {
                this.sectionEndIndex = -1;
            }
        }

        if (index == this.sectionEndIndex)
        {
            // Clearing the cache makes the next call search again from the following char, so
            // several sections that end in one span are each found.
            cachedSpan = null;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pushes chars start..end, break char included (end + 1 is exclusive), and builds the block's
    /// paragraph, table and row state from the break char's offset and the head of the span stack.
    /// </summary>
    private StateTriple SplitSpan(CharSpan span, int start, int end, bool isPageBreak)
    {
        CharSpan part = new CharSpan(span, start, end + 1, isPageBreak);
        spans.Push(part);
        return context.CreateBlockState(span.OffsetAt(end), spans.GetHead());
    }

    /// <summary>
    /// Writes one finished block. A table row end only updates row properties and advances the
    /// walkers; any other block becomes a paragraph. The table tracker is entered before and left
    /// after, using the last char of the top span, and the top span is popped at the end, so each
    /// call must follow a push.
    /// </summary>
    private void FinishBlock(CharSpan span, int index, StateTriple state)
    {
        this.tableTracker.Enter(state.Value);
        int position = span.AbsolutePosition(index);

        // Row properties are read at the row-end char itself.
        if (state.Value.IsRowEnd())
        {
            PropertyBag4 properties;
            object value;
            BoolValue flag;
            RunOptions2 options;
            this.context.ReadProperties(span.OffsetAt(index),
                span.GetPosition().GetNode().GetPropertyOffset(), out properties, out options);

            value = properties[130];
            // Property 130 sets scope entry 4520 only when its value is Enabled or Inverted; any
            // other value leaves the scope unchanged.
            if (value != null)
            {
                flag = (BoolValue) value;
                if (flag.GetCode() == BoolValue.Enabled.GetCode() ||
                    flag.GetCode() == BoolValue.Inverted.GetCode())
                {
                    state.Scope[4520] = true;
                }
            }
            // Property groups 14 and 12 are copied into the row scope, in that order.
            properties.CopyTo((BorderStyleTarget)state.Scope, 14);
            properties.CopyTo((BorderStyleTarget)state.Scope, 12);

            // At a row end, the bookmark, list-style and editable-range walkers are advanced to
            // the row-end position.
            this.bookmarkProcessor.Walk(position);
            this.listStyleWriter.Walk(position);
            this.editableRangeStartWriter.Walk(position);
            this.editableRangeEndInserter.Walk(position);
        }
        else
        {
            WriteParagraph(state.Key);
        }

        this.tableTracker.Leave(state.Value, state.Scope, this.spans.Top().LastChar());

        // From here, position refers to the char after the block.
        position++;

        // Inside a cell, the walkers are moved past the block's end unless the bookmark walker or
        // the editable-range-start walker is already there.
        if (this.tableTracker.GetState() == TableState.InCell
            && (this.bookmarkProcessor.GetIndex() != position)
            && (this.editableRangeStartWriter.GetIndex() != position))
        {
            this.bookmarkProcessor.Walk(position);
            this.listStyleWriter.Walk(position);
            this.editableRangeStartWriter.Walk(position);
            this.editableRangeEndInserter.Walk(position);
        }
        this.spans.Pop();
    }

    /// <summary>
    /// Writes every span on the stack as one paragraph and splits each span into runs at the run
    /// ends that ReadProperties reports. remaining counts the chars left across all spans and is
    /// used to mark the run that finishes the paragraph.
    /// </summary>
    private void WriteParagraph(ParagraphFormat3 format)
    {
        context.GetBuilder().BeginParagraph();

        CharSpan span;
        int runLength, charOffset, spanIndex, remaining, position, byteLength;
        bool crossesBoundary = false;
        remaining = this.spans.GetTotalLength();
        PropertyBag4 properties = null;
        for (spanIndex = 0; spanIndex < this.spans.GetCount(); spanIndex++)
        {
            span = this.spans[spanIndex];
            charOffset = 0;

            while (charOffset < span.GetChars().Length)
            {
                position = span.OffsetAt(charOffset);
                int runEnd, available;
                bool isLast;
                RunOptions2 options;
                runEnd = context.ReadProperties(position, span.GetPosition().GetNode().GetPropertyOffset(),
                    out properties, out options);
                // A run end equal to the current position means no progress can be made, so the
                // rest of this span is skipped instead of looping forever.
                if (runEnd == position)
                {
                    break;
                }
                byteLength = runEnd - position;
                // A run shorter than one char (one byte, or two for wide spans) is widened to one
                // char and reported once after the loop.
                if (byteLength < (span.IsWide() ? 2 : 1))
                {
                    byteLength = span.IsWide() ? 2 : 1;
                    crossesBoundary = true;
                }
                // Converts bytes to chars; for example, a wide span with position 200 and run end
                // 210 gives 10 bytes, which is 5 chars, then cut to the chars left in the span.
                runLength = byteLength >> (span.IsWide() ? 1 : 0);
                available = span.GetChars().Length - charOffset;
                runLength = runLength > available ? available : runLength;
                // isLast holds only for the run that uses up every remaining char of the
                // paragraph.
                isLast = remaining == runLength;
                this.WriteRun(properties, options, span, charOffset, runLength, isLast);
                charOffset += runLength;
                remaining -= runLength;
            }
        }
        if (crossesBoundary)
        {
            Warn(string.Format(StringTable.GetString(1247577214), spans[0].OffsetAt(0)));
        }
        // The paragraph mark takes the properties of the last run read, or null if no run was
        // read.
        context.GetBuilder().EndParagraph(format, properties);
    }

    private void ReadRunPropertiesAt(int position, CharSpan span, int start, int count)
    {
        int index;

        if (count > 0)
        {
            for (index = 0; index < count; index++)
            {
                _ = span.GetChars()[start + index];
            }
        }
        PropertyBag4 properties;
        RunOptions2 options;
        context.ReadProperties(position, span.GetPosition().GetNode().GetPropertyOffset(),
            out properties, out options);
    }

    /// <summary>
    /// True only for char 8 in the main or header story when that story's paragraph table has an
    /// entry at the mapped position.
    /// </summary>
    private bool IsDrawnObject(char c, int position)
    {
        if (c != (char) 0x8)
        {
            return false;
        }

        if (storyKind == StoryKind.Main ||
            storyKind == StoryKind.Header)
        {
            StoryTableSet tables = context.GetStoryTables(storyKind);
            int storyPosition = context.GetFileInfo().MapPosition(position);
            return tables.FindParagraphByPosition(storyPosition) != null;
        }

        return false;
    }

    /// <summary>
    /// Adds chars start..start+length of the span as one text run; a zero length adds nothing.
    /// </summary>
    private void AppendText(RunOptions2 options, PropertyBag4 properties, CharSpan span, int start,
         int length)
    {
        if (length == 0)
        {
            return;
        }

        // Outside any field, a run whose options carry a frame gets that frame, unless property
        // 130 is already set.
        if (fieldDepth == 0 && options.Frame != null &&
            !properties.Contains(130))
        {
            properties.SetFrame(options.Frame);
        }

        string text = new string(span.GetChars(),
                                start,
                                length);

        AddText(text, properties);
    }

    private void AddText(string text, PropertyBag4 properties)
    {
        context.GetBuilder().AddText(text, properties);
    }

    /// <summary>
    /// Turns one special char into builder calls. position is mapped into story coordinates once
    /// and used to look up comments, drawn objects and field records, and fieldDepth is kept in
    /// step with field begin and end chars.
    /// </summary>
    private void WriteSpecialChar(char c, int position, PropertyBag4 properties, RunOptions2 options)
    {
        int storyPosition = context.GetFileInfo().MapPosition(position);

        FieldCodeRecord endRecord, startRecord;
        ResourceStringTable resultTable;
        EmbeddedObjectSource embeddedObject;
        bool isHidden, isUnlinked, isPreserved;

        switch (c)
        {
            case (char) 0x5:

                // Outside the main story, char 5 is kept as a plain special char instead of
                // opening a comment.
                if (storyKind == StoryKind.Main)
                {
                    WriteComment(storyPosition, properties);
                    return;
                }

                this.context.GetBuilder().AddSpecialChar(c, properties);

                return;

            case (char) 0x1: //< Picture/shape container/OLE object.

                // Object data is checked before OLE, so a run flagged as both goes to
                // WriteObjectData.
                if (options.IsObjectData)
                {
                    WriteObjectData(properties, options.DataOffset);
                    return;
                }
                if (options.IsOle)
                {
                    WriteOleObject(properties, options.DataOffset);
                    return;
                }
                WritePicture(properties, options.DataOffset);

                return;

            case (char) 0x8: //< Drawn object.

                WriteDrawnObject(storyPosition, properties);
                return;

            case (char) 0x13: //< Field begin.

                startRecord = context.GetFields().FindField(storyKind,
                    storyPosition);
                // A field begin with no record still opens a field, typed from a fresh record
                // built as (19, 0).
                if (startRecord == null)
                {
                    startRecord = new FieldCodeRecord(19, 0);
                }

                int fieldIndex = context.GetFields().IndexOfField(storyKind,
                    storyPosition);

                resultTable = context.GetOwnerDocument().BuiltInDocumentProperties.FieldStrings;

                // The cached result text is looked up by the field's index in this story; it stays
                // null when the document has no field string table.
                string result = resultTable != null
                    ? resultTable.Lookup(storyKind, fieldIndex)
                    : null;

                context.GetBuilder().StartField(properties,
                    startRecord.GetFieldType(),
                    result);

                fieldDepth++;

                return;

            case (char) 0x14: //< Field separator.

                embeddedObject = null;

                // An embedded object is passed with the separator only when the run has an object
                // and is OLE.
                if (options.HasObject &&
                    options.IsOle)
                {
                    embeddedObject = context.GetEmbeddedObject(options.DataOffset);
                }

                context.GetBuilder().AddFieldSeparator(properties,
                    embeddedObject);

                return;

            case (char) 0x15: //< Field end.

                isHidden = false;
                isUnlinked = false;
                isPreserved = false;

                // A field end with no record closes the field with hidden, unlinked and preserved
                // all false.
                endRecord = context.GetFields().FindField(storyKind,
                    storyPosition);
                if (endRecord != null)
                {
                    isHidden = endRecord.IsHidden();
                    isUnlinked = endRecord.IsUnlinked();
                    isPreserved = endRecord.IsPreserved();
                }
                context.GetBuilder().EndField(properties, isUnlinked, isHidden, isPreserved);
                fieldDepth--;

                return;

            case (char) 0x28:

                // The symbol char is written as text, with the symbol font passed through
                // SetFirstLineIndent, a size of 400 and property 890 set.
                properties.SetFirstLineIndent(options.SymbolFont);
                properties.SetFontSize(400);
                properties.SetValue(890,
                    true);
                AddText(options.SymbolChar.ToString(),
                    properties);

                return;

            // Char 0x3c is reported as data loss, and nothing is written.
            case (char) 0x3c:

                Warn(WarningType.DataLoss, StringTable.GetString(1247577117));
                return;

            // Chars 0x0D and 0x3e produce no output.
            case (char) 0x0D:
                break;

            case (char) 0x3e:
                break;

            default:
                context.GetBuilder().AddSpecialChar(c,
                    properties);

                break;
        }
    }

    /// <summary>
    /// Reads object data at offset in the data stream based on the current field type: form input
    /// fields get a form field, and add-in or private fields get a raw data block. The two checks
    /// are independent, so a type that matches both runs both.
    /// </summary>
    private void WriteObjectData(PropertyBag4 properties, int offset)
    {
        FieldType fieldType = context.GetBuilder().GetCurrentFieldType();

        if (FieldRules.IsFormInputField(fieldType))
        {
            context.GetDataReader().BaseStream.Position = offset;
            TextFormFieldData formField = FormFieldCodec.ReadFormField(context.GetDataReader(),
                context.GetFileInfo().Version);

            if (formField != null)
            {
                context.GetBuilder().AddFormField(formField,
                    properties);
            }
        }

        if (FieldRules.IsAddinOrPrivate(fieldType))
        {
            BinaryReader reader;

            reader = context.GetDataReader();

            reader.BaseStream.Position = offset;

            // Reads a 32-bit total length and a 16-bit header length, then skips 62 bytes; the
            // payload is the total minus the header, so 100 and 68 leave 32 bytes.
            int totalLength = reader.ReadInt32();

            int headerLength = reader.ReadInt16();

            reader.ReadBytes(62);

            int dataLength = totalLength - headerLength;
            // A header length larger than the total is reported, and no data is set.
            if (dataLength < 0)
            {
                Warn(WarningType.DataLoss, string.Format(StringTable.GetString(1247574909), offset));
                return;
            }

            context.GetBuilder().SetObjectData(ReadBlock(reader, dataLength));
        }
    }

    /// <summary>
    /// Reads up to length bytes but never past the end of the stream, so asking for 50 with 20 left
    /// gives 20; a non-positive length or an exhausted stream gives an empty array.
    /// </summary>
    private static byte[] ReadBlock(BinaryReader reader, int length)
    {
        long available = reader.BaseStream.Length - reader.BaseStream.Position;
        if (length <= 0 || available <= 0)
        {
            return new byte[0];
        }
        return reader.ReadBytes((int) Math.Min(length, available));
    }

    /// <summary>
    /// Builds an inline OLE shape from the embedded object at offset: the native stream supplies
    /// the image and the alternate stream supplies the size. If there is no embedded object,
    /// nothing is added.
    /// </summary>
    private void WriteOleObject(PropertyBag4 properties, int offset)
    {
        BinaryReader reader;
        Shape shape;
        MemoryStream nativeStream, altStream;

        EmbeddedObjectSource source = context.GetEmbeddedObject(offset);

        if (source == null)
        {
            return;
        }

        shape = new Shape(context.GetDocument());

        shape.SetShapeType(ShapeType.OleObject);

        shape.ApplyRunProperties(properties);

        shape.WrapType = WrapType.Inline;

        nativeStream = source.GetNativeStream();

        // The native stream starts with four 16-bit values, the second and third being width and
        // height; the bytes after those 8 become the image. A shorter stream is reported and the
        // shape gets no image.
        if (nativeStream != null && nativeStream.Length >= 8)
        {
            byte[] data = new byte[(int) (nativeStream.Length - 8)];
            nativeStream.Position = 0;

            BinaryReader headerReader = new BinaryReader(nativeStream);

            headerReader.ReadUInt16();

            int width = headerReader.ReadUInt16();
            int height = headerReader.ReadUInt16();

            headerReader.ReadUInt16();

            nativeStream.Read(data, 0, data.Length);

            // Each dimension is scaled by 1963/2540; for example, a width of 5080 gives 3926.
            shape.ImageData.SetImageBytes(ByteTransform.WrapMetafile(data, ImageData3.CreateHeader(
                (int) (width / 2540.0 * 1963),
                (int) (height / 2540.0 * 1963),
                1963.0)));
        }
        else
        {
            Warn(StringTable.GetString(1247574977));
        }

        // Width and height are set only when the alternate stream is present.
        altStream = source.GetAltStream();

        if (altStream != null)
        {
            reader = new BinaryReader(altStream);

            // Extents are read at byte 20, after skipping four 16-bit values from byte 12, and
            // scales at byte 44; the four 32-bit values read after them are discarded.
            altStream.Position = 12;

            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();
            reader.ReadUInt16();

            int extentX = reader.ReadInt32();
            int extentY = reader.ReadInt32();

            altStream.Position = 44;

            int scaleX = reader.ReadInt32();
            int scaleY = reader.ReadInt32();

            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();
            reader.ReadInt32();

            // The size in points is the converted extent times scale / 1000, so a scale of 500
            // halves it.
            shape.SetWidth(UnitConverter4.ToPoints(extentX) *
                scaleX / 1000.0);
            shape.SetHeight(UnitConverter4.ToPoints(extentY) *
                scaleY / 1000.0);
        }

        context.GetBuilder().AddShape(shape);
    }

    /// <summary>
    /// Reads the picture header at offset and dispatches on its kind. Only header sizes 0x3a and
    /// 0x44 are accepted; any other size, or an unknown kind, is reported and skipped.
    /// </summary>
    private void WritePicture(PropertyBag4 properties, int offset)
    {
        context.GetDataReader().BaseStream.Position = offset;
        ShapeGeometry geometry = new ShapeGeometry(context.GetDataReader());

        if (geometry.HeaderSize != 0x3a && geometry.HeaderSize != 0x44)
        {
            Warn(string.Format(StringTable.GetString(1247574909), offset));
            return;
        }

        // Reading of the payload starts right after the header.
        context.GetDataReader().BaseStream.Position = offset + geometry.HeaderSize;

        PictureKind kind = geometry.Kind;

        switch (kind)
        {
            case PictureKind.Metafile8:
                Shape shape;
                byte[] data;
                // A metafile picture becomes an inline image whose bytes are everything after the
                // header; an empty payload leaves the image without data.
                int dataLength = geometry.TotalSize - geometry.HeaderSize;

                data = ReadBlock(context.GetDataReader(), dataLength);

                shape = new Shape(context.GetDocument(), ShapeType.Image);
                shape.WrapType = WrapType.Inline;

                if (data.Length != 0)
                {
                    shape.ImageData.SetImageBytes(data);
                }

                shape.ApplyRunProperties(properties);

                geometry.ApplyTo(shape);
                context.GetBuilder().AddShape(shape);

                return;

            case PictureKind.Shape:
                int shapeLength = geometry.TotalSize - geometry.HeaderSize;
                WriteEscherShape(geometry, properties, shapeLength);
                return;

            case PictureKind.ShapeFileNoData:
            case PictureKind.ShapeFile:
                // The name read here comes before the shape data, so its length plus one is
                // subtracted; for example, a total of 200, a header of 68 and a two-char name
                // leave 129.
                string name = NameReader.ReadName(context.GetDataReader(), false, false);
                int fileShapeLength = geometry.TotalSize - geometry.HeaderSize - name.Length - 1;
                WriteEscherShape(geometry, properties, fileShapeLength);
                return;

            default:
                Warn(string.Format(StringTable.GetString(1247574909), offset));
                return;
        }
    }

    /// <summary>
    /// A zero data length gives a blank image shape; otherwise the shape is read from the context.
    /// A null shape is dropped silently, and a header without a draw atom is reported and dropped.
    /// </summary>
    private void WriteEscherShape(ShapeGeometry geometry, PropertyBag4 properties, int dataLength)
    {
        Shape shape = dataLength == 0
                    ? new Shape(context.GetDocument(), ShapeType.Image)
                    : context.GetEscherShape(dataLength);
        if (shape == null)
        {
            return;
        }

        if (!geometry.HasDrawAtom())
        {
            Warn(StringTable.GetString(1247574841));
            return;
        }

        shape.ApplyRunProperties(properties);

        geometry.ApplyTo(shape);

        UpdateHidden(shape);

        context.GetBuilder().AddShape(shape);
    }

    /// <summary>
    /// Hidden content hides any shape; otherwise picture bullets are forced visible and other
    /// shapes keep their hidden state.
    /// </summary>
    private void UpdateHidden(ShapeBase shape)
    {
        if (context.IsHiddenContent())
        {
            shape.SetHidden(true);
            return;
        }

        if (shape.IsPictureBullet())
        {
            shape.SetHidden(false);
        }
    }

    /// <summary>
    /// Adds the shape that the story's paragraph table links to position, applies its record and
    /// run properties, and then writes any textboxes it holds. A position with no record, or a
    /// shape that cannot be reused, is reported and skipped.
    /// </summary>
    private void WriteDrawnObject(int position, PropertyBag4 properties)
    {
        StoryTableSet tables = context.GetStoryTables(storyKind);

        BinaryRecord3 record = tables.FindParagraphByPosition(position);

        if (record == null)
        {
            Warn(StringTable.GetString(1247574793));
            return;
        }

        ShapeStory shapeStory = EditorTypeMapper.GetShapeStory(storyKind);

        ShapeBase shape = context.GetShape(record.ShapeId,
            shapeStory);

        // A shape already in use is cloned only in the main shape story and only when it is
        // neither a group nor a picture bullet; otherwise it is dropped. When the record is a
        // duplicate, the clone takes its record from the first entry for that shape.
        if (IsShapeInUse(shape))
        {
            if (shapeStory == ShapeStory.Main &&
                !shape.IsGroup && !shape.IsPictureBullet())
            {
                shape = (ShapeBase) shape.Clone(false);

                if (record.IsDuplicate())
                {
                    record = FindOriginalRecord(tables, record);
                }
            }
            else
            {
                shape = null;
            }
        }

        if (shape == null)
        {
            Warn(StringTable.GetString(1247574730));
            return;
        }

        // Versions above 193 select the newer record handling in Apply.
        bool isNewVersion = (int) context.GetFileInfo().Version > 193;

        record.Apply(shape,
            isNewVersion);

        shape.ApplyRunProperties(properties);

        // Groups are not passed to UpdateHidden.
        if (!shape.IsGroup)
        {
            UpdateHidden(shape);
        }

        context.GetBuilder().AddShape(shape);

        WriteTextboxes(shape);
    }

    /// <summary>
    /// Scans the paragraph table from the start and returns the first earlier record with the same
    /// shape id; if the scan reaches the record itself first, it returns that record unchanged.
    /// </summary>
    private static BinaryRecord3 FindOriginalRecord(StoryTableSet tables, BinaryRecord3 record)
    {
        for (int i = 0; i < tables.GetParagraphTable().GetCount(); i++)
        {
            BinaryRecord3 candidate = tables.GetParagraphTable()[i];

            if (ReferenceEquals(record, candidate))
            {
                break;
            }

            if (candidate.ShapeId == record.ShapeId)
            {
                record = candidate;
                break;
            }
        }

        return record;
    }

    /// <summary>
    /// A null shape is not in use. An ordinary shape is in use once it has a parent, and a picture
    /// bullet is in use when the document's lists hold that exact instance.
    /// </summary>
    private bool IsShapeInUse(ShapeBase shape)
    {
        if (shape == null)
        {
            return false;
        }
        if (!shape.IsPictureBullet())
        {
            return shape.ParentNode != null;
        }

        ListCollection lists = this.context.GetDocument().Lists;
        for (int i = 0; i < lists.GetPictureBulletCount(); i++)
        {
            if (ReferenceEquals(shape, lists.GetPictureBullet(i)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Recurses into group children. For a single shape, the textbox range keyed by its shape id is
    /// written through a nested writer of the matching textbox story kind; a missing or empty range
    /// adds nothing.
    /// </summary>
    private void WriteTextboxes(ShapeBase shape)
    {
        Node child;
        if (shape.IsGroup)
        {
            for (child = ((GroupShape)shape).FirstChild;
                child != null; child =
                child.NextSibling)
            {
                WriteTextboxes((ShapeBase) child);
            }
            return;
        }

        FileRange range =
            context.GetStoryTables(storyKind).FindListEntry(shape.GetShapeId());

        if (range != null && range.GetLength() > 0)
        {
            Shape textbox = (Shape)shape;
            context.GetBuilder().BeginTextbox(textbox);
            StoryWriter writer = new StoryWriter(this.context, EditorTypeMapper.GetTextboxStory(storyKind));

            writer.WriteText(range.GetStart(), range.GetLength(), null);
            context.GetBuilder().EndTextbox(textbox);
        }
    }

    /// <summary>
    /// Only main-story positions can hold notes. Footnotes are searched first, then endnotes, and
    /// type ends as Endnote whenever the footnote search fails, even if no endnote is found either.
    /// </summary>
    private NoteRecord FindNote(int position, out FootnoteType type)
    {
        NoteRecord note = null;
        type = FootnoteType.Footnote;
        if (storyKind == StoryKind.Main)
        {
            int storyPosition = context.GetFileInfo().MapPosition(position);

            note = context.GetFootnotes().FindAt(storyPosition);

            if (note == null)
            {
                type = FootnoteType.Endnote;
                note = context.GetEndnotes().FindAt(storyPosition);
            }
        }
        return note;
    }

    /// <summary>
    /// Opens a footnote or endnote, writes its story with a nested writer and closes it.
    /// Auto-numbered notes pass a null mark; others use chars start..end as the mark, replaced by
    /// the symbol char and font when the run is a symbol with a nonzero char and the mark starts
    /// with '('.
    /// </summary>
    private void WriteNote(NoteRecord note,
        FootnoteType type, CharSpan span, int start, int end, RunOptions2 options, PropertyBag4 properties)
    {
        string mark = null;

        if (!note.IsAutoNumbered)
        {
            mark = new string(span.GetChars(),
                   start,
                   end - start);

            if (options.IsSymbol && options.SymbolChar != 0 &&
                mark[0] == '(')
            {
                mark = new string(options.SymbolChar,
                                 1);

                properties.SetFirstLineIndent(options.SymbolFont);
            }
        }

        context.GetBuilder().BeginFootnote(type,
            note.IsAutoNumbered,
            mark,
            properties);

        StoryWriter writer =
            new StoryWriter(this.context, NoteTable.GetStoryKind(type));

        writer.WriteText(note.GetStart(), note.GetLength(), null);
        context.GetBuilder().EndFootnote();
    }

    /// <summary>
    /// Finds the comment entry at position, resolves its author and parent, and writes the
    /// comment's text range with a nested Comment writer; a position with no entry is reported and
    /// skipped.
    /// </summary>
    private void WriteComment(int position,
         PropertyBag4 properties)
    {
        CommentTable comments = context.GetComments();
        CommentRecord record;

        int index = comments.GetEntries().IndexOf(position);
        if (index < 0)
        {
            Warn(string.Format(StringTable.GetString(1247574665), position));
            return;
        }
        record = comments.GetEntries()[index];

        int parentId, parentIndex, start;

        string author = comments.GetAuthor(record.AuthorIndex);

        parentId = -1;

        // ParentOffset is relative to this entry: index 5 with offset -2 uses the id of entry 3,
        // while a result below 0 leaves parentId at -1.
        if (record.ParentOffset != 0)
        {
            parentIndex = index + record.ParentOffset;
            if (parentIndex >= 0)
            {
                parentId = comments.GetEntries()[parentIndex].Id;
            }
        }

        context.GetBuilder().BeginComment(record.Id,
            parentId,
            record.Initials,
            author,
            record.Date,
            properties);

        StoryWriter writer =
            new StoryWriter(this.context, StoryKind.Comment);

        // The comment's text runs from range value index to range value index + 1; for example, 40
        // and 55 give 15 units.
        start = comments.GetRanges().GetAt(index);
        int end = comments.GetRanges().GetAt(index +
            1);

        writer.WriteText(start, end - start, null);

        context.GetBuilder().EndComment();
    }

    /// <summary>
    /// For main and header stories, recomputes the next paragraph-table position when it is unset
    /// or already passed. A position that MapPosition cannot map becomes int.MaxValue before the
    /// lookup, and the entry found is mapped back into storyKind coordinates.
    /// </summary>
    private void UpdateNextShapePosition(int position)
    {
        if (storyKind == StoryKind.Main || storyKind ==
            StoryKind.Header)
        {
            if (nextShapePosition < 0 ||
                nextShapePosition < position)
            {
                StoryTableSet tables = context.GetStoryTables(storyKind);

                int storyPosition;
                try
                {
                    storyPosition = context.GetFileInfo().MapPosition(position);
                }
                catch
                {
                    storyPosition = int.MaxValue;
                }

                storyPosition = tables.GetParagraphTable().FindAt(storyPosition).GetCurrent();
                nextShapePosition = context.GetFileInfo().MapPosition(storyKind,
                    storyPosition);
            }
        }
    }

    /// <summary>
    /// A warning without a type is reported as unexpected content.
    /// </summary>
    private void Warn(string message)
    {
        Warn(WarningType.UnexpectedContent, message);
    }

    /// <summary>
    /// Every warning is passed to the builder.
    /// </summary>
    private void Warn(WarningType type, string message)
    {
        context.GetBuilder().Warn(type, message);
    }
}

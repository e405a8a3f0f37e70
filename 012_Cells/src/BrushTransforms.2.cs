/*
 * Lays out, measures and draws text one character at a time for vertical columns, and draws whole
 * strings rotated or with fill and outline effects. LayoutLine and BuildRuns walk a string, use
 * FindRunAt to find the styled run that covers each character, and append CharacterCell entries to
 * an ArrayList. They share a float[] cursor: index 0 is the position down the current column, 1
 * the column's cross position, 2 the summed column widths and 3 the longest column length.
 * BuildRuns closes columns with marker cells whose Spacing holds the column width.
 * ApplyLineAlignment later uses those markers to place and align each column, and DrawRuns offsets
 * and paints the cells. MeasureTextBlock and MeasureRotatedText compute sizes, while
 * DrawRotatedText, DrawText and DrawTextWithEffects paint complete strings.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

internal partial struct BrushTransforms
{
    /// <summary>
    /// Places each character of text, taken from styled position startIndex onwards, below the
    /// previous one from startInfo[0]. It starts a new column when the next glyph would pass top +
    /// maxHeight and bCanAutoFit is set. lineHeight comes in as the length already used in the
    /// current column and goes out as the length of the last column, and the return value is that
    /// same number. lineStart ends as the index of the first run not yet shifted by
    /// AlignTrailingRuns, so the caller can align the final column.
    /// </summary>
    private static float LayoutLine(Canvas canvas, string text, int startIndex, ref float lineHeight, out int lineStart, StyledText styledText, bool isRichText, float top, float maxHeight, SizeF charSize, Fill2 direction, ArrayList runs, ShapeNode2 node, float[] startInfo, bool bCanAutoFit)
    {
        // This is set before the empty check, so empty text still reports a start at the end of
        // runs and returns 0.
        lineStart = runs.Count;
        if (string.IsNullOrEmpty(text))
            return 0f;
        bool isStartPunctuation = false;
        // When the previous run begins with a space, a trailing group of IsEmpty characters may be
        // carried into the next column when a wrap occurs (see the flipCount branch below).
        if (0 < runs.Count)
        {
            CharacterCell item = (CharacterCell)runs[runs.Count - 1];
            if (' ' == item.FontName[0])
                isStartPunctuation = true;
        }

        int flipCount = 0;
        string s;
        CharacterCell item1;
        int column = 0;
        // maxWidth holds the length of the most recently closed column, which AlignTrailingRuns
        // uses to compute the free room. It starts at the incoming lineHeight.
        float maxWidth = lineHeight;
        int cellIndex = 0;
        Font[] fonts = new Font[text.Length];
        SizeF fSize = SizeF.Empty;

        // The first pass builds one font per character from the run that covers it and keeps the
        // largest size measured among non-whitespace characters; that width is the step between
        // columns. The cellIndex cursor only moves forward, so positions must be looked up in
        // increasing order.
        for (int i = 0; i < text.Length; i++)
        {
            s = text.Substring(i, 1);
            LayoutCell cell = FindRunAt(styledText, startIndex + i, ref cellIndex);
            Font f = ExportHelper.CreateFontForItem(s, cell.GetFormatter(), null, null);
            fonts[i] = f;
            if (!char.IsWhiteSpace(s[0]) && s[0] != '\n')
            {
                SizeF size = canvas.MeasureString(s, f);
                if (size.Width > fSize.Width)
                    fSize = size;
            }
        }
        // Text made only of whitespace falls back to the caller's charSize for the column step.
        if (fSize == SizeF.Empty)
            fSize = charSize;
        bool isReset = false;
        for (int i = 0; i < text.Length; i++)
        {
            s = text.Substring(i, 1);
            Font f = fonts[i];
            SizeF size = canvas.MeasureString(s, f);
            float heightTemp = size.Height;

            // For East Asian characters, the measured text width is used as the advance down the
            // column instead of the height from MeasureString.
            if (CharClassifier.IsEastAsia(s[0]))
            {
                size.Height = ExportHelper.MeasureTextSize(canvas, isRichText, s, f).Width;
                heightTemp = size.Height;
            }
            // flipCount counts the consecutive IsEmpty characters that end at this one, and column
            // counts consecutive spaces. Both are used when a wrap happens.
            if (CharClassifier.IsEmpty(s[0]))
                flipCount++;
            else
                flipCount = 0;
            if (' ' == s[0])
                column++;
            else
                column = 0;

            // Wrap test: the glyph would end past top + maxHeight. The startInfo[0] != top guard
            // lets an empty column accept any glyph, so a glyph taller than maxHeight does not
            // cause endless wrapping.
            if ((startInfo[0] + heightTemp > top + maxHeight) && (startInfo[0] != top) && bCanAutoFit)
            {
                // EastAsianVertical columns advance right to left and other directions left to
                // right, each by the widest glyph width.
                if (direction == Fill2.EastAsianVertical)
                    startInfo[1] -= fSize.Width;
                else
                    startInfo[1] += fSize.Width;
                startInfo[0] = top;
                // A space that does not fit ends the layout of this text. The height of column - 1
                // spaces of charSize.Height is taken off lineHeight, the block widens by one
                // column, and the rest of the text is not placed.
                if (' ' == s[0])
                {
                    lineHeight = lineHeight - charSize.Height * (column - 1);
                    startInfo[2] += charSize.Width;
                    break;
                }

                // Carries a trailing group of IsEmpty characters into the new column. Example:
                // flipCount is 3 at i = 10, so characters 8 and 9 were already placed. i becomes 7
                // and the loop resumes at 8; flipCount drops to 2, the last 2 runs are removed and
                // lineHeight shrinks by 2 * charSize.Height.
                if (0 < flipCount && isStartPunctuation)
                {
                    i -= flipCount;
                    flipCount--;
                    runs.RemoveRange(runs.Count - flipCount, flipCount);
                    lineHeight = lineHeight - flipCount * charSize.Height;
                    isStartPunctuation = false;
                }
                else
                {
                    // hh estimates the length of the remaining text at charSize.Height per
                    // character. If it is shorter than the column just closed, the new column's
                    // start moves down by half the gap (Center) or by the whole gap (Right).
                    // Example: 4 characters left at 10 each and lineHeight 100, so Center adds 30.
                    float hh = 0f;
                    hh = (text.Length - i) * charSize.Height;
                    if ((node.GetVerticalAlign() == Alignment8.Center) && (hh < lineHeight))
                        startInfo[0] += (lineHeight - hh) / 2f;
                    else if ((node.GetVerticalAlign() == Alignment8.Right) && (hh < lineHeight))
                        startInfo[0] += lineHeight - hh;
                    // Step back so the character that did not fit is tried again at the top of the
                    // new column.
                    i--;
                }
                flipCount = 0;
                isReset = true;

                // Each wrap widens the block by charSize.Width. The closed column is recorded in
                // startInfo[3] if it is the longest so far.
                startInfo[2] += charSize.Width;
                if (lineHeight > startInfo[3])
                    startInfo[3] = lineHeight;
                if (lineHeight > 0f)
                    maxWidth = lineHeight;
                lineHeight = 0f;
            }
            else
            {
                // The first glyph placed after a wrap triggers AlignTrailingRuns, which shifts the
                // previous column's runs from lineStart onwards, and then marks where the new
                // column begins.
                if (isReset)
                {
                    isReset = false;
                    AlignTrailingRuns(node.GetHorizontalAlign2(), runs, lineStart, top, maxHeight, maxWidth, startInfo);
                    lineStart = runs.Count;
                }
                // Right and Bottom hold the glyph's measured width and height, not edge
                // coordinates, and DrawRuns reads them that way.
                item1 = new CharacterCell();
                item1.FontName = s;
                item1.Left = startInfo[1];
                item1.Top = startInfo[0];
                item1.Right = size.Width;
                item1.Bottom = size.Height;
                item1.Font = fonts[i];
                runs.Add(item1);

                // Advance down the column by the glyph height and add that height to the column
                // length.
                startInfo[0] += size.Height;
                lineHeight = lineHeight + size.Height;
            }
        }
        // The last column also competes for the longest length in startInfo[3].
        if (lineHeight > startInfo[3])
            startInfo[3] = lineHeight;
        return lineHeight;
    }

    /// <summary>
    /// Builds the character cells for one text into stack and advances startInfo[0] down the column
    /// by each glyph's advance. Left stays at startInfo[1]; final cross positions are set later by
    /// ApplyLineAlignment. Columns are separated by PlaceholderText marker cells, and the text ends
    /// with a ParagraphMarker cell. The Spacing of each marker holds the widest measured width of
    /// the column it closes.
    /// </summary>
    private static void BuildRuns(Canvas canvas, string text, int startIndex, StyledText styledText, bool isRichText, float top, float maxHeight, SizeF charSize,
        Fill2 direction, ArrayList stack, ShapeNode2 node, float[] startInfo, bool bCanAutoFit)
    {
        if (string.IsNullOrEmpty(text))
            return;

        int flipCount = 0;
        string s;
        int column = 0;
        // maxW is the summed advance of the current column, and maxWidth is the widest measured
        // width in it, which is later stored as the column width.
        float maxW = 0f;
        float maxWidth = 0f;

        bool isStartPunctuation = false;
        int option;
        Font f;
        LayoutCell cell;
        float widthTemp;
        CharacterCell item, emptyItem;
        CharacterCell lastItem, punctuationItem;

        // Continues from an earlier call. A trailing ParagraphMarker is removed and its width
        // carried forward, so this text joins the same column. After a PlaceholderText marker, the
        // cell before it is checked instead. A leading space on that cell allows trailing IsEmpty
        // characters to be carried into a new column.
        if (stack.Count > 0)
        {
            option = 1;
            lastItem = (CharacterCell)stack[stack.Count - 1];
            if (ParagraphMarker == lastItem.FontName)
            {
                maxWidth = lastItem.Spacing;
                stack.Remove(lastItem);
            }
            else if (PlaceholderText == lastItem.FontName)
                option = 2;
            lastItem = (CharacterCell)stack[stack.Count - option];
            if (' ' == lastItem.FontName[0])
                isStartPunctuation = true;
        }

        bool isEmptyLine = false;
        int cellIndex = 0;
        SizeF size, emptySize;
        // The typographic format gives measurements without the extra padding of the default
        // format. It is disposed after the loop.
        StringFormat format = new StringFormat(StringFormat.GenericTypographic);
        for (int i = 0; i < text.Length; i++)
        {
            s = text.Substring(i, 1);
            cell = FindRunAt(styledText, startIndex + i, ref cellIndex);
            f = ExportHelper.CreateFontForItem(s, cell.GetFormatter(), null, null);
            size = canvas.MeasureString(s, f, default(PointF), format);
            // emptySize measures a fixed pooled string in this character's font. Its height is the
            // normal advance down the column and its width is a candidate for the column width.
            emptySize = canvas.MeasureString(StringPool.Lookup(-188065230), f);
            widthTemp = emptySize.Height;
            // Characters drawn rotated by 90 degrees advance by their own width instead. Both
            // values are then rounded up by CeilToInt.
            if ('\n' != s[0] && CharClassifier.IsRotation90(s[0]))
                widthTemp = size.Width;
            emptySize.Width = CeilToInt(emptySize.Width);
            widthTemp = CeilToInt(widthTemp);
            if (CharClassifier.IsEmpty(s[0]))
                flipCount++;
            else
                flipCount = 0;
            // column counts consecutive spaces, and code point 12288 counts as a space as well.
            if (' ' == s[0] || 12288 == s[0])
                column++;
            else
                column = 0;
            // Same wrap test as in LayoutLine: it fires only when the glyph passes top +
            // maxHeight, the column is not empty and auto-fit is on.
            if ((startInfo[0] + widthTemp > top + maxHeight) && (startInfo[0] != top) && bCanAutoFit)
            {
                startInfo[0] = top;
                // A space that does not fit ends this text. Example: the third of three trailing
                // spaces fails, so column becomes 2. The two spaces already placed are removed and
                // their advances taken off maxW, a PlaceholderText marker closes the column, and
                // no ParagraphMarker is appended.
                if (' ' == s[0] || 12288 == s[0])
                {
                    column--;
                    int removeCount = stack.Count - column;
                    for (int j = removeCount; j < stack.Count; j++)
                    {
                        item = (CharacterCell)stack[j];
                        maxW -= item.Tracking;
                    }
                    stack.RemoveRange(removeCount, column);
                    emptyItem = new CharacterCell();
                    emptyItem.FontName = PlaceholderText;
                    emptyItem.Spacing = maxWidth;
                    stack.Add(emptyItem);
                    isEmptyLine = true;
                    break;
                }
                else if (0 < flipCount && isStartPunctuation)
                {
                    // Carries trailing IsEmpty characters into the new column as LayoutLine does.
                    // It also subtracts the advances of the flipCount - 1 removed cells from maxW.
                    i -= flipCount;
                    flipCount--;
                    for (int j = stack.Count - flipCount; j < stack.Count; j++)
                    {
                        lastItem = (CharacterCell)stack[j];
                        maxW -= lastItem.Tracking;
                    }
                    stack.RemoveRange(stack.Count - flipCount, flipCount);
                    isStartPunctuation = false;

                }
                else
                {
                    // Moves the start of the new column by the horizontal alignment when the
                    // remaining characters, at emptySize.Height each, are shorter than the column
                    // just closed (maxW).
                    float hh = 0f;
                    hh = (text.Length - i) * emptySize.Height;
                    if ((node.GetHorizontalAlign2() == Alignment8.Center) && (hh < maxW))
                        startInfo[0] += (maxW - hh) / 2f;
                    else if ((node.GetHorizontalAlign2() == Alignment8.Right) && (hh < maxW))
                        startInfo[0] += maxW - hh;
                    // Try the character that did not fit again at the top of the new column.
                    i--;
                }
                flipCount = 0;
                // Every wrap that is not a space closes the column with a PlaceholderText marker
                // carrying its width. Width tracking then restarts from the current glyph's
                // measured width.
                punctuationItem = new CharacterCell();
                punctuationItem.FontName = PlaceholderText;
                punctuationItem.Spacing = maxWidth;
                stack.Add(punctuationItem);
                maxWidth = emptySize.Width;
                maxW = 0f;
            }
            else
            {
                // Newlines are kept as cells but do not widen the column.
                if (s[0] != '\n' && emptySize.Width > maxWidth)
                    maxWidth = emptySize.Width;
                item = new CharacterCell();
                item.FontName = s;
                item.Left = startInfo[1];
                item.Top = startInfo[0];
                item.Font = f;
                item.Color = cell.GetFormatter().GetColor();
                item.Right = size.Width;
                item.Bottom = size.Height;
                // Tracking stores the advance along the column, which ApplyLineAlignment sums to
                // get the column length.
                item.Tracking = widthTemp;
                stack.Add(item);

                startInfo[0] += widthTemp;
                maxW += widthTemp;
            }
        }
        format.Dispose();
        // When a space wrap has already closed the text with a PlaceholderText marker, no
        // ParagraphMarker is added. A later call that finds the ParagraphMarker removes it and
        // keeps its width.
        if (!isEmptyLine)
        {
            lastItem = new CharacterCell();
            lastItem.FontName = ParagraphMarker;
            lastItem.Spacing = maxWidth;

            stack.Add(lastItem);
        }
    }

    /// <summary>
    /// Returns how far to shift a column so it sits within the area from y to y + height. space is
    /// the room left after a column of length lineLength that begins at startTop. Center returns
    /// half of it and Right all of it; any other alignment, or no room, returns 0. Example: y 0,
    /// height 100, lineLength 60 and startTop 10 give space 30, so Center returns 15.
    /// </summary>
    private static float ComputeAlignOffset(Alignment8 alignment, float y, float height, float lineLength, float startTop)
    {
        float startY = 0f;
        float space = y - lineLength + height - startTop;
        if (space > 0f)
        {
            if (alignment == Alignment8.Center)
                startY = space / 2f;
            else if (alignment == Alignment8.Right)
                startY = space;
        }
        return startY;
    }

    /// <summary>
    /// Turns the cell list from BuildRuns into final positions. Character cells are gathered until
    /// a marker cell is reached. At each marker, the gathered column is shifted by
    /// ComputeAlignOffset, computed from its first cell, and every cell gets the marker's Spacing
    /// as column width plus its column Left. infolist[1] is the moving column position, infolist[2]
    /// sums the column widths and infolist[3] keeps the longest column.
    /// </summary>
    private static void ApplyLineAlignment(ArrayList stack, Fill2 direction, Alignment8 alignment, float y, float height, float[] infolist)
    {
        float columnWidth = 0f;
        CharacterCell item;
        float y1 = 0f;
        float y2 = 0f;
        float maxOffset = 0f;
        ArrayList list = new ArrayList();
        ArrayList tempList = new ArrayList();

        if (direction == Fill2.EastAsianVertical)
        {
            // In EastAsianVertical, columns run right to left, so infolist[1] moves left by the
            // column width before Left is assigned.
            for (int i = 0; i < stack.Count; i++)
            {
                item = (CharacterCell)stack[i];
                if (ParagraphMarker == item.FontName || PlaceholderText == item.FontName || StringPool.Lookup(-187721542) == item.FontName)
                {
                    // y2 is the summed Tracking of the column being closed, and it is checked
                    // against the longest column so far.
                    if (y2 > infolist[3])
                        infolist[3] = y2;
                    columnWidth = item.Spacing;
                    infolist[1] -= columnWidth;

                    for (int j = 0; j < list.Count; j++)
                    {
                        CharacterCell rtitem = (CharacterCell)list[j];
                        // One offset, taken from the first cell, is applied to the whole column so
                        // its cells keep their spacing.
                        if (j == 0)
                            y1 = ComputeAlignOffset(alignment, y, height, y2, rtitem.Top);
                        rtitem.Top += y1;
                        rtitem.Spacing = columnWidth;
                        rtitem.Left = infolist[1];
                        tempList.Add(rtitem);
                    }
                    // Reset the per-column state. maxOffset keeps the largest shift so it can be
                    // added to infolist[3].
                    list = new ArrayList();
                    if (y1 > maxOffset)
                        maxOffset = y1;
                    y1 = 0f;
                    y2 = 0f;
                    // Only a ParagraphMarker at the end of the stack adds its width to
                    // infolist[2], while PlaceholderText always does. The third marker kind also
                    // adds its width and is kept in the result with its width and Left.
                    if (ParagraphMarker == item.FontName && stack.Count - 1 == i)
                    {
                        infolist[2] += columnWidth;
                    }
                    else if (PlaceholderText == item.FontName)
                    {
                        infolist[2] += columnWidth;
                    }
                    else if (StringPool.Lookup(-187721542) == item.FontName)
                    {
                        infolist[2] += columnWidth;
                        item.Spacing = columnWidth;
                        item.Left = infolist[1];
                        tempList.Add(item);
                    }
                }
                else
                {
                    y2 += item.Tracking;
                    list.Add(item);
                }
            }
        }
        else
        {
            // Other directions run left to right. Left is taken from infolist[1] as each cell is
            // gathered, and infolist[1] advances after PlaceholderText and the third marker kind,
            // but not after a ParagraphMarker.
            for (int i = 0; i < stack.Count; i++)
            {
                item = (CharacterCell)stack[i];
                if (ParagraphMarker == item.FontName || PlaceholderText == item.FontName || StringPool.Lookup(-187721542) == item.FontName)
                {
                    if (y2 > infolist[3])
                        infolist[3] = y2;
                    columnWidth = item.Spacing;

                    for (int j = 0; j < list.Count; j++)
                    {
                        CharacterCell rtitem = (CharacterCell)list[j];
                        if (j == 0)
                            y1 = ComputeAlignOffset(alignment, y, height, y2, rtitem.Top);
                        rtitem.Top += y1;
                        rtitem.Spacing = columnWidth;
                        tempList.Add(rtitem);
                    }
                    list = new ArrayList();
                    if (y1 > maxOffset)
                        maxOffset = y1;
                    y1 = 0f;
                    y2 = 0f;
                    if (ParagraphMarker == item.FontName && stack.Count - 1 == i)
                    {
                        infolist[2] += columnWidth;
                    }
                    else if (PlaceholderText == item.FontName)
                    {
                        infolist[1] += columnWidth;
                        infolist[2] += columnWidth;
                    }
                    else if (StringPool.Lookup(-187721542) == item.FontName)
                    {
                        infolist[1] += columnWidth;
                        infolist[2] += columnWidth;
                        item.Spacing = columnWidth;
                        item.Left = infolist[1];
                        tempList.Add(item);
                    }
                }
                else
                {
                    y2 += item.Tracking;
                    item.Left = infolist[1];
                    list.Add(item);
                }
            }
        }

        // The largest alignment shift extends the reported length. The stack is then refilled in
        // place, keeping only the collected cells, so ParagraphMarker and PlaceholderText entries
        // are dropped.
        infolist[3] += maxOffset;
        stack.Clear();
        for (int i = 0; i < tempList.Count; i++)
        {
            stack.Add(tempList[i]);
        }
    }

    /// <summary>
    /// Shifts the entries from startCount to the end along the column by the room left in the area,
    /// y - width + x - first Top. LayoutLine passes top as x, maxHeight as y and the closed
    /// column's length as width. Center shifts by half and Right by all of it; other alignments do
    /// nothing, and startInfo[3] grows by the same shift. Example: x 0, y 100, width 60 and first
    /// Top 10 give 30, so Center adds 15.
    /// </summary>
    private static void AlignTrailingRuns(Alignment8 alignment, ArrayList list, int startCount, float x, float y, float width, float[] startInfo)
    {
        // There is nothing to shift when no entries follow startCount.
        if (startCount >= list.Count)
            return;
        if (alignment == Alignment8.Center)
        {
            int j = startCount;
            float startY = y - width + x - ((CharacterCell)list[j]).Top;
            if (startY > 0f)
            {
                while (j < list.Count)
                {
                    ((CharacterCell)list[j]).Top += startY / 2f;
                    j++;
                }
                startInfo[3] += startY / 2f;
                return;
            }
        }
        else if (alignment == Alignment8.Right)
        {
            int j = startCount;
            float startY = y - width + x - ((CharacterCell)list[j]).Top;
            if (startY > 0f)
            {
                while (j < list.Count)
                {
                    ((CharacterCell)list[j]).Top += startY;
                    j++;
                }
                startInfo[3] += startY;
            }
        }
    }

    /// <summary>
    /// Finds the cell whose range, from GetRow() up to but not including GetRow() + GetColumn(),
    /// contains position c, skipping cells whose GetColumn() is 0. curCellId is a cursor that only
    /// moves forward, so callers must ask for positions in increasing order. When nothing matches,
    /// the cursor stays at the end and stack[0] is returned, as it also will be for later calls
    /// that use the same cursor.
    /// </summary>
    private static LayoutCell FindRunAt(StyledText stack, int c, ref int curCellId)
    {
        while (curCellId < stack.Count)
        {
            LayoutCell cell = stack[curCellId];
            if (cell.GetColumn() != 0)
            {
                if (cell.GetRow() <= c && cell.GetRow() + cell.GetColumn() > c)
                    return cell;
            }
            curCellId++;
        }
        return stack[0];
    }

    /// <summary>
    /// Paints the laid-out cells after adding x and y to each cell's Left and Top, which changes
    /// the cells themselves. With a null brush, each cell gets its own SolidBrush from its Color,
    /// disposed after that cell is drawn; a brush that is passed in stays with the caller. Newline
    /// cells are moved but not drawn.
    /// </summary>
    private static void DrawRuns(Canvas canvas, Font f, Brush b, SizeF cellSize, ArrayList list, float x, float y, bool isShowBBox)
    {
        CharacterCell item1;
        string s1;
        Font font;
        bool useItemColor = false;
        if (b == null)
            useItemColor = true;
        for (int i = 0; i < list.Count; i++)
        {
            item1 = (CharacterCell)list[i];
            item1.Left += x;
            item1.Top += y;
            if (useItemColor)
                b = new SolidBrush(item1.Color);
            s1 = item1.FontName;
            int rotatedAngle = 90;
            // A cell without its own font uses f.
            font = item1.Font == null ? f : item1.Font;
            if ('\n' != s1[0])
            {
                // Glyphs classed IsRotation90 are drawn under a saved transform, which is restored
                // after each one.
                if (CharClassifier.IsRotation90(s1[0]))
                {
                    Matrix matrix;
                    float left, top;
                    GraphicsState state = canvas.Save();
                    // Code point 12290 is mirrored about the vertical line through Left + Right /
                    // 2, then turned 90 degrees about the cell center before it is drawn.
                    if (12290 == s1[0])
                    {
                        matrix = new Matrix(-1f, 0f, 0f, 1f, 2f * item1.Left + item1.Right, 0f);
                        matrix.RotateAt(rotatedAngle, new PointF(item1.Left + item1.Right / 2f, item1.Top + item1.Bottom / 2f));
                        canvas.MultiplyTransform(matrix);
                        canvas.DrawString(s1, font, b, item1.Left + (item1.Right - item1.Bottom) / 2f, item1.Top - (item1.Right - item1.Bottom) / 2f);
                    }
                    else
                    {
                        // Code point 65392 turns the other way, by -90 degrees.
                        if (65392 == s1[0])
                            rotatedAngle = -90;
                        left = item1.Left;
                        top = item1.Top;
                        // With per-cell colors, the glyph is centered on the column width held in
                        // Spacing, and its height difference is split evenly.
                        if (useItemColor)
                        {
                            left = item1.Left - (item1.Right - item1.Spacing) / 2f;
                            top = item1.Top - (item1.Bottom - item1.Right) / 2f;
                        }
                        // Rotate about the cell center and draw centered on the origin, so the
                        // glyph turns in place.
                        canvas.TranslateTransform(left + item1.Right / 2f, top + item1.Bottom / 2f);
                        canvas.RotateTransform(rotatedAngle);
                        canvas.DrawString(s1, font, b, -item1.Right / 2f, -item1.Bottom / 2f);
                        RectangleF rf = new RectangleF(-item1.Right / 2f, -item1.Bottom / 2f, item1.Right, item1.Bottom);
                        if (isShowBBox && !char.IsWhiteSpace(s1[0]))
                            DrawUnderline(canvas, s1, font, b, rf, null);
                    }
                    canvas.Restore(state);
                }
                else
                {
                    // Upright glyphs are centered across cellSize.Width when a brush is given, or
                    // across the column width in Spacing when per-cell colors are used. Code point
                    // 12289 is instead placed half a column to the right and raised by five
                    // eighths of its height.
                    RectangleF rf = new RectangleF(item1.Left - (item1.Right - cellSize.Width) / 2f, item1.Top, item1.Right, item1.Bottom);
                    if (useItemColor)
                    {
                        if (12289 == s1[0])
                            canvas.DrawString(s1, font, b, item1.Left + item1.Spacing / 2f, item1.Top - item1.Bottom * 5f / 8f);
                        else
                            canvas.DrawString(s1, font, b, item1.Left - (item1.Right - item1.Spacing) / 2f, item1.Top);
                    }
                    else
                        canvas.DrawString(s1, font, b, item1.Left - (item1.Right - cellSize.Width) / 2f, item1.Top);
                    if (isShowBBox && !char.IsWhiteSpace(s1[0]))
                        DrawUnderline(canvas, s1, font, b, rf, null);
                }
            }
            if (useItemColor)
                b.Dispose();
        }
    }

    /// <summary>
    /// Estimates the pixel size of text set in vertical columns no longer than sizef.Height. Each
    /// character counts as one unit h down the column and each column as one unit w across; both
    /// come from measuring a pooled string and are rounded up. The string is split by a pooled
    /// regular expression, and a match that contains a newline forces a new column. Null or empty
    /// text gives 0 by 0.
    /// </summary>
    private static Size MeasureTextBlock(Canvas canvas, bool isRichText, string s, Font f, SizeF sizef)
    {
        float ch = sizef.Height;

        SizeF size = canvas.MeasureString(StringPool.Lookup(-187799251), f);
        size.Width = CeilToInt(size.Width);
        size.Height = CeilToInt(size.Height);

        if (s == null || s.Length == 0)
            return new Size(0, 0);

        float w = size.Width, h = size.Height;
        float width = w;
        float maxHeight = h;

        // isSucc records that some column overflowed. maxWidth then holds the column length at the
        // last overflow and replaces maxHeight at the end.
        bool isSucc = false;
        float maxWidth = 0f;
        float h1 = 0f;
        Regex r = new Regex(StringPool.Lookup(-188070403));

        MatchCollection mList = r.Matches(s);
        int i, j, k, l;

        if (mList.Count > 0)
        {
            for (i = 0; i < mList.Count; i++)
            {
                string newString = string.Empty;
                if (i == 0)
                {
                    if (mList[i].Index != 0)
                        newString = s.Substring(0, mList[i].Index);
                }
                else
                    newString = s.Substring(mList[i - 1].Index + mList[i - 1].Length, mList[i].Index - (mList[i - 1].Index + mList[i - 1].Length));
                // If a whole segment would not fit below a partly used column, it starts in a new
                // column. Example: ch 100, h 20, h1 60 and three characters give 60 + 60 > 100, so
                // a column is added and the segment fills 60.
                if (h1 != 0f && h1 + h * newString.Length > ch)
                {
                    width += w;
                    h1 = 0f;
                }
                for (j = 0; j < newString.Length; j++)
                {
                    string newsString = newString.Substring(j, 1);
                    canvas.MeasureString(newsString, f);
                    // An overflow starts a new column and retries the character there. The h1 != 0
                    // check lets a character taller than ch sit alone in a column, so the loop
                    // ends.
                    if ((h1 + h > ch) && h1 != 0f)
                    {
                        width += w;
                        maxWidth = h1;
                        h1 = 0f;
                        isSucc = true;
                        j--;
                    }
                    else
                        h1 += h;
                }
                if (h1 > maxHeight)
                    maxHeight = h1;

                // A match that contains a newline counts the characters before it, then always
                // opens a new column and counts the characters after it from the top.
                int nextLine = mList[i].Value.IndexOf('\n');
                if (nextLine >= 0)
                {
                    for (k = 0; k < nextLine; k++)
                    {
                        if ((h1 + h > ch) && h1 != 0f)
                        {
                            width += w;
                            h1 = 0f;
                            break;
                        }
                        h1 += h;
                    }
                    width += w;

                    h1 = 0f;
                    for (l = nextLine + 1; l < mList[i].Length; l++)
                    {
                        if ((h1 + h > ch) && h1 != 0f)
                        {
                            width += w;
                            h1 = 0f;
                            break;
                        }
                        h1 += h;
                    }
                }
                else
                {
                    for (l = 0; l < mList[i].Length; l++)
                    {
                        if ((h1 + h > ch) && h1 != 0f)
                        {
                            width += w;
                            h1 = 0f;
                            break;
                        }
                        h1 += h;
                    }
                }

                // After the last match, the text that follows it is counted the same way as the
                // segments between matches.
                if (i == mList.Count - 1)
                {
                    newString = s.Substring(mList[i].Index + mList[i].Length, s.Length - (mList[i].Index + mList[i].Length));
                    if (h1 != 0f && h1 + h * newString.Length > ch)
                    {
                        width += w;
                        h1 = 0f;
                    }
                    for (k = 0; k < newString.Length; k++)
                    {
                        string newsString = newString.Substring(k, 1);
                        canvas.MeasureString(newsString, f);
                        if ((h1 + h > ch) && h1 != 0f)
                        {
                            width += w;
                            maxWidth = h1;
                            h1 = 0f;
                            isSucc = true;
                            k--;
                        }
                        else
                            h1 += h;
                    }
                    if (h1 > maxHeight)
                        maxHeight = h1;
                }
            }
        }
        else
        {
            // Without any matches, every character is counted in turn using the same overflow
            // rule.
            for (i = 0; i < s.Length; i++)
            {
                string newsString = s.Substring(i, 1);
                canvas.MeasureString(newsString, f);
                if ((h1 + h > ch) && h1 != 0f)
                {
                    width += w;
                    maxWidth = h1;
                    isSucc = true;
                    h1 = 0f;
                    i--;
                }
                else
                    h1 += h;
            }
            if (h1 > maxHeight)
                maxHeight = h1;
        }

        if (isSucc)
            maxHeight = maxWidth;

        // Width is the column count times w, and both values are rounded to the nearest whole
        // number.
        return new Size((int)(width + 0.5f), (int)(maxHeight + 0.5f));
    }


    /// <summary>
    /// Measures text inside sizef (with its sides swapped when R is 90) and rounds the size up to w
    /// by h. It returns the bounding box of that rectangle rotated by R degrees: w·|cos| + h·|sin|
    /// across and w·|sin| + h·|cos| down. Example: 100 by 20 at 30 degrees gives 86.6 + 10 = 97 by
    /// 50 + 17.3 = 67.
    /// </summary>
    private static Size MeasureRotatedText(Canvas canvas, Shape2 shape, SizeF sizef, string text, int R, Font font, Color color, AutoFitMode alignmentH, AutoFitMode alignmentV)
    {
        if (R == 90)
            sizef = new SizeF(sizef.Height, sizef.Width);
        int w, h;
        double d;
        StringFormat s = new StringFormat();
        s.Alignment = ToStringAlignment(alignmentH);
        s.LineAlignment = ToStringAlignment(alignmentV);
        SizeF size1 = canvas.MeasureString(text, font, sizef, s);
        w = ExportHelper.CeilingToInt(size1.Width);
        h = ExportHelper.CeilingToInt(size1.Height);
        SizeF size = new SizeF(w, h);
        d = R * Math.PI / 180;
        int width = (int)(size.Width * Math.Abs(Math.Cos(d)) + size.Height * Math.Abs(Math.Sin(d)) + 0.5);
        int height = (int)(size.Width * Math.Abs(Math.Sin(d)) + size.Height * Math.Abs(Math.Cos(d)) + 0.5);
        return new Size(width, height);
    }

    /// <summary>
    /// Draws tx in rect, rotated by rotatedAngle around the rect center. The typographic format's
    /// flags are adjusted from the model's text direction and orientation, IsPaused, isActive and
    /// IsConnectorLike. Connector-like shapes with more than one character use near alignment, and
    /// all others use ah and av.
    /// </summary>
    private static void DrawRotatedText(Canvas canvas, Shape2 g, RectangleF rect, string tx, int rotatedAngle, Font ft, Color cl, AutoFitMode ah, AutoFitMode av)
    {
        StringFormat strFormat = new StringFormat(StringFormat.GenericTypographic);

        if (g.model.GetTextDirection() == AnchorMode.Vertical && g.model.GetTextOrientation() == AnchorMode.Vertical)
        {
            strFormat.FormatFlags &= (~StringFormatFlags.LineLimit);
            strFormat.FormatFlags &= (~StringFormatFlags.FitBlackBox);

        }
        if (g.model.GetTextDirection() == AnchorMode.Horizontal && g.model.GetTextOrientation() == AnchorMode.Horizontal && g.IsPaused())
        {
            strFormat.FormatFlags &= (~StringFormatFlags.NoClip);
        }
        if (!g.isActive)
        {
            strFormat.FormatFlags |= StringFormatFlags.NoWrap;
        }
        if (g.IsConnectorLike() && g.GetText().Length > 1)
        {
            strFormat.Alignment = StringAlignment.Near;
            strFormat.LineAlignment = StringAlignment.Near;
        }
        else
        {
            strFormat.Alignment = ToStringAlignment(ah);
            strFormat.LineAlignment = ToStringAlignment(av);
        }

        if (g.IsConnectorLike())
            strFormat.FormatFlags &= ~(StringFormatFlags.LineLimit);


        GraphicsState state;
        float sx = 1f, sy = 1f;
        bool isSaturated = false;
        RectangleF adjustedRect = RectangleF.Empty;
        ShapeKind2 type = g.model.GetStyledText().ExtraState.GetKind();
        // For the four bordered-limited kinds, the text is stretched to fill rect: the canvas is
        // scaled by the rect size over the measured text size, and the text is drawn into a rect
        // of its own measured size.
        isSaturated = type == ShapeKind2.DottedBorderedLimited ||
            type == ShapeKind2.DashedBorderedLimited ||
                type == ShapeKind2.DashDotBorderedLimited ||
                    type == ShapeKind2.DashDotDotBorderedLimited;
        if (isSaturated)
        {
            SizeF textSizeF = ExportHelper.MeasureTextSize(canvas, g.IsPaused(), g.GetText(), ft);
            adjustedRect = new RectangleF(rect.X, rect.Y, textSizeF.Width, textSizeF.Height);
            sx = rect.Width / textSizeF.Width;
            sy = rect.Height / textSizeF.Height;
        }
        state = null;
        SolidBrush brush = new SolidBrush(cl);
        int rotatedInt = Math.Abs(rotatedAngle);
        // The switch uses the absolute angle, but the rotation uses -rotatedAngle, so the sign
        // still sets the direction. Each case saves and restores the canvas state around its
        // transforms.
        switch (rotatedInt)
        {
            case 0:
                state = canvas.Save();
                if (isSaturated)
                {
                    canvas.ScaleTransform(sx, sy);
                    rect = adjustedRect;
                }
                DrawText(canvas, g.engine, tx, ft, brush, rect, strFormat);
                canvas.Restore(state);
                break;
            case 90:
                state = canvas.Save();
                if (isSaturated)
                {
                    canvas.ScaleTransform(sx, sy);
                    rect = adjustedRect;
                }
                // At 90 degrees, the rect is rebuilt around the origin with width and height
                // swapped, so the text box matches the rotated area.
                canvas.TranslateTransform(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
                canvas.RotateTransform(-rotatedAngle);
                rect = new RectangleF(-rect.Height / 2f, -rect.Width / 2f, rect.Height, rect.Width);
                DrawText(canvas, g.engine, tx, ft, brush, rect, strFormat);
                canvas.Restore(state);
                break;
            case 180:
                state = canvas.Save();
                if (isSaturated)
                {
                    canvas.ScaleTransform(sx, sy);
                    rect = adjustedRect;
                }
                canvas.TranslateTransform(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
                canvas.RotateTransform(-rotatedAngle);
                // At 180 degrees, the rect keeps its proportions and is centered on the origin.
                rect = new RectangleF(-rect.Width / 2f, -rect.Height / 2f, rect.Width, rect.Height);
                DrawText(canvas, g.engine, tx, ft, brush, rect, strFormat);
                canvas.Restore(state);
                break;
            default:
                state = canvas.Save();
                if (isSaturated)
                {
                    canvas.ScaleTransform(sx, sy);
                    rect = adjustedRect;
                }
                // For other angles, the text is measured without wrapping up to the rect's
                // diagonal length and drawn in a box of that measured size, centered on the rect
                // center.
                double w = Math.Sqrt(Math.Pow(rect.Width, 2) + Math.Pow(rect.Height, 2));
                strFormat.FormatFlags = StringFormatFlags.NoWrap;
                SizeF textSize = canvas.MeasureString(tx, ft, (int)w, strFormat);
                canvas.TranslateTransform(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
                canvas.RotateTransform(-rotatedAngle);
                RectangleF newRectangle = new RectangleF(-textSize.Width / 2f, -textSize.Height / 2f, textSize.Width, textSize.Height);
                DrawText(canvas, g.engine, tx, ft, brush, newRectangle, strFormat);
                canvas.Restore(state);
                break;
        }
        brush.Dispose();
        strFormat.Dispose();
    }

    /// <summary>
    /// When the writer's context is active and IsCancelled reports true, the text is first laid out
    /// in rect. If it takes more than one line, a copy of the font shrunk by the rate from
    /// FontMeasure.GetMaxScaleRate is used. Only that copy is disposed here; f stays with the
    /// caller.
    /// </summary>
    internal static void DrawText(Canvas canvas, ShapeWriter g, string s, Font f, Brush b, RectangleF rect, StringFormat format)
    {
        Font orgFont = f;
        if (g != null && g.GetContext() != null && g.GetContext().isActive && g.GetContext().IsCancelled())
        {
            TextLineLayout layout = TextImageBuilder.CreateTextLayout(canvas, s, f, rect, format);
            if (layout != null)
            {
                if (layout.Lines != null && layout.Lines.Count > 1)
                {
                    float mRate = FontMeasure.GetMaxScaleRate(g.GetContext().model.GetAutoFitScale(), g.GetContext().IsCancelled());
                    f = new Font(f.FontFamily, f.Size / mRate, f.Style, f.Unit);
                }
            }
        }
        DrawTextWithEffects(canvas, g, s, f, null, b, rect, format);
        if (f != orgFont)
            f.Dispose();
    }

    /// <summary>
    /// Has two paths. When IsActiveItem(g) is true, the string is drawn with DrawString after an
    /// optional brush transform, label effects and a DrawUnderline call. Otherwise the string is
    /// turned into a glyph path, which is filled with the writer's fill settings and stroked with
    /// its line settings.
    /// </summary>
    internal static void DrawTextWithEffects(Canvas canvas, ShapeWriter g, string s, Font f, IFlagSet flags, Brush b, RectangleF rect, StringFormat format)
    {
        if (IsActiveItem(g))
        {
            if (g != null)
            {
                if (g.GetFormatState().IsTransformed)
                {
                    // A white SolidBrush with an empty handler is kept as it is, and any other
                    // brush is replaced by TransformBrush.
                    SolidBrush orgBrush = b as SolidBrush;
                    bool isWhite = orgBrush != null && g.GetContext().GetHandler().IsEmpty() && orgBrush.Color.ToArgb() == Color.White.ToArgb();
                    if (!isWhite)
                        b = TransformBrush(b, false);
                }
                // When flags is given, it decides whether DrawUnderline is called; otherwise a
                // solid outline fill on the model decides.
                bool isOutlined = flags != null ? flags.IsVisible() : g.GetContext().model.GetOutlineFill().GetStyle() == BrushStyle.Solid;
                TextBrushInfo shapeEffect = g.GetContext().model.GetTextEffect();
                TextBrushInfo writerEffect = g.GetExtraData();
                bool hasWriterEffect = writerEffect != null && writerEffect.GetEffectType() != 0;
                bool hasShapeEffect = shapeEffect != null && shapeEffect.GetEffectType() != 0;
                bool isEmptyHandler = g.GetContext().GetHandler().IsEmpty();
                // When both effects are present and the handler is empty, neither label is drawn.
                // Otherwise the shape effect is used when the handler is empty, and the writer
                // effect is used next.
                if (!(hasWriterEffect && hasShapeEffect && isEmptyHandler))
                {
                    if (isEmptyHandler && hasShapeEffect)
                        DrawRotatedLabel(canvas, s, f, rect, format, shapeEffect, true);
                    else if (hasWriterEffect)
                        DrawRotatedLabel(canvas, s, f, rect, format, writerEffect, false);
                }
                if (isOutlined)
                    DrawUnderline(canvas, s, f, b, rect, format);
            }
            canvas.DrawString(s, f, b, rect, format);
            return;
        }

        // Whitespace-only text produces no glyph outline, so it is skipped.
        if (s.Trim().Length == 0) return;

        // AddString takes the em size in device units, so the point size is scaled by dpi / 72.
        // Example: 12 pt at 96 dpi gives 16.
        GraphicsPath gp = new GraphicsPath();
        //Convert from TEXT to PATH.
        gp.AddString(
                        s,
                        f.FontFamily,
                        (int)f.Style,
                        f.Size * UnitConverter3.GetXDpi() / 72F,
                        rect,
                        format
                    );


        // Bounds for the fill brush come from the shape. Connector-like shapes use rect instead,
        // or the glyph path bounds when the format has NoClip set.
        RectangleF newrect = g.GetContext().GetBounds(); //Actual BBox.
        if (g != null && g.GetContext().IsConnectorLike())
        {
            newrect = rect;
            if ((format.FormatFlags & StringFormatFlags.NoClip) == StringFormatFlags.NoClip)
                newrect = gp.GetBounds();
        }

        FillSettings fillSettings = g.GetFormatState();
        if (!fillSettings.IsEmpty())
        {
            // The brush is created from a path of the bounding rectangle, while only the glyph
            // path is filled with it.
            GraphicsPath bgPath = new GraphicsPath();
            bgPath.AddRectangle(newrect);
            Brush gBrush = CreateDefaultPathBrush(fillSettings, bgPath);
            canvas.FillPath(gBrush, gp);
            gBrush.Dispose();
            bgPath.Dispose();
        }
        ArrowSpec arrowSpec = g.GetWriter();
        if (!arrowSpec.IsEmpty())
        {
            // Arrowheads are switched off while the pen is built, so glyph outlines are stroked
            // without them, and are then restored so the ArrowSpec returned by g is left as it was
            // found.
            ArrowHeadType oldStartArrow = arrowSpec.GetStartArrow();
            ArrowHeadType oldEndArrow = arrowSpec.GetEndArrow();
            arrowSpec.SetStartArrow(ArrowHeadType.None);
            arrowSpec.SetEndArrow(ArrowHeadType.None);


            GraphicsPath newrectRect = new GraphicsPath();
            newrectRect.AddRectangle(g.GetContext().GetBounds());
            OutlinePen pen = CreatePenForShape(arrowSpec, newrectRect);
            canvas.DrawPath(pen, gp);
            newrectRect.Dispose();

            arrowSpec.SetStartArrow(oldStartArrow);
            arrowSpec.SetEndArrow(oldEndArrow);

        }
        gp.Dispose();
    }
}

/// <summary>
/// Lays out and paints a grid of series values with a header strip of category or value labels
/// across equal-width columns, a left band of series names with optional key symbols, and one row
/// of formatted point values per series. MeasureGrid and MeasureSeriesNames size the name band and
/// rows, and ComputeGridHeight sizes the header from the tallest wrapped label plus any nested
/// levels, passing part of that height to table.aufg(int). DrawGrid then draws with the sizes the
/// table reports and hands nested header levels to DrawHeaderLevels, which relies on
/// MeasureHeaderLevel and DrawChildSeparators. When the axis is reversed, columns and points are
/// read from the far end.
/// </summary>
internal struct GridPainter
{
    internal static void DrawGrid(Canvas canvas, eor table, int left, int top, int width, bool chart, bool fit)
    {
        // Nothing is drawn unless auff().addc() is true and axnr().becc() is false.
        if (!table.auff().addc() || table.auff().axnr().becc())
        {
            return;
        }
        // Padding is the measured width of a pooled sample string scaled by cbvh()/300 in integer
        // math, so a width of 9 with cbvh 100 gives 3, while 8 gives 2 after truncation.
        // ComputeGridHeight uses the same formula, so its measured gaps match the drawn ones.
        System.Drawing.Size digitSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), table.zud());
        int padding = digitSize.Width * table.auff().axnk().aayc().cbvh() / 300;
        ChartContext context = table.auff();
        System.Drawing.Drawing2D.GraphicsState savedState = null;
        bool restoreState = false;
        // The text hint is switched to AntiAlias only when the flag asks for it and the hint
        // differs, and restoreState records this so the closing block restores the saved state
        // only in that case.
        if (context.axnm().akvq().bcgw())
        {
            if (context.rnj().lqi() != System.Drawing.Text.TextRenderingHint.AntiAlias)
            {
                savedState = context.rnj().lpx();
                restoreState = true;
                context.rnj().lpn(System.Drawing.Text.TextRenderingHint.AntiAlias, false);
            }
        }
        context.addw();
        bool reversed = context.axnk().aaxo();
        System.Drawing.Size headerSize = table.aufo();
        int gridHeight = headerSize.Height + table.aufp();
        System.Drawing.SizeF keySize = BorderStyleFactory.MeasureBoxSize(canvas, table.auff().axnp());
        System.Collections.ArrayList rows = table.aufm().uqq(true, chart, fit);
        // rect covers the value columns from top down through the aufp() strip and the rows. rect2
        // starts aufp() lower and extends headerSize.Width to the left, so it spans the name band
        // plus the value rows.
        System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, top, width, gridHeight);
        System.Drawing.Rectangle rect2 = new System.Drawing.Rectangle(left - headerSize.Width, top + table.aufp(), width + headerSize.Width, headerSize.Height);
        if (table.zup())
        {
            ShapeDrawing2.FillIntRectangle(canvas, rect, table.aufg());
            ShapeDrawing2.FillIntRectangle(canvas, rect2, table.aufg());
        }
        // Rows share the header height equally, so 60 pixels over 3 rows gives 20 each. The
        // division is in float, so zero rows yields infinity rather than an exception, and then no
        // row loop runs.
        float rowHeight = (float)headerSize.Height / (float)rows.Count;
        if (table.zuj())
        {
            // Starting at 1 draws separators only between rows, never on the outer edges of rect2.
            for (int i = 1; i < rows.Count; i++)
            {
                float x1 = rect2.Left;
                float y1 = rect2.Top + i * rowHeight;
                float x2 = rect2.Right;
                float y2 = y1;
                ShapeDrawing2.FillRegion(canvas, x1, y1, x2, y2, table.aufg());
            }
        }
        int columnCount = context.axnq().azfq();
        System.Drawing.Font font = table.zud();
        System.Drawing.Brush brush = new System.Drawing.SolidBrush(table.zue());
        // Columns have equal width, so 300 pixels over 4 columns gives 75 each.
        float columnWidth = (float)width / (float)columnCount;
        Axis2 axis = context.axnk();
        IItemList values = context.axnq().pqd();
        System.Collections.ArrayList categories = context.axnq().azfl();
        System.Collections.ArrayList[] levels = context.axnq().azfn();
        axis.bnup();
        for (int col = 0; col < columnCount; col++)
        {
            // Vertical lines mark each column's left edge within the header strip, and they are
            // aufq() tall.
            if (table.zui())
            {
                float x1 = left + columnWidth * col;
                float y1 = rect.Top;
                float x2 = x1;
                float y2 = y1 + table.aufq();
                ShapeDrawing2.FillRegion(canvas, x1, y1, x2, y2, table.aufg());
            }
            int index = col;
            // On a reversed axis column 0 shows the last label, so with 4 columns col 0 reads
            // index 3.
            if (reversed)
            {
                index = columnCount - col - 1;
            }
            string text = string.Empty;
            // Labels come from values only when there are no level arrays. Otherwise they come
            // from categories, and an index past both lists leaves the header cell empty.
            if (index < values.Count && context.axnq().azfn() == null)
            {
                ValueHolderBase value = values[index];
                text = CellRenderer.FormatValue(context.adex(), value.GetValue(), value.GetCaption(), value.GetVisible(), context.aded());
            }
            else if (index < categories.Count)
            {
                StyleNode category = (StyleNode)categories[index];
                text = CellRenderer.FormatValue(context.adex(), category.GetValue(), category.GetCaption(), category.GetVisible(), context.aded());
            }
            // The label box starts padding below top and loses padding in height, with the text
            // centred horizontally and top-aligned within it.
            System.Drawing.RectangleF cellRect = new System.Drawing.RectangleF(left + col * columnWidth, (float)(top + padding), columnWidth, (float)(table.aufq() - padding));
            System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
            format.LineAlignment = System.Drawing.StringAlignment.Near;
            format.Alignment = System.Drawing.StringAlignment.Center;
            canvas.lpn(text, font, brush, cellRect, format);
            format.Dispose();
        }
        // Nested levels are drawn only when level arrays exist and at least one category is
        // present.
        if (levels != null && levels.Length != 0 && context.axnq().azfl().Count > 0)
        {
            Axis2 levelAxis = context.axnk();
            float spacing = padding;
            StyleNode first = (StyleNode)levels[0][0];
            string firstText = CellRenderer.FormatValue(context.adex(), first.GetValue(), first.GetCaption(), first.GetVisible(), context.aded());
            TextMeasurer3.MeasureSized(context.rnj(), firstText, 0, font, new System.Drawing.Size(width, table.aufp()), TextAlignment2.Center, TextAlignment2.Center, context.rno());
            float lineTop = top;
            float startY = rect2.Top;
            float startX = 0f;
            // On a reversed axis DrawHeaderLevels walks leftward, so it starts from the right edge
            // of rect.
            if (!reversed)
            {
                startX = rect.Left;
            }
            else
            {
                startX = rect.Right;
            }
            // Passing false for downward stacks the levels upward from the top of the row area.
            DrawHeaderLevels(canvas, levels, startX, startY, spacing, false, levelAxis, (double)columnWidth, table, TextAlignment2.Center, lineTop, rect, false);
        }
        for (int r = 0; r < rows.Count; r++)
        {
            LayoutItem item = (LayoutItem)rows[r];
            ChartSeries3 series = item.ssj();
            float rowTop = rect2.Top + r * rowHeight;
            float keyOffset = 0f;
            // The key symbol sits CellPadding in from the band's left edge, and the series name is
            // then shifted right by the key width plus CellPadding.
            if (table.zuh())
            {
                System.Drawing.RectangleF keyRect = new System.Drawing.RectangleF((float)(rect2.Left + BorderStyleFactory.CellPadding), rowTop, keySize.Width, rowHeight);
                BorderStyleFactory.DrawSegment(canvas, context.axnp(), keyRect, item);
                keyOffset = keySize.Width + BorderStyleFactory.CellPadding;
            }
            string text = series.knd();
            System.Drawing.SizeF textSize = TextMeasurer3.MeasureTextF(canvas, text, font);
            System.Drawing.PointF position = new System.Drawing.PointF(left - headerSize.Width + keyOffset, rowTop + rowHeight / 2f - textSize.Height / 2f);
            canvas.lpn(text, font, brush, position);
            for (int col = 0; col < columnCount; col++)
            {
                // Separators go only after columns other than the last, at each column's right
                // edge, so the grid's outer edge gets none.
                if (table.zui() && col < columnCount - 1)
                {
                    float x1 = left + (col + 1) * columnWidth;
                    float y1 = rowTop;
                    float x2 = x1;
                    float y2 = rowTop + rowHeight;
                    ShapeDrawing2.FillRegion(canvas, x1, y1, x2, y2, table.aufg());
                }
                // A series with fewer points than columns leaves the trailing cells blank.
                if (col <= series.bwyn().Count - 1)
                {
                    int pointIndex = col;
                    if (reversed)
                    {
                        // Reversal counts from the end of this series' own point list, so with 5
                        // points col 0 shows point 4, whatever columnCount is.
                        pointIndex = series.bwyn().Count - col - 1;
                    }
                    DataPoint2 point = series.bwyn().afqb(pointIndex);
                    // A point is skipped when bnrj() is true or when bnrx() renders as the pooled
                    // marker string, and its cell then stays empty.
                    if (!point.bnrj())
                    {
                        if (point.bnrx() == null || !point.bnrx().ToString().Equals(StringPool.Lookup(-187720498)))
                        {
                            string caption = point.bnry();
                            bool visible = point.bnrz();
                            text = CellRenderer.FormatValue(context.adex(), point.bnrv(), caption, visible, context.aded());
                            textSize = TextMeasurer3.MeasureTextF(canvas, text, font);
                            float textLeft = left + col * columnWidth;
                            // Characters are dropped from the end until the text fits within
                            // columnWidth minus padding. A '.' left at the end is also dropped, so
                            // "12.34" becomes "12.3", then "12." and then "12". An empty string
                            // ends the loop.
                            while (columnWidth - padding < textSize.Width && text.Length > 0)
                            {
                                text = text.Substring(0, text.Length - 1);
                                if (!string.IsNullOrEmpty(text) && text[text.Length - 1] == '.')
                                {
                                    text = text.Substring(0, text.Length - 1);
                                }
                                textSize = TextMeasurer3.MeasureTextF(canvas, text, font);
                            }
                            // After trimming, the text is centred horizontally within its column
                            // using the final measured width.
                            textLeft += columnWidth / 2f - textSize.Width / 2f;
                            position = new System.Drawing.PointF(textLeft, rowTop + rowHeight / 2f - textSize.Height / 2f);
                            System.Drawing.StringFormat cellFormat = new System.Drawing.StringFormat(System.Drawing.StringFormat.GenericTypographic);
                            canvas.lpn(text, font, brush, position, cellFormat);
                            cellFormat.Dispose();
                        }
                    }
                }
            }
        }
        // Only the brush is created here, so only it is disposed. The font belongs to the table.
        if (brush != null)
        {
            brush.Dispose();
        }
        if (context.axnm().akvq().bcgw())
        {
            if (restoreState)
            {
                context.rnj().lpn(savedState);
            }
        }
    }

    /// <summary>
    /// Draws the nested header levels one row at a time, moving away from y by the tallest label
    /// height plus spacing per level. Each item spans its leaf count times horizScale, and
    /// separators are drawn when the axis's adcs().zui() is set.
    /// </summary>
    private static void DrawHeaderLevels(Canvas canvas, System.Collections.ArrayList[] levels, float x, float y, float spacing, bool downward, Axis2 axis, double horizScale, eor table, TextAlignment2 alignment, float lineTop, System.Drawing.Rectangle gridRect, bool vert)
    {
        ChartContext context = table.auff();
        int rotation = 0;
        float levelY = y;
        // Each label may wrap within one column's width and up to half the grid rectangle's
        // height.
        System.Drawing.SizeF constraint = new System.Drawing.SizeF((float)horizScale, gridRect.Height / 2f);
        for (int i = 0; i < levels.Length; i++)
        {
            System.Collections.IList level = levels[i];
            // Every item in a level uses the level's largest label size, so all labels in that
            // level share one row height.
            System.Drawing.Size size = MeasureHeaderLevel(canvas, level, rotation, table, constraint);
            float itemX = x;
            for (int j = 0; j < level.Count; j++)
            {
                StyleNode item = (StyleNode)level[j];
                string text = CellRenderer.FormatValue(context.adex(), item.GetValue(), item.GetCaption(), item.GetVisible(), context.aded());
                // An item with 3 leaves at a horizScale of 75 spans 225 pixels.
                float itemWidth = (float)(AxisPainter.CountLeafItems(item) * horizScale);
                float textX;
                // Normally an item spans rightward from itemX. On a reversed axis it spans
                // leftward, so the span's centre is at itemX minus half its width.
                if (!axis.aaxo())
                {
                    textX = itemX + itemWidth / 2f - size.Width / 2;
                }
                else
                {
                    textX = itemX - itemWidth / 2f - size.Width / 2;
                }
                // When drawing upward the label's bottom edge sits on levelY, and when drawing
                // downward its top edge does.
                float textY = downward ? levelY : levelY - size.Height;
                System.Drawing.RectangleF rect = new System.Drawing.RectangleF(textX, textY, (float)size.Width, (float)size.Height);
                AxisPainter.DrawTypographicText(canvas, System.Drawing.Rectangle.Round(rect), text, rotation, table.zud(), table.zue(), TextAlignment2.Center, alignment);
                // This is a separator at the item's starting edge, running from lineTop to the
                // current level.
                if (axis.bnuk().adcs().zui())
                {
                    ShapeDrawing2.FillRegion(canvas, itemX, lineTop, itemX, levelY, table.aufg());
                }
                if (axis.bnuk().adcs().zui())
                {
                    float childY = downward ? levelY + (spacing + size.Height) : levelY - (spacing + size.Height);
                    // Child separators reach one level further than this item's row.
                    DrawChildSeparators(canvas, item.GetDescriptor(), itemX, lineTop, childY, downward, axis, horizScale);
                }
                if (!axis.aaxo())
                {
                    itemX += itemWidth;
                }
                else
                {
                    itemX -= itemWidth;
                }
            }
            // Closes the level with a separator at the end edge of its last item.
            if (axis.bnuk().adcs().zui())
            {
                ShapeDrawing2.FillRegion(canvas, itemX, lineTop, itemX, levelY, table.aufg());
            }
            if (downward)
            {
                levelY += spacing + size.Height;
            }
            else
            {
                levelY -= spacing + size.Height;
            }
        }
    }

    /// <summary>
    /// Returns the largest wrapped width and the largest height across the items, taken
    /// independently, so the two may come from different labels. An empty list returns 0 by 0.
    /// </summary>
    internal static System.Drawing.Size MeasureHeaderLevel(Canvas canvas, System.Collections.IList legendItems, int rotation, eor table, System.Drawing.SizeF constraint)
    {
        System.Drawing.Size size = default(System.Drawing.Size);
        ChartContext context = table.auff();
        for (int i = 0; i < legendItems.Count; i++)
        {
            StyleNode item = (StyleNode)legendItems[i];
            string text = CellRenderer.FormatValue(context.adex(), item.GetValue(), item.GetCaption(), item.GetVisible(), context.aded());
            System.Drawing.Size size2 = TextMeasurer3.MeasureWrapped(canvas, text, rotation, table.zud(), constraint, TextAlignment2.Center, TextAlignment2.Center, context.rno());
            if (size2.Width > size.Width)
            {
                size.Width = size2.Width;
            }
            if (size2.Height > size.Height)
            {
                size.Height = size2.Height;
            }
        }
        return size;
    }

    /// <summary>
    /// Draws one line at each child's far edge, accumulating leaf counts from x and moving leftward
    /// on a reversed axis. With x at 0, children of 2 and 1 leaves and a scale of 75, the lines
    /// fall at 150 and 225, and the last one coincides with the parent's end edge.
    /// </summary>
    private static void DrawChildSeparators(Canvas canvas, IItemList children, float x, float top, float bottom, bool downward, Axis2 axis, double horizScale)
    {
        float lineX = x;
        for (int i = 0; i < children.Count; i++)
        {
            float itemWidth = (float)(AxisPainter.CountLeafItems((StyleNode)children[i]) * horizScale);
            if (!axis.aaxo())
            {
                lineX += itemWidth;
            }
            else
            {
                lineX -= itemWidth;
            }
            ShapeDrawing2.FillRegion(canvas, lineX, top, lineX, bottom, axis.bnuk().axnn().aufg());
        }
    }

    /// <summary>
    /// Width is the widest series name plus 1, with the key width and CellPadding added when keys
    /// are shown, or CellPadding alone when no name has width. The row height is the tallest name
    /// rounded plus 2, or a pooled sample's height plus 1 plus CellPadding when no names are
    /// measured; for example, 13.6 gives 16.
    /// </summary>
    internal static System.Drawing.Size MeasureGrid(Canvas canvas, eor table)
    {
        int width;
        int height;
        System.Drawing.SizeF nameSize = MeasureSeriesNames(canvas, table);
        if (table.zuh())
        {
            System.Drawing.SizeF keySize = BorderStyleFactory.MeasureBoxSize(canvas, table.auff().axnp());
            width = (int)(keySize.Width + nameSize.Width) + BorderStyleFactory.CellPadding + 1;
        }
        else
        {
            width = (int)nameSize.Width + 1;
            if (nameSize.Width == 0f)
            {
                width += BorderStyleFactory.CellPadding;
            }
        }
        if (nameSize.Height == 0f)
        {
            height = (int)(canvas.lpn(StringPool.Lookup(-187874514), table.zud()).Height + 0.5) + 1 + BorderStyleFactory.CellPadding;
        }
        else
        {
            height = (int)(nameSize.Height + 0.5) + 2;
        }
        // The width is capped by cdjb and then by akvy() minus 20, and the smaller cap wins.
        if (width > table.auff().cdjb)
        {
            width = table.auff().cdjb;
        }
        if (width > table.auff().axnm().akvy() - 20)
        {
            width = table.auff().axnm().akvy() - 20;
        }
        // The total height is the per-row height times the number of addk() items, so 16 pixels
        // over 3 items gives 48.
        return new System.Drawing.Size(width, height * table.auff().addk().Count);
    }

    /// <summary>
    /// Returns the widest and tallest series names independently. With no series it returns a zero
    /// size, which MeasureGrid tests for.
    /// </summary>
    private static System.Drawing.SizeF MeasureSeriesNames(Canvas canvas, eor table)
    {
        SeriesCollection3 seriesList = table.auff().axnq();
        System.Drawing.SizeF size = new System.Drawing.SizeF(0f, 0f);
        for (int i = 0; i < seriesList.Count; i++)
        {
            ChartSeries3 series = seriesList.azfl(i);
            System.Drawing.SizeF nameSize = canvas.lpn(series.knd(), table.zud());
            if (size.Width < nameSize.Width)
            {
                size.Width = nameSize.Width;
            }
            if (size.Height < nameSize.Height)
            {
                size.Height = nameSize.Height;
            }
        }
        return size;
    }

    /// <summary>
    /// Header height is padding plus the tallest category label wrapped to one column, or a pooled
    /// sample's height when there are no categories. Nested levels then add padding plus their
    /// tallest label each.
    /// </summary>
    internal static int ComputeGridHeight(Canvas canvas, eor table, System.Drawing.Rectangle rect)
    {
        ChartContext context = table.auff();
        System.Drawing.Size digitSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), table.zud());
        int padding = digitSize.Width * table.auff().axnk().aayc().cbvh() / 300;
        int num = 0;
        num += padding;
        System.Drawing.Font font = table.zud();
        ChartContext seriesContext = table.auff();
        System.Collections.ArrayList categories = seriesContext.axnq().azfl();
        System.Collections.ArrayList[] levels = seriesContext.axnq().azfn();
        // The division is in float, so zero categories gives an infinite column width, which
        // reaches only the fallback measure.
        float num2 = (float)rect.Width / (float)categories.Count;
        System.Drawing.SizeF sizeF = new System.Drawing.SizeF(num2, rect.Height / 2f);
        System.Drawing.Size size = new System.Drawing.Size(0, 0);
        if (categories.Count > 0)
        {
            for (int i = 0; i < categories.Count; i++)
            {
                StyleNode category = (StyleNode)categories[i];
                string text = CellRenderer.FormatValue(context.adex(), category.GetValue(), category.GetCaption(), category.GetVisible(), context.aded());
                System.Drawing.Size size2 = TextMeasurer3.MeasureWrapped(canvas, text, 0, font, sizeF, TextAlignment2.Center, TextAlignment2.Center, context.rno());
                if (size2.Width > size.Width)
                {
                    size.Width = size2.Width;
                }
                if (size2.Height > size.Height)
                {
                    size.Height = size2.Height;
                }
            }
        }
        else
        {
            size = TextMeasurer3.MeasureWrapped(canvas, StringPool.Lookup(-188058491), 0, font, sizeF, TextAlignment2.Center, TextAlignment2.Center, context.rno());
        }
        num += size.Height;
        // Only padding plus the label row height is stored, before any level heights are added.
        table.aufg(num);
        int num3 = 0;
        // With padding 3 and a label height of 14, 17 is stored; two levels of height 14 then make
        // the result 17 + 6 + 28 = 51.
        if (levels != null && levels.Length != 0 && categories.Count > 0)
        {
            num += padding * levels.Length;
            for (int j = 0; j < levels.Length; j++)
            {
                System.Collections.IList legendItems = levels[j];
                System.Drawing.Size size3 = MeasureHeaderLevel(canvas, legendItems, 0, table, sizeF);
                num3 += size3.Height;
            }
        }
        num += num3;
        return num;
    }
}

/*
 * Draws and measures a data table laid out under a chart. The table has a caption band with one
 * label per category column, optional stacked group levels, and one row per series holding an
 * optional legend key, the series name and one formatted value per column. DrawGrid does the
 * drawing, with GridContext flags choosing the borders and grid lines. DrawLevels and
 * DrawLevelSeparators draw the group levels, and MeasureRows gives the largest label in one level.
 * MeasureGrid, MeasureSeriesNames and CalculateHeight size the row-header block and the caption
 * band. When the value axis reports reversed order (aaxo()), columns keep their screen positions
 * but take their data from the mirrored index, and level labels are walked from the right edge
 * leftwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal struct GridRenderer2
{
    /// <summary>
    /// Draws the table starting at left, top with the given width. includeFirst and includeSecond
    /// go to zuq().bifg, which chooses the elements that become rows.
    /// </summary>
    internal static void DrawGrid(Canvas canvas, GridContext context, int left, int top, int width, bool includeFirst, bool includeSecond)
    {
        // Nothing is drawn unless zuc().addc() is true and zuc().addl().becc() is false.
        if (!context.zuc().addc() || context.zuc().addl().becc())
            return;
        Size letterSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), context.zud());
        // Padding scales the width of a measured sample string by cbvh()/300 in integer
        // arithmetic. For example, a width of 7 with cbvh() of 100 gives 700 / 300 = 2 pixels.
        int padding = letterSize.Width * context.zuc().adcl().aayc().cbvh() / 300;
        ChartArea area = context.zuc();
        GraphicsState savedState = null;
        bool restoreState = false;
        // When adcp().auww().bcgw() is on and text is not already antialiased, the current
        // graphics state is saved and antialiasing is forced. The restore at the end of the method
        // runs only when restoreState was set here.
        if (area.adcp().auww().bcgw())
        {
            if (area.rnj().lqi() != TextRenderingHint.AntiAlias)
            {
                savedState = area.rnj().lpx();
                restoreState = true;
                area.rnj().lpn(TextRenderingHint.AntiAlias, false);
            }
        }
        area.addw();
        bool reversed = area.adcl().aaxo();
        Size rowHeaderSize = context.zus();
        // The table spans the caption band (zut() high) plus the series rows.
        int tableHeight = rowHeaderSize.Height + context.zut();
        SizeF legendKeySize = ChartLayout2.axtq(canvas, context.zuc().addh());
        ArrayList elements = context.zuq().bifg(true, includeFirst, includeSecond);
        Rectangle tableRect = new Rectangle(left, top, width, tableHeight);
        // The row area starts below the caption band and reaches left by the row-header width, so
        // the series names sit outside the value columns.
        Rectangle rowsRect = new Rectangle(left - rowHeaderSize.Width, top + context.zut(), width + rowHeaderSize.Width, rowHeaderSize.Height);
        // With zup() set, both the table and the row area are outlined.
        if (context.zup())
        {
            context.zuf().cbll(tableRect);
            context.zuf().cbll(rowsRect);
        }
        float rowHeight = (float) rowHeaderSize.Height / (float) elements.Count;
        float x1;
        float y1;
        float x2;
        float y2;
        if (context.zuj())
        {
            // Starting at row 1 draws only the lines between rows and never a line on the outer
            // top or bottom edge.
            for (int row = 1; row < elements.Count; ++row)
            {
                x1 = (float) rowsRect.Left;
                y1 = (float) rowsRect.Top + (float) row * rowHeight;
                x2 = (float) rowsRect.Right;
                y2 = y1;
                context.zuf().cbll(x1, y1, x2, y2);
            }
        }
        int columnCount = area.addj().aeys();
        Font font = context.zud();
        Brush brush = (Brush) new SolidBrush(context.zue());
        float columnWidth = (float) width / (float) columnCount;
        ValueAxis axis = area.adcl();
        IItemList items = area.addj().pqd();
        ArrayList points = area.addj().aeyn();
        ArrayList[] levels = area.addj().aeyp();
        TextStyle3 style = axis.bxrz();
        for (int column = 0; column < columnCount; ++column)
        {
            if (context.zui())
            {
                // Column lines in the caption band run down zuu() pixels from the table top, at
                // each column's left edge.
                x1 = (float) left + columnWidth * (float) column;
                y1 = (float) tableRect.Top;
                x2 = x1;
                y2 = y1 + (float) context.zuu();
                context.zuf().cbll(x1, y1, x2, y2);
            }
            int index = column;
            // With a reversed axis, screen column 0 takes the last index. For example, with 5
            // columns, 0 maps to 4 and 4 maps to 0.
            if (reversed)
                index = columnCount - column - 1;
            string caption = string.Empty;
            // Captions come from the item list only when there are no level arrays. Otherwise, or
            // past the end of the item list, they come from the data points. An index past both
            // lists leaves the caption empty.
            if (index < items.Count && area.addj().aeyp() == null)
            {
                ValueHolderBase item = items[index];
                caption = CellRenderer3.FormatValue(area.adex(), item.GetValue(), item.GetCaption(), item.GetVisible(), area.aded());
            }
            else if (index < points.Count)
            {
                DataPoint point = (DataPoint) points[index];
                caption = CellRenderer3.FormatValue(area.adex(), point.GetValue(), point.GetCaption(), point.GetVisible(), area.aded());
            }
            // Each caption is drawn top-centred in its column, moved down by the padding and
            // shortened by the same amount.
            RectangleF captionRect = new RectangleF((float) left + (float) column * columnWidth, (float) (top + padding), columnWidth, (float) (context.zuu() - padding));
            StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Alignment = StringAlignment.Center;
            canvas.lpn(caption, font, brush, captionRect, stringFormat);
            stringFormat.Dispose();
        }
        // Group levels are drawn only when level arrays exist and there is at least one data
        // point.
        if (levels != null && levels.Length != 0 && area.addj().aeyn().Count > 0)
        {
            ValueAxis levelAxis = area.adcl();
            float levelSpacing = (float) padding;
            DataPoint firstPoint = (DataPoint) ((IList) levels[0])[0];
            string firstCaption = CellRenderer3.FormatValue(area.adex(), firstPoint.GetValue(), firstPoint.GetCaption(), firstPoint.GetVisible(), area.aded());
            TextLayoutHelper.MeasureTextBounds(area.rnj(), firstCaption, 0, font, new Size(width, context.zut()), TextAlignment2.Center, TextAlignment2.Center, style.cbvs(), area.rno());
            float lineTop = (float) top;
            bool downward = false;
            float levelTop = (float) rowsRect.Top;
            float start = 0f;
            // A reversed axis walks the level labels leftwards, so the walk starts at the table's
            // right edge.
            if (!reversed)
                start = (float) tableRect.Left;
            else
                start = (float) tableRect.Right;
            // downward is false, so the first level sits just above the row area and later levels
            // stack upwards from it.
            DrawLevels(canvas, levels, start, levelTop, levelSpacing, downward, levelAxis, (double) columnWidth, context, TextAlignment2.Center, lineTop, tableRect, false);
        }
        for (int rowIndex = 0; rowIndex < elements.Count; ++rowIndex)
        {
            ChartElement2 element = (ChartElement2) elements[rowIndex];
            Series series = element.GetAnchor();
            float rowTop = (float) rowsRect.Top + (float) rowIndex * rowHeight;
            float keyOffset = 0.0f;
            // With zuh() set, a legend key is drawn axtm pixels in from the row header's left
            // edge. The series name then moves right by the key width plus axtm.
            if (context.zuh())
            {
                RectangleF keyRect = new RectangleF((float) (rowsRect.Left + ChartLayout2.axtm), rowTop, legendKeySize.Width, rowHeight);
                ChartLayout2.axto(canvas, area.addh(), keyRect, element, false);
                keyOffset = legendKeySize.Width + ChartLayout2.axtm;
            }
            string text = series.knd();
            SizeF textSize = TextLayoutHelper.MeasureTextUnbounded(canvas, text, font);
            // The series name is centred vertically in its row.
            PointF textPoint = new PointF((float) (left - rowHeaderSize.Width) + keyOffset, rowTop + rowHeight / 2f - textSize.Height / 2f);
            canvas.lpn(text, font, brush, textPoint);
            for (int column = 0; column < columnCount; ++column)
            {
                // Lines between cells are drawn at the right edge of every column except the last.
                if (context.zui() && column < columnCount - 1)
                {
                    x1 = (float) left + (float) (column + 1) * columnWidth;
                    y1 = rowTop;
                    x2 = x1;
                    y2 = rowTop + rowHeight;
                    context.zuf().cbll(x1, y1, x2, y2);
                }
                // Columns beyond the series' own cell count stay empty.
                if (column <= series.knl().Count - 1)
                {
                    int cellIndex = column;
                    // Reversal here mirrors within the series' cell count, not the column count,
                    // so a series shorter than the table is mirrored against its own length.
                    if (reversed)
                        cellIndex = series.knl().Count - column - 1;
                    ShapeNode3 cell = series.knl().aqjd(cellIndex);
                    if (!cell.GetIsReadOnly())
                    {
                        // A read-only cell is left blank, and so is a cell whose default value's
                        // text equals the pooled string.
                        if (cell.GetDefaultValue() == null || !cell.GetDefaultValue().ToString().Equals(StringPool.Lookup(-187720498)))
                        {
                            string label = cell.GetLabel();
                            bool isChecked = cell.GetIsChecked();
                            // The value shown is the default value when the secondary unit is
                            // DataType.String; otherwise it is GetOpacity().
                            object value = cell.GetSecondaryUnit() == DataType.String ? cell.GetDefaultValue() : (object) cell.GetOpacity();
                            text = CellRenderer3.FormatValue(area.adex(), value, label, isChecked, area.aded());
                            textSize = TextLayoutHelper.MeasureTextUnbounded(canvas, text, font);
                            float cellLeft = (float) left + (float) column * columnWidth;
                            // Text wider than the column minus padding loses one trailing
                            // character per pass, plus any '.' that becomes the last character,
                            // until it fits or is empty. For example, "12.5" drops to "12." and
                            // then at once to "12".
                            while (columnWidth - (float) padding < textSize.Width && text.Length > 0)
                            {
                                text = text.Substring(0, text.Length - 1);
                                if (!string.IsNullOrEmpty(text) && text[text.Length - 1] == '.')
                                    text = text.Substring(0, text.Length - 1);
                                textSize = TextLayoutHelper.MeasureTextUnbounded(canvas, text, font);
                            }
                            // The fitted text is centred horizontally in its column and vertically
                            // in its row.
                            cellLeft += columnWidth / 2f - textSize.Width / 2f;
                            PointF point = new PointF(cellLeft, rowTop + rowHeight / 2f - textSize.Height / 2f);
                            StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
                            canvas.lpn(text, font, brush, point, stringFormat);
                            stringFormat.Dispose();
                        }
                    }
                }
            }
        }
        // The brush was created by this method and is disposed here. The font comes from the
        // context and is left alone.
        if (brush != null)
            brush.Dispose();
        if (area.adcp().auww().bcgw())
        {
            // The text hint is restored only if this method changed it.
            if (restoreState)
                area.rnj().lpn(savedState);
        }
    }

    /// <summary>
    /// Draws one row of labels per level array, sizing every label in a level like the largest one
    /// that MeasureRows reports. Each label is centred over its span, which is CountNodes for the
    /// point times the column width. For example, a point covering 3 columns of width 40 spans 120
    /// and is centred 60 past its start, or 60 before it when the axis is reversed.
    /// </summary>
    private static void DrawLevels(Canvas canvas, ArrayList[] levels, float start, float top, float spacing, bool downward, ValueAxis axis, double columnWidth, GridContext context, TextAlignment2 alignment, float lineTop, Rectangle tableRect, bool reserved)
    {
        ChartArea area = context.zuc();
        int rotation = 0;
        float levelTop = top;
        SizeF cellSize = new SizeF((float) columnWidth, (float) tableRect.Height / 2f);
        for (int level = 0; level < levels.Length; ++level)
        {
            IList points = (IList) levels[level];
            Size maxSize = MeasureRows(canvas, points, rotation, context, cellSize);
            float position = start;
            for (int index = 0; index < points.Count; ++index)
            {
                DataPoint point = (DataPoint) points[index];
                string caption = CellRenderer3.FormatValue(area.adex(), point.GetValue(), point.GetCaption(), point.GetVisible(), area.aded());
                float span = (float) (AxisGridPainter.CountNodes((ValueHolderBase) point) * columnWidth);
                float textLeft;
                if (!axis.aaxo())
                    textLeft = position + span / 2f - maxSize.Width / 2;
                else
                    textLeft = position - span / 2f - maxSize.Width / 2;
                // Going upward, the label box hangs above the current level line; going downward,
                // it hangs below.
                float textTop = downward ? levelTop : levelTop - (float) maxSize.Height;
                RectangleF textRect = new RectangleF(textLeft, textTop, (float) maxSize.Width, (float) maxSize.Height);
                AxisGridPainter.DrawTextInRect(canvas, Rectangle.Round(textRect), caption, rotation, context.zud(), context.zue(), TextAlignment2.Center, alignment);
                // When the axis's bxru().adcs().zui() flag is set, a line marks the start of each
                // group, from lineTop to the level line. The group's children then get separators
                // reaching past the label.
                if (axis.bxru().adcs().zui())
                    context.zuf().cbll(position, lineTop, position, levelTop);
                if (axis.bxru().adcs().zui())
                {
                    float separatorBottom = downward ? levelTop + (spacing + (float) maxSize.Height) : levelTop - (spacing + (float) maxSize.Height);
                    DrawLevelSeparators(canvas, point.GetDescriptor(), position, lineTop, separatorBottom, downward, axis, columnWidth);
                }
                // The walk moves right by each span, or left when the axis is reversed.
                if (!axis.aaxo())
                    position += span;
                else
                    position -= span;
            }
            // A closing line marks the far edge of the last group.
            if (axis.bxru().adcs().zui())
                context.zuf().cbll(position, lineTop, position, levelTop);
            // The next level moves by the spacing plus this level's label height, up or down as
            // downward says.
            if (downward)
                levelTop += spacing + (float) maxSize.Height;
            else
                levelTop -= spacing + (float) maxSize.Height;
        }
    }

    /// <summary>
    /// Returns the largest width and the largest height among the points' formatted labels. The two
    /// are taken independently, so they may come from different labels, and an empty list gives 0
    /// by 0.
    /// </summary>
    internal static Size MeasureRows(Canvas canvas, IList points, int rotation, GridContext context, SizeF bounds)
    {
        ChartArea area = context.zuc();
        int maxWidth = 0;
        int maxHeight = 0;
        for (int index = 0; index < points.Count; ++index)
        {
            DataPoint point = (DataPoint) points[index];
            string text = CellRenderer3.FormatValue(area.adex(), point.GetValue(), point.GetCaption(), point.GetVisible(), area.aded());
            Size size = TextLayoutHelper.MeasureTextBoundsF(canvas, text, rotation, context.zud(), bounds, TextAlignment2.Center, TextAlignment2.Center, 0, area.rno());
            if (size.Width > maxWidth)
                maxWidth = size.Width;
            if (size.Height > maxHeight)
                maxHeight = size.Height;
        }
        return new Size(maxWidth, maxHeight);
    }

    /// <summary>
    /// Advances by each child's span before drawing, so each line marks the child's far edge: the
    /// right edge, or the left edge when reversed. The lines are drawn through
    /// axis.bxru().adcr().zuf().
    /// </summary>
    private static void DrawLevelSeparators(Canvas canvas, IItemList items, float start, float top, float bottom, bool downward, ValueAxis axis, double columnWidth)
    {
        float position = start;
        for (int index = 0; index < items.Count; ++index)
        {
            float span = (float) (AxisGridPainter.CountNodes((DataPoint) (object) items[index]) * columnWidth);
            if (!axis.aaxo())
                position += span;
            else
                position -= span;
            axis.bxru().adcr().zuf().cbll(position, top, position, bottom);
        }
    }

    /// <summary>
    /// Returns the row-header size. The width is the widest series name plus 1, with the legend key
    /// width and axtm added when zuh() is set. For example, a name 60.4 wide and a key 20 wide give
    /// (int)80.4 = 80, plus axtm, plus 1. The height is one row height times addk().Count.
    /// </summary>
    internal static Size MeasureGrid(Canvas canvas, GridContext context)
    {
        int width;
        int height;
        SizeF namesSize = MeasureSeriesNames(canvas, context);
        if (context.zuh())
        {
            SizeF keySize = ChartLayout2.axtq(canvas, context.zuc().addh());
            width = (int) (keySize.Width + namesSize.Width) + ChartLayout2.axtm + 1;
        }
        else
        {
            width = (int) namesSize.Width + 1;
            // When no series name was measured, axtm is added so the width is not just 1.
            if (namesSize.Width == 0f)
                width += ChartLayout2.axtm;
        }
        // The row height is the name height rounded to the nearest pixel plus 2; for example, 13.6
        // gives 14 + 2 = 16. With no names, it falls back to the height of a pooled sample string
        // plus 1 plus axtm.
        if (namesSize.Height == 0f)
            height = (int) (canvas.lpn(StringPool.Lookup(-187874514), context.zud()).Height + 0.5) + 1 + ChartLayout2.axtm;
        else
            height = (int) (namesSize.Height + 0.5) + 2;
        // The width is capped at zuc().cdem and at adcp().akvy() minus 20.
        if (width > context.zuc().cdem)
            width = context.zuc().cdem;
        if (width > context.zuc().adcp().akvy() - 20)
            width = context.zuc().adcp().akvy() - 20;
        return new Size(width, height * context.zuc().addk().Count);
    }

    /// <summary>
    /// Finds the widest and the tallest series name in addj(), each taken independently. No series
    /// gives 0 by 0, which MeasureGrid treats as the empty case.
    /// </summary>
    private static SizeF MeasureSeriesNames(Canvas canvas, GridContext context)
    {
        SeriesCollection seriesList = context.zuc().addj();
        SizeF maxSize = new SizeF(0f, 0f);
        for (int index = 0; index < seriesList.Count; ++index)
        {
            Series series = seriesList.aeyn(index);
            SizeF size = canvas.lpn(series.knd(), context.zud());
            if (maxSize.Width < size.Width)
                maxSize.Width = size.Width;
            if (maxSize.Height < size.Height)
                maxSize.Height = size.Height;
        }
        return maxSize;
    }

    /// <summary>
    /// Sums the padding and the tallest category caption, then passes that height to
    /// context.zuf(int). When levels exist and there are data points, it then adds one padding plus
    /// the tallest label for each level. For example, padding 2, captions 14 and levels of 14 and
    /// 16 pass 16 on and return 2 + 14 + 4 + 30 = 50. Labels are measured in a box one column wide
    /// and half the bounds high.
    /// </summary>
    internal static int CalculateHeight(Canvas canvas, GridContext context, Rectangle bounds)
    {
        ChartArea area = context.zuc();
        Size letterSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), context.zud());
        int padding = letterSize.Width * context.zuc().adcl().aayc().cbvh() / 300;
        int height = 0;
        height += padding;
        Font font = context.zud();
        ArrayList points = area.addj().aeyn();
        ArrayList[] levels = area.addj().aeyp();
        float columnWidth = (float) bounds.Width / (float) points.Count;
        SizeF cellSize = new SizeF(columnWidth, (float) bounds.Height / 2f);
        Size maxSize = new Size(0, 0);
        if (points.Count > 0)
        {
            for (int index = 0; index < points.Count; ++index)
            {
                DataPoint point = (DataPoint) points[index];
                string caption = CellRenderer3.FormatValue(area.adex(), point.GetValue(), point.GetCaption(), point.GetVisible(), area.aded());
                Size size = TextLayoutHelper.MeasureTextBoundsF(canvas, caption, 0, font, cellSize, TextAlignment2.Center, TextAlignment2.Center, 0, area.rno());
                if (size.Width > maxSize.Width)
                    maxSize.Width = size.Width;
                if (size.Height > maxSize.Height)
                    maxSize.Height = size.Height;
            }
        }
        else
        {
            // Without data points, a pooled sample string sets the caption height.
            maxSize = TextLayoutHelper.MeasureTextBoundsF(canvas, StringPool.Lookup(-188058491), 0, font, cellSize, TextAlignment2.Center, TextAlignment2.Center, 0, area.rno());
        }
        height += maxSize.Height;
        context.zuf(height);
        int levelsHeight = 0;
        if (levels != null && levels.Length != 0 && points.Count > 0)
        {
            height += padding * levels.Length;
            for (int level = 0; level < levels.Length; ++level)
            {
                Size levelSize = MeasureRows(canvas, (IList) levels[level], 0, context, cellSize);
                levelsHeight += levelSize.Height;
            }
        }
        height += levelsHeight;
        return height;
    }
}

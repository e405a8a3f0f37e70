/*
 * Finds a table in grouped page text by matching each text line against fixed vertical column
 * separators. It keeps the longest run of consecutive lines that fit and turns that run into
 * column and row boundaries. BuildLayout groups the text with TextAreaGrouper. FindBestCluster
 * walks the lines through ExtractRowCells and tracks runs as ColumnCluster objects. CreateLayout
 * then reads the winning cluster's start, count and spacing values to place row lines, and null is
 * returned when no line fits.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Parser;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Templates;
using Rectangle = GalnoRas.Parser.Data.Rectangle;

/// <summary>
/// Таблица вида:
/// NoSales1  NoSales2   101         89434
/// Sales1    Sales2     52          11
/// </summary>
internal sealed partial class TemplateTableBuilder
{
    public static TemplateTableLayout BuildLayout(IEnumerable<PageTextArea> pages, Size size, TemplateTableParameters parameters)
    {
        // Two separators bound the smallest possible table, a single column.
        if (parameters == null || parameters.VerticalSeparators == null || parameters.VerticalSeparators.Count < 2)
        {
            throw new InvalidOperationException("Vertical separators must have at least a two items");
        }

        // шаг 1: Находим границы таблицы
        TextAreaGrouper layouter = TextAreaGrouper.Create(size, pages);

        var tableRows = new List<MergedCell>[layouter.GroupCount()];
        // Выбираем по столбцу из каждого ряда.
        TemplateTableBuilder.ColumnCluster biggestExtractor = FindBestCluster(parameters, layouter, tableRows);

        if (biggestExtractor == null)
        {
            return null;
        }

        TemplateTableLayout newLayout = CreateLayout(parameters, layouter, biggestExtractor);

        return newLayout;
    }

    /// <summary>
    /// Выбирает из всех строк по одному столбцу.
    /// </summary>
    /// <param name="parameters">Настройки шаблона</param>
    /// <param name="layouter">Предполагаемая область извлечения таблицы</param>
    /// <param name="rows">Данные о выбранных столбцах</param>
    /// <returns>Лучший экстрактор по точности</returns>
    private static TemplateTableBuilder.ColumnCluster FindBestCluster(TemplateTableParameters parameters, TextAreaGrouper layouter, List<MergedCell>[] rows)
    {
        TemplateTableBuilder.ColumnCluster biggestExtractor = null;
        TemplateTableBuilder.ColumnCluster current = null;
        // A line with no cells ends the current run, which is kept if its ayte() beats the best so
        // far; on a tie the earlier run stays.
        for (int i = 0; i < layouter.GroupCount(); i++)
        {
            TextRegionCollector line = layouter[i];
            List<MergedCell> entry = TemplateTableBuilder.ExtractRowCells(line, parameters);
            rows[i] = entry;
            if (entry.Count > 0)
            {
                current = TemplateTableBuilder.EnsureCluster(current, i);
                current.aytf();
            }
            else
            {
                biggestExtractor = SelectBigger(current, biggestExtractor);
                current = null;
            }

            if (current != null)
            {
                if (line.GetHeight().HasValue)
                {
                    current.ayte(line.GetHeight().Value);
                }

                // From a run's second line on, the space between this line's top and the previous
                // line's bottom is recorded; a missing top or bottom throws through Value.
                if (i > current.aytd())
                {
                    double? gap = layouter[i].GetTop() - layouter[i - 1].GetBottom();
                    double merg = gap.Value;

                    AddGap(current, merg);
                }

                // A run still open at the last line never meets an empty line, so it is compared
                // here.
                if (i == layouter.GroupCount() - 1)
                {
                    if (biggestExtractor == null || current.ayte() > biggestExtractor.ayte())
                    {
                        biggestExtractor = current;
                    }
                }
            }
        }

        return biggestExtractor;
    }

    /// <summary>
    /// Gaps of twice ayth() or more are not passed on; for example, with ayth() 6 a gap of 12 is
    /// skipped and 11 is kept.
    /// </summary>
    private static void AddGap(TemplateTableBuilder.ColumnCluster target, double gap)
    {
        if (gap < target.ayth() * 2)
        {
            target.aytd(gap);
        }
    }

    private static TemplateTableBuilder.ColumnCluster SelectBigger(TemplateTableBuilder.ColumnCluster current, TemplateTableBuilder.ColumnCluster biggestExtractor)
    {
        if (current != null)
        {
            if (biggestExtractor == null || current.ayte() > biggestExtractor.ayte())
            {
                biggestExtractor = current;
            }

        }

        return biggestExtractor;
    }

    private static TemplateTableBuilder.ColumnCluster EnsureCluster(TemplateTableBuilder.ColumnCluster current, int index)
    {
        if (current == null) { current = new TemplateTableBuilder.ColumnCluster(index, 0); }
        return current;
    }

    /// <summary>
    /// Для предполагаемой таблицы произвести разметку областей столбцов и строк 
    /// </summary>
    /// <param name="parameters">Параметры разметки</param>
    /// <param name="layouter">Предполагаемая область извлечения таблицы</param>
    /// <param name="biggestExtractor">Лучший экстрактор по точности</param>
    /// <returns>Размеченная область таблицы (столбцы, строки)</returns>
    private static TemplateTableLayout CreateLayout(TemplateTableParameters parameters, TextAreaGrouper layouter, TemplateTableBuilder.ColumnCluster biggestExtractor)
    {
        var columns = new List<double>();
        foreach (var item in parameters.VerticalSeparators)
        {
            var column = item;
            columns.Add(column);
        }

        // Row boundaries begin at the top of the run's first line and end at the bottom of its
        // last line; aytd() serves as the first line index and ayte() as the line count.
        var rows = new List<double>();

        var start = biggestExtractor.aytg();
        var margin = biggestExtractor.ayth();

        rows.Add(layouter[biggestExtractor.aytd()].GetTop().Value);

        for (int j = biggestExtractor.aytd() + 1; j < biggestExtractor.aytd() + biggestExtractor.ayte(); j++)
        {
            var prev = layouter[j - 1];
            double? b = prev.GetBottom();
            double d = b.Value;

            var current = layouter[j];
            double? c = current.GetTop();
            double next = c.Value;

            double distance = next - d;
            // A wide gap gets two boundaries, a medium gap one at its middle, and a narrow gap
            // none, so those lines share a row. For example, with ayth() 10 and aytg() 5, a gap of
            // 15 adds both edges, 6 adds the midpoint and 3 adds nothing.
            if (distance > margin * 1.2d)
            {
                rows.Add(d);
                rows.Add(next);
            }
            else if (distance >= start * 0.8d)
            {
                rows.Add(d + distance / 2);
            }
        }

        var lastLine = layouter[biggestExtractor.aytd() + biggestExtractor.ayte() - 1];
        rows.Add(lastLine.GetBottom().Value);

        return new TemplateTableLayout(columns, rows);
    }

    /// <summary>
    /// Проходим с интервалом по горизонтали pdf Document 
    /// Сравниваем по расстоянию между прямоугольниками
    /// Проверяем соответствие шаблону
    /// </summary>
    private static List<MergedCell> ExtractRowCells(TextRegionCollector row, TemplateTableParameters parameters)
    {
        // The cursor starts at position -1, before the first rectangle, so aysy() is called once
        // before aysx() is read.
        var extractor = new TemplateTableBuilder.RectangleCursor(row.GetRectangles());
        extractor.aysy();
        var rows = new List<MergedCell>();
        // Each adjacent separator pair is one column, numbered from 0 in the MergedCell; an empty
        // column gives no cell.
        for (int index = 1; index < parameters.VerticalSeparators.Count; index++)
        {
            if (extractor.aysx() == null)
            {
                break;
            }

            // Попадают в разделители столбцов
            var left = parameters.VerticalSeparators[index - 1];
            var right = parameters.VerticalSeparators[index];

            var rects = CollectColumnRectangles(extractor, left, right);
            // A rectangle crossing a separator rejects the whole line.
            if (rects == null)
            {
                // Один прямоугольник слился с двумя столбцами
                return new List<MergedCell>();
            }

            if (rects.Count > 0)
            {
                rows.Add(new MergedCell(index - 1, 1, rects));
            }
        }

        // Хвост строки
        do
        {
            // Any rectangle left after the last column that starts right of the last separator
            // rejects the line.
            var columnRight = parameters.VerticalSeparators[parameters.VerticalSeparators.Count - 1];
            if (extractor.aysx() != null && extractor.aysx().Left > columnRight)
            {
                return new List<MergedCell>();
            }
        } while (extractor.aysy());

        return rows;
    }

    /// <summary>
    /// Выбор текста попавшего в границы столбца
    /// </summary>
    /// <param name="extractor">Маркер итератора текста</param>
    /// <param name="left">Левый разделитель стобца</param>
    /// <param name="right">Правый разделитель столбца</param>
    /// <returns>Выбранный текст</returns>
    private static List<Rectangle> CollectColumnRectangles(TemplateTableBuilder.RectangleCursor extractor, double left, double right)
    {
        var inBetweens = false;
        var rects = new List<Rectangle>();

        do
        {
            var rect = extractor.aysx();

            // A rectangle that spans the left separator, or that follows one spanning the right
            // separator, counts as crossing columns.
            var isBroken = RectangleTolerance.Instance.IsWithinHorizontalSpan(rect, left) || inBetweens;
            if (isBroken)
            {
                // Один прямоугольник слился с двумя столбцами
                return null;
            }

            inBetweens = RectangleTolerance.Instance.IsWithinHorizontalSpan(rect, right);

            if (RectangleTolerance.Instance.IsNearLeftEdge(rect, left, right))
            {
                rects.Add(rect);
            }
            else
            {
                // The first rectangle not near this column stays under the cursor for the next
                // column.
                return rects;
            }
        } while (extractor.aysy());

        return rects;
    }
    private sealed partial class RectangleCursor
    {
        private readonly IList<Rectangle> rectangles;
        private int position;

        public RectangleCursor(IList<Rectangle> rectangles) {
            this.rectangles = rectangles;
            position = -1;
        }
    }

    private sealed partial class ColumnCluster {
        private readonly List<double> heights;

        private readonly List<double> gaps;

        private readonly int startIndex;
        private int length;

        /// <summary>
        /// EnsureCluster creates clusters at the first fitting line's index with length 0.
        /// </summary>
        public ColumnCluster(int index, int length)
        {
            startIndex = index;
            this.length = length;
            heights = new List<double>();
            gaps = new List<double>();
        }
    }
}

/*
 * Lays out a repeated answer table: Amount rows spread evenly over ColumnsCount columns, each row
 * built from the first CustomRowConfig's children. An optional table header is laid out above each
 * column. Allocate adds everything to the coordinate map it receives (Current) and returns that
 * map. Each row registers a choice box named from the config Name and a row number. A per-row
 * section layouter routes that row's bubbles and threshold into the box through callbacks. Column
 * borders are drawn only when their coordinate rectangle raises its validation event.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Color = Aspose.OMR.Generation.Color;
using CustomAnswerSheetConfig = Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.CustomAnswerSheetConfig;
using CustomRowConfig = Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet.CustomRowConfig;

internal sealed class CustomAnswerSheetDesigner : BaseElementDesigner
{
    private readonly CustomAnswerSheetConfig _config;
    private readonly Graphics _graphics;
    private readonly TemplateCreator _template;
    private readonly DefaultSetter _defaultSetter;
    private readonly DesignDirector _designDirector;
    private GlobalPageSettings _globalPageSettings;

    public CustomAnswerSheetDesigner(BaseMovementVector movementVector, CustomAnswerSheetConfig config, Graphics graphics, TemplateCreator template,
        DefaultSetter defaultSetter, GlobalPageSettings globalPageSettings, DesignDirector designDirector) : base(movementVector)
    {
        _config = config;
        _graphics = graphics;
        _template = template;
        _defaultSetter = defaultSetter;
        _designDirector = designDirector;
        _globalPageSettings = globalPageSettings;
    }

    internal override CoordinateMap Allocate(CoordinateMap map)
    {
        Current = map;

        // Rows must divide evenly into columns. Amount 12 with 3 columns passes (4 rows per
        // column), while Amount 10 with 3 columns throws. A zero in either value is rejected here,
        // before the division further down.
        if (_config.Amount == 0 || _config.ColumnsCount == 0 || _config.Amount % _config.ColumnsCount > 0)
        {
            throw new InvalidConfigurationException("Invalid data in \"CustomAnswerSheet\" (root)");
        }

        // Only the first CustomRowConfig child serves as the template for every row.
        var firstRow = _config.Children.FirstOrDefault(idcbc => idcbc is CustomRowConfig) as CustomRowConfig;

        if (firstRow == null)
        {
            throw new InvalidConfigurationException("First row is null, unable to allocate \"CustomAnswerSheet\"");
        }

        // This layouter is used only for the header sections. Each row later gets its own
        // layouter.
        var simpleTemplate = new SectionLayouter(_graphics, _defaultSetter.TextFont, _template, MovementVector, _globalPageSettings, _defaultSetter.BubblePen, _defaultSetter.BlackPen);

        simpleTemplate.UseSectionIndices(_config.Proportions);

        simpleTemplate.UseBorderAttributes(BorderAttributes.FromCustomAnswerSheetRow(_config));

        // The starting rectangle covers the maximum space of the map, as oriented by the movement
        // vector.
        Rectangle tableMaxSize = MovementVector.GetStartCursor(Current.GetMaxSize());

        List<Rectangle> secondaryRectangles = new List<Rectangle>();

        var tableHeaderConfig = _config.Children.FirstOrDefault(x => x is TableHeaderConfig) as TableHeaderConfig;

        if (tableHeaderConfig != null)
        {
            // The header is laid out once per column, in that column's secondary section. Each
            // layout adds its sections to Current.
            secondaryRectangles = MovementVector.DivideIntoSecondarySections(tableMaxSize, _config.ColumnsCount, 20);

            var biggestHeaderSection = new Size();

            for (int i = 0; i < secondaryRectangles.Count; i++)
            {
                var secR = secondaryRectangles[i];

                var font = TextStyle.FromTableHeaderConfig(tableHeaderConfig).CreateFont();
                var headerMap = simpleTemplate.LayoutSections(ref secR, tableHeaderConfig.Children, font,
                    _defaultSetter.TextBrush, tableHeaderConfig.Children.Count);
                Current += headerMap;
                // Keeps the largest primary-axis extent across all column headers.
                biggestHeaderSection = MovementVector.MaxPrimaryAxis(biggestHeaderSection, secR.Size);
            }

            // The table area is shifted past the tallest header, and every header rectangle is
            // then resized to that same extent so the columns line up.
            tableMaxSize = MovementVector.Offset(tableMaxSize, 0, MovementVector.GetPrimaryValue(biggestHeaderSection));

            for (int i = 0; i < secondaryRectangles.Count; i++)
            {
                var secR = secondaryRectangles[i];
                secR.Size = MovementVector.UpdatePrimaryAxis(secR.Size, biggestHeaderSection);
                secondaryRectangles[i] = secR;
            }
        }

        var rowsInOneColumn = _config.Amount / _config.ColumnsCount;

        // The row columns are taken from the area below the headers, or from the full area if
        // there is no header.
        var tableRects = MovementVector.DivideIntoSecondarySections(tableMaxSize, _config.ColumnsCount, 20);

        int column = 0;
        Rectangle currentRow = tableRects[column];
        int colorIndex = 1;

        // Row numbering starts at StartId, unless StartId is int.MinValue, in which case it starts
        // at 1. The number rises by one per row.
        if (_config.StartId > int.MinValue)
        {
            colorIndex = _config.StartId;
        }

        for (int i = 1; i <= _config.Amount; i++)
        {
            // The row number is formatted by the writing system. It is used both in the choice box
            // name and to replace "{i}" in the field texts.
            var data_dataNumber = _defaultSetter.GetWritingSystem().ToString(colorIndex, false);
            var data_choiceBox = _template.AddChoiceBox(_config.Name + "_" + data_dataNumber, currentRow, Current, -1, null);

            // A fresh layouter per row lets each row's callbacks capture that row's own choice box
            // and number.
            SectionLayouter tempTemplate = new SectionLayouter(_graphics, _defaultSetter.TextFont, _template, MovementVector, _globalPageSettings, _defaultSetter.BubblePen, _defaultSetter.BlackPen);

            tempTemplate.UseSectionIndices(_config.Proportions);

            tempTemplate.UseBorderAttributes(BorderAttributes.FromCustomAnswerSheetRow(_config));


            tempTemplate.AddTextTransform((currentSourceFieldName) => currentSourceFieldName.Replace("{i}", data_dataNumber));

            // The threshold reported during layout is stored on this row's choice box.
            tempTemplate.AddThresholdHandler((threshold) => data_choiceBox.Threshold = threshold);

            // Every text drawn in the row becomes a bubble of this row's choice box, placed in the
            // drawn cell.
            tempTemplate.AddTextDrawnHandler((fieldContent, fieldIndex, currentCell) => data_choiceBox.AddBubble(fieldContent, currentCell, true));


            // currentRow is passed by ref, so after layout it holds the rectangle the row
            // occupied. The branches below use that rectangle.
            var rowMap = tempTemplate.LayoutSections(ref currentRow, firstRow.Children, _defaultSetter.TextFont, _defaultSetter.TextBrush, firstRow.Children.Count);
            Current += rowMap;

            // After the last row, and after each column's final row, the column rectangle and the
            // row go through AssertIncluded. The result replaces the stored column rectangle.
            if (i == _config.Amount)
            {
                // Last row, no need to move vector
                tableRects[column] = RectangleExtensions.AssertIncluded(tableRects[column], currentRow);
            }
            else if (i % rowsInOneColumn == 0)
            {
                // Now change the vector to the next column

                tableRects[column] = RectangleExtensions.AssertIncluded(tableRects[column], currentRow);
                // This picks the next column. With Amount 12 and 4 rows per column, at i=4
                // nextStart is 5, and ceil(5/4)=2 selects tableRects[1]. At i=8, ceil(9/4)=3
                // selects tableRects[2].
                var nextStart = Math.Min(_config.Amount, i + 1);
                float a = (float)nextStart / (float)rowsInOneColumn;
                var bc = (int)Math.Ceiling(a);
                currentRow = tableRects[bc - 1];
                column++;
            }
            else
            {
                // Continue move the vector
                currentRow = MovementVector.Offset(currentRow, 0, MovementVector.GetPrimaryValue(currentRow.Size));
            }

            colorIndex++;
        }

        // Add borders for the whole cstom answer sheet
        for (int i = 0; i < tableRects.Count; i++)
        {
            Rectangle rect;

            // With a header, the column's header rectangle and table rectangle are combined, so
            // the border spans both.
            if (secondaryRectangles.Count > 0)
            {
                rect = RectangleExtensions.AssertIncluded(secondaryRectangles[i], tableRects[i]);
            }
            else
            {
                rect = tableRects[i];
            }

            var ct = 9999;
            var coordinateRectangle = Current.AddGraphic("MainBorder", rect, ct);

            var tableBorderAttributes = BorderAttributes.FromCustomAnswerSheetMain(_config);
            // Drawing is deferred until the map validates. It first draws a white border 2 units
            // thicker than the table default, then draws the main border over it.
            coordinateRectangle.OnSuccessfullValidation += (r) =>
            {
                var tableHeaderAttributes = BorderAttributes.Table();
                tableHeaderAttributes.BorderColor = Color.White;
                tableHeaderAttributes.BorderSize += 2;
                BorderDrawing.DrawBorder(_graphics, r, tableHeaderAttributes);
                BorderDrawing.DrawBorder(_graphics, r, tableBorderAttributes);
            };
        }

        return Current;
    }
}

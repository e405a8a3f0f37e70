/*
 * Lays out a composite bubble grid along the axes of the movement vector: a header line with a
 * hint text and one bordered header cell per column, then a column of bubble cells under each
 * header cell. Allocate drives the sequence: it fills the value table, builds the header line
 * (which records each column's start rectangle), builds the cells from those rectangles, and then
 * aligns or shifts the whole child context. The drawing callbacks registered here run later, at
 * validation, and pass final rectangles to the composite grid element. When a rotation angle is
 * set, those rectangles first go through the matrix captured by the context validator.
 */
using System.Drawing;
using Color = System.Drawing.Color;
using System.Drawing.Drawing2D;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;

internal sealed class CompositeGridDesigner : BaseElementDesigner
{
    private readonly Graphics graphics;
    private readonly Font regularFont;
    private readonly TemplateCreator templateCreator;
    private readonly Pen borderPen;
    private readonly Pen pageOrientationPen;
    private readonly Brush regularBrush;
    private readonly DefaultSetter defSetter;
    private readonly Color hintColor;
    /// <summary>
    /// Cell values indexed [column, row]. A null cell leaves its slot empty in the grid but still
    /// takes up a row position.
    /// </summary>
    private string[,] forAlignHelper;
    /// <summary>
    /// Start rectangle of each column, taken from its header cell. AllocateHeaderLine sets it and
    /// AllocateGridContent reads it, so the header line must be built first.
    /// </summary>
    private Rectangle[] forAlignHelperRectangle;
    /// <summary>
    /// Grid element that receives, through the validation callbacks, the final rectangle of the
    /// whole grid and of each bubble.
    /// </summary>
    private BubbleSheetElement compositeMoveHelper;
    private readonly CompositeGridConfig _compositeGridConfig;
    /// <summary>
    /// Set only by the validator installed for a nonzero RotationAngle; while it is null, the
    /// callbacks pass rectangles through unchanged.
    /// </summary>
    private Matrix matrix = null;
    /// <summary>
    /// Bubble diameter for the configured size. Allocate sets it first, and AllocateHeaderLine uses
    /// it to size each header cell.
    /// </summary>
    private int maxSecondarySize;

    internal CompositeGridDesigner(
        Graphics graphics, CompositeGridConfig compositeGridConfig, Font regularFont, TemplateCreator templateCreator,
        Brush regularBrush, DefaultSetter defSetter, BaseMovementVector movementVector) : base(movementVector)
    {
        this.graphics = graphics;
        _compositeGridConfig = compositeGridConfig;
        this.regularFont = regularFont;
        this.templateCreator = templateCreator;
        this.regularBrush = regularBrush;
        borderPen = new Pen(regularBrush);
        this.defSetter = defSetter;
        hintColor = defSetter.GetBubbleColor();
        // Three units wide, in the bubble colour; given to every cell renderer.
        pageOrientationPen = new Pen(hintColor, 3);
    }

    /// <summary>
    /// Lays the grid out in a child context and returns the map to continue from. The steps depend
    /// on each other: the diameter must be known before the header line is sized, and the value
    /// table and column rectangles must exist before the cells are built.
    /// </summary>
    internal override CoordinateMap Allocate(CoordinateMap coordinateMap)
    {
        maxSecondarySize = BubbleSheetRenderer.GetBubbleDiameter(_compositeGridConfig.BubbleSize);
        Current = AllocateNewContext(coordinateMap);

        // A non-negative configured position overrides the start cursor on that axis; a negative
        // value keeps the cursor's own coordinate.
        var coordinateRectangle = MovementVector.GetStartCursor(Current.GetMaxSize());
        if (_compositeGridConfig.XPosition >= 0)
        {
            coordinateRectangle.X = _compositeGridConfig.XPosition;
        }

        if (_compositeGridConfig.YPosition >= 0)
        {
            coordinateRectangle.Y = _compositeGridConfig.YPosition;
        }

        // Zero-size scaffold at the start point. Each later step grows it with AssertIncluded
        // until it covers the header and every cell.
        var headerLineScaffold = MovementVector.Rectangle(MovementVector.GetStartPoint(coordinateRectangle), Size.Empty);

        CalculateForAlignHelper(_compositeGridConfig);
        AllocateHeaderLine(ref headerLineScaffold, _compositeGridConfig);

        var gridContent = Current.AddGraphic(StringResolver.Lookup(-1098461143), headerLineScaffold, -1);

        // The handler reads compositeMoveHelper when validation runs, not now. AllocateGridContent
        // assigns it just below, before any validation can happen.
        gridContent.OnSuccessfullValidation += (result) =>
        {
            if (matrix != null)
            {
                result = GraphicsExtensions.TransformBounds(graphics, matrix, result);
            }

            compositeMoveHelper.SetRect(result);
        };

        AllocateGridContent(ref headerLineScaffold, _compositeGridConfig);

        // With an explicit X position the grid stays where it was built: no alignment shift is
        // applied, and the outer graphic covers the scaffold as it is.
        if (_compositeGridConfig.XPosition >= 0)
        {
            Current.AddGraphic(StringResolver.Lookup(-1098461176), headerLineScaffold, -1);
            return Current;
        }

        // Otherwise the scaffold is aligned on the secondary axis inside the start rectangle by
        // GridAlignment. Everything already placed then moves by the gap between the aligned start
        // point and the original one.
        var prim = MovementVector.AlignChildSecondary(coordinateRectangle, headerLineScaffold, _compositeGridConfig.GridAlignment);

        var headerStartPoint = MovementVector.GetStartPoint(headerLineScaffold);

        var contentStartPoint = MovementVector.GetStartPoint(prim);

        // For example, an aligned start at secondary 100 and a header start at 40 give a secondary
        // shift of 60.
        var secShift = MovementVector.GetSecondaryValue(contentStartPoint) - MovementVector.GetSecondaryValue(headerStartPoint);

        // The primary shift subtracts the header's primary value.
        var primShift = MovementVector.GetPrimaryValue(contentStartPoint) - MovementVector.GetPrimaryValue(headerStartPoint);

        Current.Update((absract) =>
        {
            // Offset takes the secondary shift first and the primary shift second. The same
            // amounts move header and cells, so they stay in place relative to each other.
            absract.Offset(secShift, primShift);
            return absract;
        }, false);

        Current.AddGraphic(StringResolver.Lookup(-1098461176), prim, -1);
        return coordinateMap;
    }

    /// <summary>
    /// With a zero angle the plain child context is returned, so matrix stays null.
    /// </summary>
    private CoordinateMap AllocateNewContext(CoordinateMap parent)
    {
        var result = parent.AddChildContext();
        if (_compositeGridConfig.RotationAngle == 0)
        {
            return result;
        }

        // The validator measures the graphic added under the same key at the end of Allocate and
        // runs WithRotatedTransform with that size and the angle. It keeps the matrix for the
        // bounds callbacks and marks every rectangle and point valid, calling ResetAllEvents on
        // each. It always reports success.
        result.SetValidator((regularRects, omrPoints) =>
        {
            var size = Current.GetGraphicCoordinates(StringResolver.Lookup(-1098461176)).First().GetMaxSize();
            GraphicsExtensions.WithRotatedTransform(graphics, _compositeGridConfig.RotationAngle, size, (matrix) =>
            {
                this.matrix = matrix;
                foreach (var regularRect in regularRects)
                {
                    regularRect.MarkRectangleAsValid();
                    regularRect.ResetAllEvents();
                }

                foreach (var omrPoint in omrPoints)
                {
                    omrPoint.MarkRectangleAsValid();
                    omrPoint.ResetAllEvents();
                }
            });
            return true;
        });

        return result;
    }

    /// <summary>
    /// Builds one bubble cell per non-empty value, column by column, and grows rect to include each
    /// column's last position.
    /// </summary>
    private void AllocateGridContent(ref Rectangle rect, CompositeGridConfig compositeConfig)
    {
        var columnsCount = compositeConfig.ColumnsCount;
        var rowsCount = compositeConfig.Values.Count + compositeConfig.ExtraRow.Length;
        compositeMoveHelper = templateCreator.AddCompositeGrid(compositeConfig.Name, rect, Current);
        // Reserves a columns-by-rows bubble table in the grid element; the row count covers the
        // extra rows and the values together.
        compositeMoveHelper.AllocateBubbles(columnsCount, rowsCount);

        for (int i = 0; i < columnsCount; i++)
        {
            var currentContentArea = forAlignHelperRectangle[i];
            for (int j = 0; j < rowsCount; j++)
            {
                // The span moves before each cell is placed, so the first row sits one step past
                // the header cell. An empty cell still moves the position, which keeps rows
                // aligned across columns.
                MoveSpan(ref currentContentArea, compositeConfig.VerticalMargin,
                         compositeConfig.GridOrientation == Orientation.Vertical);
                var child = forAlignHelper[i, j];
                if (child == null || child == string.Empty)
                {
                    continue;
                }

                // Copies of the loop counters for the closure. A for loop shares one variable
                // across its iterations, so capturing i or j directly would report their final
                // values.
                var column = i;
                var row = j;
                var bubbleSpec = BubbleSpec.FromCompositeGrid(_compositeGridConfig, child);
                var renderer = new BubbleSheetRenderer(graphics, regularFont, templateCreator, MovementVector, pageOrientationPen, null);

                // At draw time the renderer reports each bubble's rectangle. It is rotated when a
                // matrix exists and stored at this cell's column and row.
                renderer.AddDrawHandler(delegate (string content, Rectangle allocatedRect, bool valid)
                {
                    if (matrix != null)
                    {
                        allocatedRect = GraphicsExtensions.TransformBounds(graphics, matrix, allocatedRect);
                    }

                    compositeMoveHelper.SetBubble(content, allocatedRect, column, row);
                });
                var coordinateMap = renderer.BuildLabelledColumns(currentContentArea, bubbleSpec, regularFont);

                Current += coordinateMap;
            }

            rect = RectangleExtensions.AssertIncluded(rect, currentContentArea);
        }
    }

    /// <summary>
    /// Places the header text and one bordered header cell per column, records each cell as its
    /// column's start rectangle, and grows the scaffold to include them.
    /// </summary>
    private void AllocateHeaderLine(ref Rectangle headerLineScaffold, CompositeGridConfig compositeGridConfig)
    {
        // Without DisplayHint the string stays empty, but it is still measured and passed to the
        // draw call.
        var headerString = string.Empty;
        if (_compositeGridConfig.DisplayHint)
        {
            headerString = MovementVector.JoinString(compositeGridConfig.Name, " - ", "Header");
        }

        var headerHintRect = MovementVector.GetStartPoint(headerLineScaffold);

        var headerSize = Size.Ceiling(graphics.MeasureString(headerString, regularFont));

        var stringContentArea = MovementVector.Rectangle(headerHintRect, headerSize);

        headerLineScaffold = RectangleExtensions.AssertIncluded(headerLineScaffold, stringContentArea);

        var nextLine = MovementVector.GetNextSecondary(stringContentArea);
        var columnsStart = MovementVector.GetStartPoint(nextLine);

        var columnSize = Size.Empty;
        // Each header cell is the diameter plus 15 along the primary axis and one diameter across
        // it, so a diameter of 20 gives 35 by 20.
        columnSize = MovementVector.SetPrimaryAxis(columnSize, maxSecondarySize + 15);
        columnSize = MovementVector.SetSecondaryAxis(columnSize, maxSecondarySize);

        var columnsLine = MovementVector.Rectangle(columnsStart, columnSize);
        // The cell line is pulled back 15 along the primary axis, and the text is then centred
        // against it on that axis.
        columnsLine = MovementVector.Offset(columnsLine, 0, -(15));
        stringContentArea = MovementVector.AlignChildPrimary(columnsLine, stringContentArea, VerticalAlignment.Center);

        var graphicStringAraa = Current.AddGraphic(StringResolver.Lookup(-1098461063), stringContentArea, -1);

        // The text is drawn at validation time, into the validated rectangle, by the local
        // function below.
        graphicStringAraa.OnSuccessfullValidation += DrawHeaderText;
        var columnPosition = columnsLine;
        var headerAttributes = BorderAttributes.CompositeHeader(compositeGridConfig);

        forAlignHelperRectangle = new Rectangle[_compositeGridConfig.ColumnsCount];
        for (int i = 0; i < compositeGridConfig.ColumnsCount; i++)
        {
            forAlignHelperRectangle[i] = columnPosition;
            var headerGraphicColumn = Current.AddGraphic(StringResolver.Lookup(-1098461091), columnPosition, -1);
            headerGraphicColumn.OnSuccessfullValidation += (aaa) =>
            {
                BorderDrawing.DrawBorder(graphics, aaa, headerAttributes);
            };
            // Header cells step with the flag set for a Horizontal grid, while the cells below
            // them step with the flag set for a Vertical grid. Headers and cells therefore always
            // advance along opposite axes.
            MoveSpan(ref columnPosition, compositeGridConfig.VerticalMargin, compositeGridConfig.GridOrientation == Orientation.Horizontal);
        }

        headerLineScaffold = RectangleExtensions.AssertIncluded(headerLineScaffold, forAlignHelperRectangle[forAlignHelperRectangle.Length - 1]);

        void DrawHeaderText(Rectangle rectangleF)
        {
            TextDrawingExtensions.DrawCentered(graphics, regularFont, regularBrush, headerString, rectangleF);
        }
    }

    /// <summary>
    /// Steps rect to the next slot. The horizontal case moves it by its secondary size plus 15; the
    /// other case moves it by its primary size plus 15 plus margin, so a primary size of 35 and a
    /// margin of 5 give 55. Margin is used only in the second case.
    /// </summary>
    private void MoveSpan(ref System.Drawing.Rectangle rect, int margin, bool isHorizontal)
    {
        var offsetSecondary = 0;
        var offsetPrimary = 0;
        if (isHorizontal)
        {
            offsetSecondary = MovementVector.GetSecondaryValue(rect.Size) + 15;
        }
        else
        {
            offsetPrimary = MovementVector.GetPrimaryValue(rect.Size) + 15 + margin;
        }

        rect = MovementVector.Offset(rect, offsetSecondary, offsetPrimary);
    }

    /// <summary>
    /// Fills the [column, row] table. The first ExtraRow.Length rows are kept for the extra rows,
    /// and every column repeats the whole Values list below them.
    /// </summary>
    private void CalculateForAlignHelper(CompositeGridConfig comp)
    {
        var rows = comp.Values.Count + comp.ExtraRow.Length;
        forAlignHelper = new string[comp.ColumnsCount, rows];
        var i = 0;
        if (comp.ExtraRow != null)
        {
            i = comp.ExtraRow.Length;
        }

        // Example: with two extra rows, three values and four columns, the table has five rows,
        // and the values fill rows 2 to 4 of each column.
        for (int j = 0; j < comp.ColumnsCount; j++)
        {
            for (int k = 0; k < comp.Values.Count; k++)
            {
                var changedIndex = i + k;
                forAlignHelper[j, changedIndex] = comp.Values[k];
            }
        }

        if (comp.ExtraRow == null || comp.ExtraRow.Length == 0)
        {
            return;
        }

        // Entry j of extra row l goes to column j of row l, so an extra row of two entries fills
        // only columns 0 and 1. A null or empty extra row leaves its row empty.
        for (int l = 0; l < comp.ExtraRow.Length; l++)
        {
            if (comp.ExtraRow[l] == null || comp.ExtraRow[l].Length == 0) continue;
            for (int j = 0; j < comp.ExtraRow[l].Length; j++)
            {
                forAlignHelper[j, l] = comp.ExtraRow[l][j];
            }
        }
    }
}

using Aspose.OMR;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

/// <summary>
/// Container element designer.
/// </summary>
internal sealed class ContainerElementDesigner : ParentElementDesigner, ICursorProvider
{
    #region private fields

    /// <summary>
    /// Bottom margin of the block.
    /// </summary>
    private int blockBottomMargin;

    /// <summary>
    /// Top padding of the block.
    /// </summary>
    private int blockTopPadding;

    /// <summary>
    /// <see cref="ContainerConfig"/> object.
    /// </summary>
    private readonly ContainerConfig containerConfig;

    /// <summary>
    /// <see cref="Graphics"/> object.
    /// </summary>
    private readonly Graphics graphics;

    /// <summary>
    /// <see cref="ImageDrawer"/> object.
    /// </summary>
    private readonly ImageDrawer imageDrawer;

    /// <summary>
    /// Array that contains the areas of the columns.
    /// </summary>
    private AreaHolder[] columns;

    /// <summary>
    /// Current column index.
    /// </summary>
    private int currentColumn;

    /// <summary>
    /// Count of overflows already done.
    /// </summary>
    private int overflowCount;

    /// <summary>
    /// <c>True</c> if the container is a footer, else <c>False</c>.
    /// </summary>
    private bool isFooter;

    #endregion

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ContainerElementDesigner"/> class.
    /// </summary>
    /// <param name="movementVectors"><see cref="BaseMovementVector"/> object.</param>
    /// <param name="containerConfig"><see cref="ContainerConfig"/> object.</param>
    /// <param name="graphics">Reference <see cref="Graphics"/> object.</param>
    /// <param name="designDirector"><see cref="DesignDirector"/> object.</param>
    /// <param name="action"><see cref="OverflowAction"/> object.</param>
    /// <param name="imageDrawer"><see cref="ImageDrawer"/> object.</param>
    public ContainerElementDesigner(BaseMovementVector movementVectors, ContainerConfig containerConfig, Graphics graphics, DesignDirector designDirector, OverflowAction action, ImageDrawer imageDrawer)
        : base(movementVectors, designDirector, action)
    {
        this.containerConfig = containerConfig;
        this.graphics = graphics;
        this.imageDrawer = imageDrawer;
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Returns the bottom margin of the block.
    /// </summary>
    /// <returns>Bottom margin.</returns>
    internal int GetBlockBottomMargin()
    {
        return blockBottomMargin;
    }

    /// <summary>
    /// Sets the bottom margin of the block.
    /// </summary>
    /// <param name="value">Bottom margin.</param>
    internal void SetBlockBottomMargin(int value)
    {
        blockBottomMargin = value;
    }

    /// <summary>
    /// Returns the top padding of the block.
    /// </summary>
    /// <returns>Top padding.</returns>
    internal int GetBlockTopPadding()
    {
        return blockTopPadding;
    }

    /// <summary>
    /// Sets the top padding of the block.
    /// </summary>
    /// <param name="value">Top padding.</param>
    internal void SetBlockTopPadding(int value)
    {
        blockTopPadding = value;
    }

    #endregion

    #region public methods

    #region ParentElementDesigner

    /// <summary>
    /// Make allocation.
    /// </summary>
    /// <param name="graphic"><see cref="CoordinateMap"/> object.</param>
    /// <returns><see cref="CoordinateMap"/> object.</returns>
    internal override CoordinateMap Allocate(CoordinateMap graphic)
    {
        // The footer flag must be set before allocating children. HandleFooter switches the parent
        // to subtract from the end, and the page-bottom step at the end of this method depends on
        // the same flag.
        isFooter = containerConfig.ContainerType == ContainerTypeEnum.Footer;
        if (isFooter)
        {
            this.HandleFooter(graphic);
        }
        else
        {
            // A non-footer container works inside the area handed down by the parent. A footer
            // instead starts from the full page bounds in HandleFooter.
            Current = CoordinateMap.FromParent(graphic);
        }

        // Columns must exist before the empty-children return, because TryGetNextCell reads them
        // even when this container has no children.
        this.CalculateColumns(Current.GetMaxSize());

        if (containerConfig.Children == null || containerConfig.Children.Count == 0)
        {
            return Current;
        }

        foreach (BaseConfig child in containerConfig.Children)
        {
            // Column indexes are one-based in the config. A child whose type has no column setting
            // always goes to column 0, and an index outside the column count throws here.
            currentColumn = GetColumnIndex(child);
            CoordinateMap childMap = AllocateChildElement(child, ref columns[currentColumn].area);
            // A child is merged, and the column cursor moved, only when a region under it can be
            // found. Otherwise the column keeps its current cursor.
            if (childMap.TryGetUnder(columns[currentColumn].area, MovementVector, out Rectangle under))
            {
                Current += childMap;
                MoveCursorAfterChild(ref columns[currentColumn].area, under);
            }
        }

        // Heights are evened out only after every child has been placed, so the lowest block is
        // known.
        this.SyncBlockHeights();

        // The footer is built from the top of the page bounds, then shifted as a whole so its
        // bottom meets the page bottom. deltaY is that shift along the primary axis.
        if (isFooter && Current.TryGetTotal(out Rectangle total))
        {
            Rectangle page = new Rectangle(0, 0, imageDrawer.pageWidth, imageDrawer.pageHeight);
            Rectangle aligned = MovementVector.AlignChildPrimary(page, total, VerticalAlignment.Bottom);
            Point initLocation = MovementVector.GetStartPoint(total);
            Point resulted = MovementVector.GetStartPoint(aligned);
            int deltaY = MovementVector.GetPrimaryValue(resulted) - MovementVector.GetPrimaryValue(initLocation);
            Current.Update(new Func<Rectangle, Rectangle>((Rectangle add) => MovementVector.Offset(add, 0, deltaY)), true);

            // The border is a zero-thickness line along the footer's top edge, lifted 20 units
            // above it.
            Rectangle border = aligned;
            border.Size = MovementVector.SetPrimaryAxis(border.Size, 0);
            border.Location = MovementVector.Offset(border.Location, 0, -20);
            this.AddBorder(border);
        }

        return Current;
    }

    #endregion

    #region ICursorProvider

    /// <summary>
    /// Notice designer that previous sibling overflow its boundary already.
    /// </summary>
    /// <param name="graphic">Last <see cref="CoordinateMap"/> object.</param>
    /// <param name="refRect"> Assigned <see cref="Rectangle"/> that fit this designer.</param>
    /// <returns><c>True</c> if overflow succeed, else <c>False</c>.</returns>
    public bool TryGetNextCell(CoordinateMap graphic, out Rectangle refRect)
    {
        // Each overflow moves one column past the further of the current column and the column
        // reached by earlier overflows. With currentColumn 0 and one earlier overflow, the next
        // target is column 2.
        int next = Math.Max(currentColumn, overflowCount) + 1;
        if (next <= columns.Length - 1)
        {
            // Every slot from the current column to the target is overwritten with the target
            // area. Later children that name any of those columns then continue in the overflow
            // column.
            for (int i = currentColumn; i <= next; i++)
            {
                columns[i] = columns[next];
            }
            refRect = columns[next].area;
            overflowCount++;
            SetWrapNested(true);
            return true;
        }
        else
        {
            // When no column is left, the overflow is passed up to the nearest ancestor that
            // supplies cells. If there is none, the layout cannot fit and configuration fails.
            ICursorProvider provider = GetClosestCursorProvider();
            if (provider == null)
            {
                throw new InvalidConfigurationException(Message.OverflowImpossiblity);
            }
            SetWrapNested(false);
            return provider.TryGetNextCell(graphic, out refRect);
        }
    }

    #endregion

    #endregion

    #region private methods

    /// <summary>
    /// Makes the heights of the blocks equal if the configuration asks for it.
    /// </summary>
    private void SyncBlockHeights()
    {
        if (!containerConfig.SyncBlockHeight)
        {
            return;
        }

        // Block-height syncing runs over two graphic groups, each stretched on its own.
        SyncHeights(StringResolver.Lookup(-1098459990));
        SyncHeights(StringResolver.Lookup(-1098460025));
    }

    /// <summary>
    /// Stretches all graphics with the given name to the lowest one of them.
    /// </summary>
    /// <param name="name">Name of the graphics.</param>
    private void SyncHeights(string name)
    {
        List<CoordinateRectangle> rectangles = Current.GetGraphicCoordinates(name);
        if (rectangles == null || rectangles.Count == 0)
        {
            return;
        }

        // The reduce keeps whichever rectangle ends later on the primary axis. On a tie it keeps
        // the second one, which gives the same end point either way.
        CoordinateRectangle lowest = rectangles.Aggregate((first, second) =>
        {
            Point firstLast = MovementVector.GetLastPoint(first.GetMaxSize());
            Point secondLast = MovementVector.GetLastPoint(second.GetMaxSize());
            return MovementVector.IsLaterPrimary(firstLast, secondLast) ? first : second;
        });

        Point lastPoint = MovementVector.GetLastPoint(lowest.GetMaxSize());
        foreach (CoordinateRectangle rectangle in rectangles)
        {
            rectangle.UpdateRectangle(new Func<Rectangle, Rectangle>((Rectangle rect) => StretchTo(rect, lastPoint)), false);
        }
    }

    /// <summary>
    /// Stretches the rectangle along the primary axis up to the given point.
    /// </summary>
    /// <param name="rect"><see cref="Rectangle"/> to stretch.</param>
    /// <param name="lastPoint">Point to stretch to.</param>
    /// <returns>Stretched <see cref="Rectangle"/>.</returns>
    private Rectangle StretchTo(Rectangle rect, Point lastPoint)
    {
        Point rectLast = MovementVector.GetLastPoint(rect);
        // Delta is the gap between this rectangle's end and the target end, so the rectangle's
        // start is unchanged. For example, a block ending at 300 with a target of 420 grows by
        // 120.
        int delta = MovementVector.GetPrimaryValue(lastPoint) - MovementVector.GetPrimaryValue(rectLast);
        rect.Size = MovementVector.UpdatePrimaryAxis(rect.Size, delta);
        return rect;
    }

    /// <summary>
    /// Separate footer handler.
    /// </summary>
    /// <param name="graphic"><see cref="CoordinateMap"/> object.</param>
    private void HandleFooter(CoordinateMap graphic)
    {
        PageElementDesigner page = base.GetParent<PageElementDesigner>();
        Current = new CoordinateMap(page.GetBounds());
        ParentElementDesigner parent = base.GetParent<ParentElementDesigner>();
        // The parent is told to take this footer's space from its end rather than its start.
        parent.SubtractFromEnd = true;
    }

    /// <summary>
    /// Returns the zero-based column index of the child element.
    /// </summary>
    /// <param name="config">Child <see cref="BaseConfig"/>.</param>
    /// <returns>Column index.</returns>
    private int GetColumnIndex(BaseConfig config)
    {
        int index = 0;
        if (config is BlockConfig block)
        {
            index = block.Column - 1;
        }
        else if (config is GridConfig grid)
        {
            index = grid.Column - 1;
        }
        else if (config is CompositeGridConfig compositeGrid)
        {
            index = compositeGrid.Column - 1;
        }
        else if (config is AnswerSheetConfig answerSheet)
        {
            index = answerSheet.Column - 1;
        }
        return index;
    }

    /// <summary>
    /// Adds a border graphic for the container.
    /// </summary>
    /// <param name="rect">Border <see cref="Rectangle"/>.</param>
    private void AddBorder(Rectangle rect)
    {
        BorderAttributes borderAttributes = BorderAttributes.Container(containerConfig);
        CoordinateRectangle border = Current.AddGraphic(StringResolver.Lookup(-1098460004), rect, -1);
        border.OnSuccessfullValidation += (Rectangle area) => BorderDrawing.DrawBorder(graphics, area, borderAttributes);
    }

    /// <summary>
    /// Columns calculation.
    /// </summary>
    /// <param name="area">Available <see cref="Rectangle"/>.</param>
    private void CalculateColumns(Rectangle area)
    {
        SetBlockBottomMargin(containerConfig.BlockBottomMargin);
        SetBlockTopPadding(containerConfig.BlockTopPadding);

        Point start = MovementVector.GetStartPoint(area);
        Point last = MovementVector.GetLastPoint(area);
        // A nonzero ColumnsCount wins. Otherwise there is one column per proportion entry.
        int columnCount = containerConfig.ColumnsCount != 0 ? containerConfig.ColumnsCount : containerConfig.Proportions.Count;

        // Width is shared after removing the gaps between columns. Three columns with a margin of
        // 10 lose 20, so 620 leaves 600 to share.
        var tmp = MovementVector.UpdateSecondaryAxis(area.Size, 0 - containerConfig.BlockRightMargin * (columnCount - 1));
        columns = (new AreaHolder[columnCount]).Select(x => new AreaHolder(Rectangle.Empty)).ToArray();

        if (containerConfig.ColumnsCount != 0)
        {
            columns = MovementVector.DivideIntoSecondarySections(area, columnCount, containerConfig.BlockRightMargin).Select(x => new AreaHolder(x)).ToArray();
            // Rounding in the even split can leave the last column short of the area's end, so it
            // is extended to include the last point.
            columns[columnCount - 1].area = RectangleExtensions.AssertIncluded(columns[columnCount - 1].area, last);
            return;
        }

        Point cursor = start;
        for (int i = 0; i < containerConfig.Proportions.Count; i++)
        {
            int tempSec = MovementVector.GetSecondaryValue(tmp);
            // Proportions are percentages of the width after gaps. With 600 available, 25 gives
            // 150. They are not checked to sum to 100, and the last column is stretched to the end
            // anyway.
            var res = PrecisionHelper.Int(tempSec / 100f * containerConfig.Proportions[i]);
            Size size = MovementVector.SetSecondaryAxis(tmp, res);
            columns[i].area = MovementVector.Rectangle(cursor, size);
            if (i == containerConfig.Proportions.Count - 1)
            {
                columns[columnCount - 1].area = RectangleExtensions.AssertIncluded(columns[columnCount - 1].area, last);
            }
            // The next column starts after this column's width plus the gap between columns.
            cursor = MovementVector.UpdateSecondaryAxis(cursor, res + containerConfig.BlockRightMargin);
        }
    }

    /// <summary>
    /// Passes the nesting state to the <see cref="Wrap"/> overflow action.
    /// </summary>
    /// <param name="nested"><c>True</c> if nested, else <c>False</c>.</param>
    private void SetWrapNested(bool nested)
    {
        if (OverflowAction == null || !(OverflowAction is Wrap))
        {
            return;
        }

        Wrap action = (Wrap)OverflowAction;
        action.SetNested(nested);
    }

    #endregion
}

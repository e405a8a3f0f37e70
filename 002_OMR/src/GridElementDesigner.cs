/*
 * Lays out a labelled grid of lettered bubbles on a page and registers it with the template.
 * Allocate sizes a box along the secondary axis, places it by alignment or by fixed X/Y, and moves
 * past the label before calling the vertical or horizontal drawer. Each drawer first registers one
 * header graphic per section. It then walks the sections and their options: a BubbleSheetRenderer
 * draws each bubble while a local handler records its rectangle in a BubbleGroup for that section.
 * Headers and the label are drawn later, from OnSuccessfullValidation callbacks on the rectangles
 * added to the coordinate map.
 */
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;

internal sealed class GridElementDesigner : BaseElementDesigner
{
    private readonly GridConfig _elementConfig;
    private readonly Graphics _graphics;
    private readonly TemplateCreator _template;
    private readonly DefaultSetter _resources;
    private readonly PageRendererBase _pageSettings;
    private readonly StringFormat _string;

    public GridElementDesigner(BaseMovementVector movementVector, GridConfig elementConfig, Graphics graphics, TemplateCreator template, DefaultSetter resources, PageRendererBase pageSettings) : base(movementVector)
    {
        _elementConfig = elementConfig;
        _graphics = graphics;
        _template = template;
        _resources = resources;
        _pageSettings = pageSettings;
        _string = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
    }

    private GridConfig ElementConfig()
    {
        return _elementConfig;
    }

    private Graphics Graphics()
    {
        return _graphics;
    }

    private TemplateCreator Template()
    {
        return _template;
    }

    private DefaultSetter Resources()
    {
        return _resources;
    }

    private PageRendererBase PageSettings()
    {
        return _pageSettings;
    }

    private StringFormat String()
    {
        return _string;
    }

    internal override CoordinateMap Allocate(CoordinateMap root)
    {
        // Works directly on the map it receives rather than on a child map, so every graphic added
        // here lands in root.
        Current = root;
        Rectangle cursor = MovementVector.GetStartCursor(Current.GetMaxSize());
        Point location = MovementVector.GetStartPoint(cursor);

        // Size of the "Name:" label along the secondary axis; it is used both to size the box and
        // to push the bubbles past the label.
        int labelSecondaryValue = MovementVector.GetSecondaryValue(MovementVector.MeasureString(Graphics(), ElementConfig().Name + ":", Resources().TextFont));
        int dotSize = BubbleSheetRenderer.GetBubbleDiameter(ElementConfig().BubbleSize);
        int dotMargin = 50;
        Rectangle size = MovementVector.GetStartCursor(Current.GetMaxSize());

        // Along this axis a vertical grid stacks its options and a horizontal grid stacks its
        // sections, and each one needs bottomOffset of space.
        int primaryCount;
        if (ElementConfig().GridOrientation == Orientation.Vertical)
        {
            primaryCount = ElementConfig().OptionsCount;
        }
        else
        {
            primaryCount = ElementConfig().SectionsCount;
        }

        // The needed extent is count times bottomOffset, plus 10, the label extent and the 50
        // margin, capped at the space available. For example, 5 options, a bottomOffset of 40 and
        // a 60-wide label need 5*40+10+60+50 = 320.
        int secondaryCount = Math.Min(primaryCount * PageSettings().bottomOffset + 10 + labelSecondaryValue + dotMargin, MovementVector.GetSecondaryValue(size.Size));

        size = MovementVector.GetStartCursor(Current.GetMaxSize());
        size.Size = MovementVector.SetSecondaryAxis(size.Size, secondaryCount);
        size = MovementVector.AlignChildSecondary(MovementVector.GetStartCursor(Current.GetMaxSize()), size, ElementConfig().GridAlignment);

        location = MovementVector.GetStartPoint(size);
        // A negative X or Y position keeps the aligned location; zero or more replaces it.
        if (ElementConfig().XPosition >= 0)
            location.X = ElementConfig().XPosition;
        if (ElementConfig().YPosition >= 0)
            location.Y = ElementConfig().YPosition;

        // cursorLocation keeps the label's start point while location moves past the label and
        // margin to where the grid begins.
        Point cursorLocation = location;
        location = MovementVector.UpdateSecondaryAxis(location, labelSecondaryValue + dotMargin);

        ElementGroup grid;
        Rectangle box;
        if (ElementConfig().GridOrientation == Orientation.Vertical)
        {
            grid = DrawVerticalSquareGrid(ref location, ElementConfig(), dotSize, out box);
        }
        else
        {
            grid = DrawHorizontalSquareGrid(ref location, ElementConfig(), dotSize, out box);
        }

        // box is the first section header returned by the drawer, and it positions the label next
        // to the grid.
        Template().AddGrid(grid, Current);

        cursorLocation = MovementVector.AlignTextPrimary(Graphics(), cursorLocation, ElementConfig().Name, Resources().TextFont, box);
        // The 10x10 rectangle only anchors the label; Graphic_OnSuccessfullValidation draws the
        // text once the map validates this rectangle.
        CoordinateRectangle font = Current.AddGraphic("Grid_Font", new Rectangle(cursorLocation, new Size(10, 10)));
        font.OnSuccessfullValidation += Graphic_OnSuccessfullValidation;

        Rectangle target;
        // Without a total extent there is nothing to place the indicator strip after, so
        // allocation stops here.
        if (!Current.TryGetTotal(out target))
        {
            return Current;
        }

        // Reserves a strip 100 units long on the primary axis, placed next after everything laid
        // out so far.
        Rectangle indicators = MovementVector.GetNextPrimary(target);
        indicators.Size = MovementVector.SetPrimaryAxis(indicators.Size, 100);
        Current.AddGraphic("Grid_Indicators", indicators);
        return Current;
    }

    /// <summary>
    /// Sections run along the primary axis and options along the secondary axis. One BubbleGroup
    /// per section is collected into an ElementGroup named after the config with colons removed.
    /// </summary>
    private ElementGroup DrawVerticalSquareGrid(ref Point location, GridConfig gridDescription, int dotSize, out Rectangle bounds)
    {
        Point locationbk = location;
        bounds = DrawVerticalHeaders(ref location, gridDescription, dotSize);
        // Drawing the headers advanced the primary axis once per section. Restoring it puts the
        // first bubble row level with the first header while keeping the secondary shift past the
        // header column.
        location = MovementVector.SetPrimaryAxis(location, locationbk);
        Point bkLoc = location;

        ElementGroup gridModel = new ElementGroup { Name = gridDescription.Name.Replace(":", string.Empty), Orientation = Orientation.Vertical, Top = location.Y - 10, Left = location.X - 10 };

        for (int ind = 0; ind < gridDescription.SectionsCount; ind++)
        {
            // Each section starts its options back at the secondary position just past the header
            // column.
            location = MovementVector.SetSecondaryAxis(location, bkLoc);
            // The group's origin sits 7 units up and left of the section's first bubble; its third
            // argument grows with OptionsCount times bottomOffset.
            BubbleGroup data = new BubbleGroup(location.Y - 7, location.X - 7, (gridDescription.OptionsCount) * (PageSettings().bottomOffset) - 5, dotSize + 15);

            // The renderer calls this handler for each bubble it draws. Because the handler
            // captures this section's data, each bubble is recorded in its own section's group, 5
            // units up and left of the start point and dotSize + 10 in size. The bool argument is
            // ignored.
            void DrawOption(string tag, Rectangle rect, bool _)
            {
                Point cursor = RecognitionVector.GetStartPoint(rect);
                data.AddBubble(tag, dotSize + 10, dotSize + 10, cursor.Y - 5, cursor.X - 5, true);
            }

            // A new renderer per section keeps this handler bound only to this section's group.
            BubbleSheetRenderer dotDrawer = new BubbleSheetRenderer(Graphics(), Resources().NumberFont, Template(), MovementVector, Resources().BubblePen, Resources().BlackPen);
            dotDrawer.AddDrawHandler(DrawOption);

            for (int opt = 0; opt < gridDescription.OptionsCount; opt++)
            {
                // Indexes past 25 wrap modulo 26, so every letter is used before any repeats.
                char c = "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[opt % 26];
                Rectangle optionRect = PrecisionHelper.CeilRectangle(location.X, location.Y, dotSize, dotSize);
                // The rectangle is rounded up to whole units, and the map returned for this bubble
                // is combined into Current.
                Current += dotDrawer.BuildLabelledColumns(optionRect, BubbleSpec.FromGrid(gridDescription, c), Resources().NumberFont);
                // Options sit dotSize + 15 apart, the same width as the header column.
                location = MovementVector.UpdateSecondaryAxis(location, dotSize + 15);
            }

            // The section step of dotSize + VerticalMargin + 20 equals the header step, so each
            // row of bubbles stays beside its header.
            location = MovementVector.UpdatePrimaryAxis(location, dotSize + gridDescription.VerticalMargin + 20);

            gridModel.AddElement(data);
        }

        // For example, 4 options with dotSize 20 give a width of 4*(20+15)+10 = 150; the height
        // allows rightOffset per section plus 5.
        gridModel.Width = gridDescription.OptionsCount * (dotSize + 15) + 10;
        gridModel.Height = gridDescription.SectionsCount * PageSettings().rightOffset + 5;
        return gridModel;
    }

    /// <summary>
    /// Registers one header rectangle per section and returns the first one. location ends past the
    /// last section on the primary axis and shifted dotSize + 15 on the secondary axis.
    /// </summary>
    private Rectangle DrawVerticalHeaders(ref Point location, GridConfig gridDescription, int dotSize)
    {
        // Header cells start 15 units before the location and are 15 units wider than a bubble.
        Rectangle header = new Rectangle(location.X - 15, location.Y, dotSize + 15, dotSize);

        Rectangle boundsCopy = header;
        // One pen is created per call and shared by every header callback registered here.
        Pen pen = new Pen(Color.FromName(gridDescription.HeaderBorderColor.ToString()), gridDescription.HeaderBorderSize);
        CoordinateRectangle rect;
        // Square headers are outlined; any other header type gets a line along the cell's bottom
        // edge.
        if (gridDescription.HeaderType == GridHeaderTypeEnum.Square)
        {
            for (int ind = 0; ind < gridDescription.SectionsCount; ind++)
            {
                boundsCopy = new Rectangle(location.X - 15, location.Y, dotSize + 15, dotSize);
                rect = Current.AddGraphic("GridTable_OptionsPolygon", boundsCopy);
                rect.OnSuccessfullValidation += (r) => { Graphics().DrawRectangle(pen, r); };
                location = MovementVector.UpdatePrimaryAxis(location, dotSize + gridDescription.VerticalMargin + 20);
            }

            location = MovementVector.UpdateSecondaryAxis(location, dotSize + 15);
        }
        else
        {
            for (int ind = 0; ind < gridDescription.SectionsCount; ind++)
            {
                rect = Current.AddGraphic("GridTable_UnderLine", boundsCopy);
                rect.OnSuccessfullValidation += (r) => { Graphics().DrawLine(pen, r.X, r.Bottom, r.Right, r.Bottom); };
                location = MovementVector.UpdatePrimaryAxis(location, dotSize + gridDescription.VerticalMargin + 20);
                // Only the Y coordinate follows location here; X stays at the first header's
                // position.
                boundsCopy.Location = new Point(boundsCopy.X, location.Y);
            }

            location = MovementVector.UpdateSecondaryAxis(location, dotSize + 15);
        }

        return header;
    }

    /// <summary>
    /// Mirrors the vertical drawer: sections run along the secondary axis and options along the
    /// primary axis, so width grows with sections and height with options.
    /// </summary>
    private ElementGroup DrawHorizontalSquareGrid(ref Point location, GridConfig gridDescription, int dotSize, out Rectangle bounds)
    {
        Point locationbk = location;
        bounds = DrawHorizontalHeaders(ref location, gridDescription, dotSize);
        // Restores the secondary axis moved by header drawing, keeping the primary advance that
        // places bubbles past the header row.
        location = MovementVector.SetSecondaryAxis(location, locationbk);
        Point bkLoc = location;

        ElementGroup gridModel = new ElementGroup { Name = gridDescription.Name.Replace(":", string.Empty), Orientation = Orientation.Horizontal, Top = location.Y - 10, Left = location.X - 10 };

        for (int ind = 0; ind < gridDescription.SectionsCount; ind++)
        {
            location = MovementVector.SetPrimaryAxis(location, bkLoc);
            // The group's origin sits 7 units up and left of the first bubble; here the fourth
            // argument grows with OptionsCount times rightOffset.
            BubbleGroup data = new BubbleGroup(location.Y - 7, location.X - 7, dotSize + 15, (gridDescription.OptionsCount) * (PageSettings().rightOffset) - 5);

            void DrawOption(string tag, Rectangle rect, bool _)
            {
                Point cursor = RecognitionVector.GetStartPoint(rect);
                data.AddBubble(tag, dotSize + 10, dotSize + 10, cursor.Y - 5, cursor.X - 5, true);
            }

            BubbleSheetRenderer dotDrawer = new BubbleSheetRenderer(Graphics(), Resources().NumberFont, Template(), MovementVector, Resources().BubblePen, Resources().BlackPen);
            dotDrawer.AddDrawHandler(DrawOption);

            for (int opt = 0; opt < gridDescription.OptionsCount; opt++)
            {
                char c = "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[opt % 26];
                Rectangle optionRect = PrecisionHelper.CeilRectangle(location.X, location.Y, dotSize, dotSize);
                Current += dotDrawer.BuildLabelledColumns(optionRect, BubbleSpec.FromGrid(gridDescription, c), Resources().NumberFont);
                // Reads the margin from this designer's own config, which is the same object as
                // gridDescription when called from Allocate.
                location = MovementVector.UpdatePrimaryAxis(location, dotSize + 20 + ElementConfig().VerticalMargin);
            }

            // The next section starts dotSize + 15 further along the secondary axis, matching the
            // spacing of the header cells.
            location = MovementVector.UpdateSecondaryAxis(location, dotSize + 15);
            gridModel.AddElement(data);
        }
        gridModel.Width = (gridDescription.SectionsCount) * (dotSize + 15) + 10;
        gridModel.Height = (gridDescription.OptionsCount) * (PageSettings().rightOffset) + 5;
        return gridModel;
    }

    /// <summary>
    /// Registers header cells spaced dotSize + 15 apart, one per section, returns the first cell,
    /// and moves location past the header row on the primary axis.
    /// </summary>
    private Rectangle DrawHorizontalHeaders(ref Point location, GridConfig gridDescription, int dotSize)
    {
        // Cells start 15 units above the location and are 15 units taller than a bubble.
        Rectangle target = new Rectangle(location.X, location.Y - 15, dotSize, dotSize + 15);
        Rectangle boundsCopy = target;

        Pen pen = new Pen(Color.FromName(gridDescription.HeaderBorderColor.ToString()), gridDescription.HeaderBorderSize);

        CoordinateRectangle rect;
        if (gridDescription.HeaderType == GridHeaderTypeEnum.Square)
        {
            for (int ind = 0; ind < gridDescription.SectionsCount; ind++)
            {
                rect = Current.AddGraphic("GridTable_OptionsPolygon", boundsCopy);
                rect.OnSuccessfullValidation += (r) => { Graphics().DrawRectangle(pen, r); };
                boundsCopy = MovementVector.Offset(boundsCopy, dotSize + 15, 0);
            }

            location = MovementVector.UpdatePrimaryAxis(location, dotSize + gridDescription.VerticalMargin + 20);
        }
        else
        {
            for (int ind = 0; ind < gridDescription.SectionsCount; ind++)
            {
                rect = Current.AddGraphic("GridTable_UnderLine", boundsCopy);
                rect.OnSuccessfullValidation += (r) => { Graphics().DrawLine(pen, r.X, r.Bottom, r.Right, r.Bottom); };
                boundsCopy = MovementVector.Offset(boundsCopy, dotSize + 15, 0);
            }

            location = MovementVector.UpdatePrimaryAxis(location, dotSize + gridDescription.VerticalMargin + 20);
        }

        return target;
    }

    /// <summary>
    /// Draws the name with a colon at the anchor's top-left corner; the anchor's size plays no
    /// part.
    /// </summary>
    private void Graphic_OnSuccessfullValidation(Rectangle bounds)
    {
        MovementVector.DrawString(Graphics(), ElementConfig().Name + ":", Resources().TextFont, Resources().TextBrush, bounds.Location);
    }
}

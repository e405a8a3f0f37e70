using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;
using CoordinateMapping = Aspose.OMR.Generation.CoordinateMapping;

/// <summary>
/// Lays out a paragraph's children in one of three ways: stacked, wrapped beside one image, or
/// flowed into rows.
/// </summary>
internal sealed class ParagraphDesigner : ParentElementDesigner
{
    private readonly ParagraphConfig _config;

    private readonly Graphics _graphics;

    private readonly TemplateCreator _template;

    private readonly DefaultSetter _defaultValues;

    private readonly ImageDrawer _imageDrawer;

    private ContainerElementDesigner _containerDesigner;

    private CoordinateMapping.CoordinateMap[] _elements;

    private Rectangle _overflowRectangle = new Rectangle();

    private DesignDirector designDirector;

    private readonly GlobalPageSettings _globalPageSettings;

    public ParagraphDesigner(BaseMovementVector movementVector,
        ParagraphConfig config, Graphics graphics, TemplateCreator templateCreator, DefaultSetter defaultValues,
        DesignDirector designDirector, GlobalPageSettings globalPageSettings, ImageDrawer imageDrawer,
        OverflowAction movementDirection)
        : base(movementVector, designDirector, movementDirection)
    {
        _config = config;
        _graphics = graphics;
        _template = templateCreator;
        _defaultValues = defaultValues;
        this.designDirector = designDirector;
        _imageDrawer = imageDrawer;
        _globalPageSettings = globalPageSettings;
    }

    /// <summary>
    /// Allocates design elements on the page.
    /// </summary>
    /// <param name="parentCoordinate">Where the parent lies on the page.</param>
    internal override CoordinateMapping.CoordinateMap Allocate(
        CoordinateMapping.CoordinateMap parentCoordinate)
    {
        // Single and Multiple/ImageWrap lay children out from a copy of the parent's area, while
        // Inline adds onto the parent's map itself.
        if (_config.ParagraphType == ParagraphTypeEnum.Single)
        {
            return AllocateSingle(parentCoordinate);
        }

        if (_config.ParagraphType == ParagraphTypeEnum.Multiple ||
            _config.ParagraphType == ParagraphTypeEnum.ImageWrap)
        {
            return AllocateMultiple(parentCoordinate);
        }

        if (_config.ParagraphType == ParagraphTypeEnum.Inline)
        {
            return AllocateInline(parentCoordinate);
        }

        // Any paragraph type not handled above is rejected here rather than drawn with no layout.
        throw new NotImplementedException($"Paragraph Type {_config.ParagraphType} not implemented!");
    }

    /// <summary>
    /// Creates a set of paragraph, edited to fit on the width of
    /// a page (or another masterconfig element).
    /// </summary>
    /// <param name="parentCoordinate">Where the paragraph lies at.</param>
    private CoordinateMapping.CoordinateMap AllocateSingle(CoordinateMapping.CoordinateMap parentCoordinate)
    {
        // Generates element with parent size.
        Current = CoordinateMapping.CoordinateMap.FromParent(parentCoordinate);

        // Skip if no children to draw. No exception.
        if (_config.Children == null || _config.Children.Count == 0)
        {
            return Current;
        }

        // Starts allocation process.
        _elements = new CoordinateMapping.CoordinateMap[_config.Children.Count];

        // The remaining free area shrinks as each child takes its place, so a child is placed by
        // where the earlier children ended.
        var paragraphRectangle = Current.GetMaxSize();
        for (var i = 0; i < _config.Children.Count; i++)
        {
            var child = _config.Children[i];

            // The rectangle is passed by ref because child allocation can change the free area
            // itself.
            _elements[i] = AllocateChildElement(child, ref paragraphRectangle);
            // Each child's map is merged into the paragraph's map so that its total covers every
            // child.
            Current += _elements[i];

            // Updates next Child Coordinate.
            if (TryGetChildRectangle(_elements[i], paragraphRectangle, out var childRectangle))
            {
                MoveCursorAfterChild(ref paragraphRectangle, childRectangle);
            }
        }

        // Adds the margin point after the paragraph.
        if (!Current.TryGetTotal(out var paragraphTotalRectangle))
        {
            return Current;
        }

        // Adds a strip 15 units deep on the primary axis just past the paragraph, marking where
        // the next element may start.
        var secondaryRectangle = MovementVector.GetNextPrimary(paragraphTotalRectangle);
        secondaryRectangle.Size = MovementVector.SetPrimaryAxis(secondaryRectangle.Size, 15);
        Current.AddGraphic(BaseElement.ElementType.CONTENT_ELEMENT_LEFTMARGIN_POINT.AsLabel(), secondaryRectangle);

        return Current;
    }

    /// <summary>
    /// Handles multiple situation, where the width of picture has to be calculated.
    /// </summary>
    /// <param name="parentCoordinate">Where the paragraph lies at.</param>
    private CoordinateMapping.CoordinateMap AllocateMultiple(CoordinateMapping.CoordinateMap parentCoordinate)
    {
        // Generates element with parent size.
        Current = CoordinateMapping.CoordinateMap.FromParent(parentCoordinate);

        // Skip if no children to draw. No exception.
        if (_config.Children == null || _config.Children.Count == 0)
        {
            return Current;
        }

        // Starts allocation process.
        _elements = new CoordinateMapping.CoordinateMap[_config.Children.Count];

        // Searches for the image element.
        int imageIndex = _config.Children.FindIndex(get => get is ImageConfig);

        // In case image can't be found, do as if its a single paragraph.
        if (imageIndex < 0)
        {
            // With no image there is nothing to wrap around, so this falls back to stacked layout
            // over the same parent.
            return AllocateSingle(parentCoordinate);
        }

        // Since image exists, construct paragraph without it.
        var paragraphRectangle = Current.GetMaxSize();
        // Children before the image are stacked on the full width, so the image sits below them.
        for (var i = 0; i < imageIndex; i++)
        {
            var child = _config.Children[i];

            _elements[i] = AllocateChildElement(child, ref paragraphRectangle);
            Current += _elements[i];

            // Updates next Child Coordinate.
            if (TryGetChildRectangle(_elements[i], paragraphRectangle, out var childRectangle))
            {
                MoveCursorAfterChild(ref paragraphRectangle, childRectangle);
            }
        }

        // Adds picture.
        var imageConfig = _config.Children[imageIndex];
        _elements[imageIndex] = AllocateChildElement(imageConfig, ref paragraphRectangle);
        Current += _elements[imageIndex];

        // If the image produced no rectangle there is nothing to wrap around, and the children
        // after it are not allocated.
        if (!_elements[imageIndex].TryGetTotal(out var imageCoordinates))
        {
            return Current;
        }

        // Finds the free space beside the picture.
        var expandableRectangle = CreateExpandableRectangle(paragraphRectangle, imageCoordinates, Current.GetMaxSize());

        // What content adding to the remaining parts of the paragraph is started.
        for (var i = imageIndex + 1; i < _config.Children.Count; i++)
        {
            var child = _config.Children[i];

            _elements[i] = AllocateMultiElement(child, expandableRectangle, paragraphRectangle, imageCoordinates);
            Current += _elements[i];

            // if allocate is successful, updates print area.
            if (_elements[i].TryGetTotal(out var childPosition))
            {
                // Moves print to the next line.
                var totalPrimaryValue = MovementVector.GetPrimaryValue(childPosition.Size);

                // The print area moves down by the height of the child just placed. Once it has
                // passed the image end, it widens back to the full paragraph.
                expandableRectangle.Location =
                    MovementVector.UpdatePrimaryAxis(expandableRectangle.Location, totalPrimaryValue);
                expandableRectangle = UpdateExpandableRectangle(expandableRectangle,
                    imageCoordinates, Current.GetMaxSize());
            }
        }

        // Adds the margin point after the paragraph.
        if (!Current.TryGetTotal(out var paragraphTotalRectangle))
        {
            return Current;
        }

        var secondaryRectangle = MovementVector.GetNextPrimary(paragraphTotalRectangle);
        secondaryRectangle.Size = MovementVector.SetPrimaryAxis(secondaryRectangle.Size, 15);
        Current.AddGraphic(BaseElement.ElementType.CONTENT_ELEMENT_LEFTMARGIN_POINT.AsLabel(), secondaryRectangle);

        return Current;
    }

    /// <summary>
    /// Expands content
    /// </summary>
    private CoordinateMapping.CoordinateMap AllocateMultiElement(BaseConfig baseConfig,
        Rectangle movementRectange, Rectangle fullRectangle, Rectangle imageCoordinates)
    {
        if (baseConfig is ContentConfig)
        {
            // The text designer is told both the image bounds and the full area, so its lines can
            // use the full width once they pass the image.
            var cod = OverflowAction.CreateElementDesigner(baseConfig) as ContentElementDesigner;
            cod.SetBounds(imageCoordinates, fullRectangle);
            return cod.Allocate(new CoordinateMapping.CoordinateMap(movementRectange));
        }

        // Non-text children get no wrapping and are placed in the current area beside the image.
        return AllocateChildElement(baseConfig, ref movementRectange);
    }

    /// <summary>
    /// Finds the larger free space on the secondary axis beside the image, where text can be written.
    /// </summary>
    /// <param name="paragraphRectangle">Remaining area of the paragraph.</param>
    /// <param name="imageCoordinates">Where the image lies at.</param>
    /// <param name="maxRectangle">Full area of the paragraph.</param>
    private Rectangle CreateExpandableRectangle(
        Rectangle paragraphRectangle, Rectangle imageCoordinates, Rectangle maxRectangle)
    {
        var paragraphStartPoint = MovementVector.GetStartPoint(paragraphRectangle);
        var imageStartPoint = MovementVector.GetStartPoint(imageCoordinates);
        // Start and end points are moved onto the image's primary coordinate, so only
        // secondary-axis distances are compared.
        var maxStartPoint = MovementVector.SetPrimaryAxis(MovementVector.GetStartPoint(maxRectangle), imageStartPoint);
        var imageEndPoint = MovementVector.SetPrimaryAxis(MovementVector.GetLastPoint(imageCoordinates), imageStartPoint);
        var maxEndPoint = MovementVector.SetPrimaryAxis(MovementVector.GetLastPoint(maxRectangle), imageStartPoint);

        var spaceBefore = 0;
        var spaceAfter = 0;

        // Space before is the gap from the paragraph's start edge to the image. It is zero if the
        // image starts at or before that edge.
        if (MovementVector.IsLaterSecondary(imageStartPoint, maxStartPoint))
        {
            spaceBefore = Math.Abs(MovementVector.GetSecondaryValue(maxStartPoint) -
                                   MovementVector.GetSecondaryValue(imageStartPoint));
        }

        if (MovementVector.IsLaterSecondary(maxEndPoint, imageEndPoint))
        {
            spaceAfter = Math.Abs(MovementVector.GetSecondaryValue(maxEndPoint) -
                                  MovementVector.GetSecondaryValue(imageEndPoint));
        }

        // No space beside the image.
        if (spaceBefore == 0 && spaceAfter == 0)
        {
            // When the image fills the whole secondary extent, text continues in the remaining
            // paragraph area below it.
            MoveCursorAfterChild(ref paragraphRectangle, imageCoordinates);
            return paragraphRectangle;
        }

        Point location;
        var size = Size.Empty;
        // The wider side wins, and a tie goes to the space after the image. Example: image spans
        // 100..300 in a 0..500 paragraph, so before is 100 and after is 200, and text goes after.
        if (spaceBefore > spaceAfter)
        {
            location = MovementVector.SetPrimaryAxis(maxStartPoint, paragraphStartPoint);
            // The size sets only the secondary extent. Its primary extent stays zero.
            size = MovementVector.SetSecondaryAxis(size, spaceBefore);
        }
        else
        {
            location = MovementVector.SetPrimaryAxis(imageEndPoint, paragraphStartPoint);
            size = MovementVector.SetSecondaryAxis(size, spaceAfter);
        }

        return MovementVector.Rectangle(location, size);
    }

    /// <summary>
    /// Takes allocation data result from sorting, and checks if child width has to be expanded, cut by image.
    /// </summary>
    /// <param name="movementRectangle">Current print area beside the image.</param>
    /// <param name="imageCoordinates">Where the image lies at.</param>
    /// <param name="paragraphRectangle">Full area of the paragraph.</param>
    private Rectangle UpdateExpandableRectangle(
        Rectangle movementRectangle, Rectangle imageCoordinates, Rectangle paragraphRectangle)
    {
        var movementEndPoint = MovementVector.GetLastPoint(movementRectangle);

        var imageEndPoint = MovementVector.GetLastPoint(imageCoordinates);

        // Checks if the end point of movement rectangle has surpassed the image end.
        if (!MovementVector.IsLaterPrimary(movementEndPoint, imageEndPoint))
        {
            return movementRectangle;
        }

        // Past the image, the print area spans the whole paragraph again.
        paragraphRectangle.Location =
            MovementVector.SetPrimaryAxis(paragraphRectangle.Location, movementRectangle.Location);
        return paragraphRectangle;
    }

    /// <summary>
    /// Creates inline paragraphs, that have text in the same lines as the picture does.
    /// </summary>
    private CoordinateMapping.CoordinateMap AllocateInline(CoordinateMapping.CoordinateMap parentCoordinate)
    {
        // Unlike the other modes, this works on the parent's own map, so inline children are added
        // straight into it.
        Current = parentCoordinate;

        // Skip if no children to draw. No exception.
        if (_config.Children == null || _config.Children.Count == 0)
        {
            return Current;
        }

        // Starts allocation process.
        int maxPrimaryValue = 0;
        List<CoordinateMapping.CoordinateMap> lineCoordinates = new List<CoordinateMapping.CoordinateMap>();

        Rectangle fullRectangle = Current.GetMaxSize();
        Rectangle movementRectangle = fullRectangle;

        foreach (var child in _config.Children)
        {
            var doAllocate = false;
            var childCoordinates = new List<CoordinateMapping.CoordinateMap>();

            // A child that does not fit ends the current row and is tried again on a fresh row.
            while (!doAllocate)
            {
                childCoordinates = InlineAllocateChildElement(child, ref movementRectangle, fullRectangle,
                    out doAllocate);

                if (doAllocate)
                {
                    break;
                }

                // If a child fails on an empty row, a new row would not help, so this throws
                // instead of looping forever.
                if (!doAllocate && lineCoordinates.Count == 0)
                {
                    throw new InvalidConfigurationException(
                        $"Child: {child.Name} is too big for the parent/inline parent: {_config.Name}");
                }

                // Since element did not fit the page, update next allocation.
                AlignChildrenWithTotal(lineCoordinates, fullRectangle, maxPrimaryValue);
                // The next row starts below the tallest item of the row just finished.
                fullRectangle.Location =
                    MovementVector.UpdatePrimaryAxis(fullRectangle.Location, maxPrimaryValue);
                fullRectangle.Size = MovementVector.SetPrimaryAxis(fullRectangle.Size,
                    MovementVector.GetPrimaryValue(fullRectangle.Size) - maxPrimaryValue);
                movementRectangle = fullRectangle;
                maxPrimaryValue = 0;

                lineCoordinates = new List<CoordinateMapping.CoordinateMap>();
            }

            childCoordinates = AllocateInlineChildren(childCoordinates, ref movementRectangle, ref fullRectangle,
                ref maxPrimaryValue, ref lineCoordinates);
        }

        // Update final paragraph coordinates.
        AlignChildrenWithTotal(lineCoordinates, fullRectangle, maxPrimaryValue);

        // Adds the margin point after the paragraph.
        if (!Current.TryGetTotal(out var paragraphTotalRectangle))
        {
            return Current;
        }

        var secondaryRectangle = MovementVector.GetNextPrimary(paragraphTotalRectangle);
        secondaryRectangle.Size = MovementVector.SetPrimaryAxis(secondaryRectangle.Size, 15);
        Current.AddGraphic(BaseElement.ElementType.CONTENT_ELEMENT_LEFTMARGIN_POINT.AsLabel(), secondaryRectangle);

        return Current;
    }

    /// <summary>
    /// For inline paragraph types, allocates the children and updates variables to create line, until new row is needed.
    /// </summary>
    private List<CoordinateMapping.CoordinateMap> AllocateInlineChildren(
        List<CoordinateMapping.CoordinateMap> startMovementCoordinates, ref Rectangle movementRectangle,
        ref Rectangle fullRectangle, ref int maxPrimaryValue, ref List<CoordinateMapping.CoordinateMap> lineCoordinates)
    {
        // The end point of the row sets the limit an item must not pass to stay on the current
        // row.
        var lastStartPoint = MovementVector.GetLastPoint(fullRectangle);
        foreach (var coordinateMap in startMovementCoordinates)
        {
            // Don't allocate the map if total is missing.
            if (!coordinateMap.TryGetTotal(out var resultRectangle))
            {
                continue;
            }

            Current += coordinateMap;
            // Reserves the item's width from the start of the free strip and returns where the
            // item lands.
            MovementVector.SubractSecondaryFromStart(movementRectangle, resultRectangle.Size,
                out resultRectangle,
                out movementRectangle);

            // Draws images left to right, if there is space avaible.
            var resultEndCoord = MovementVector.GetLastPoint(resultRectangle);
            // The item stays on this row only if its end does not pass the row's end.
            if (MovementVector.IsLaterOrEqualSecondary(lastStartPoint, resultEndCoord))
            {
                // Moves the element to its place in the line.
                CreateAndApplyPrimaryAlignment(coordinateMap, resultRectangle);

                // Recalculates maximum size.
                maxPrimaryValue = Math.Max(maxPrimaryValue,
                    MovementVector.GetPrimaryValue(resultRectangle.Size));

                // Updates line coordinates.
                lineCoordinates.Add(coordinateMap);
                continue;
            }

            // If there is no space for another element.
            AlignChildrenWithTotal(lineCoordinates, fullRectangle, maxPrimaryValue);

            var fittingRectangle = fullRectangle;
            fittingRectangle.Size = MovementVector.SetPrimaryAxis(fittingRectangle.Size, maxPrimaryValue);

            // The row's height is taken off the full area, so the new row starts just below it.
            fullRectangle =
                MovementVector.SubractPrimaryFromStart(fullRectangle, fittingRectangle);
            movementRectangle = fullRectangle;

            // The overflowing item is moved to the start of the new row, and its width is reserved
            // again there.
            CreateAndApplyPrimaryAlignment(coordinateMap, fullRectangle);

            // Secondary update after saving what fits a line.
            MovementVector.SubractSecondaryFromStart(movementRectangle, resultRectangle.Size,
                out resultRectangle, out movementRectangle);

            // New lines for second recursion.
            lineCoordinates = new List<CoordinateMapping.CoordinateMap>
            {
                coordinateMap
            };

            maxPrimaryValue = 0;

            maxPrimaryValue = Math.Max(maxPrimaryValue,
                MovementVector.GetPrimaryValue(resultRectangle.Size));
        }

        return startMovementCoordinates;
    }

    /// <summary>
    /// Moves given coordinate map so that it starts at the start point of the target rectangle.
    /// </summary>
    /// <param name="coordinateMap">Map to move.</param>
    /// <param name="targetRectangle">Rectangle whose start point the map is moved to.</param>
    private CoordinateMapping.CoordinateMap CreateAndApplyPrimaryAlignment(
        CoordinateMapping.CoordinateMap coordinateMap, Rectangle targetRectangle)
    {
        if (!coordinateMap.TryGetTotal(out var mapRectangle))
        {
            return coordinateMap;
        }

        var startPoint = MovementVector.GetStartPoint(targetRectangle);
        var alignedRectangle = MovementVector.Rectangle(startPoint, mapRectangle.Size);

        // The offset is the difference on each axis between the map's current start and the target
        // start. Every graphic in the map is shifted by the same amount.
        var offsetY = MovementVector.GetPrimaryValue(MovementVector.GetStartPoint(alignedRectangle)) -
                      MovementVector.GetPrimaryValue(MovementVector.GetStartPoint(mapRectangle));
        var offsetX = MovementVector.GetSecondaryValue(MovementVector.GetStartPoint(alignedRectangle)) -
                      MovementVector.GetSecondaryValue(MovementVector.GetStartPoint(mapRectangle));

        coordinateMap.Update(get =>
        {
            get.Offset(offsetX, offsetY);
            return get;
        });

        return coordinateMap;
    }

    /// <summary>
    /// Creates/Edits given coordinate map in way that all elements line up well vertically.
    /// Aligns children into one line.
    /// </summary>
    private void AlignChildrenWithTotal(IEnumerable<CoordinateMapping.CoordinateMap> lineCoordinates,
        Rectangle fullRectangle, int maxPrimaryValue)
    {
        var coordinates = fullRectangle;
        // Each item is aligned within a band whose depth is the row's tallest item, using the
        // paragraph's vertical alignment.
        coordinates.Size = MovementVector.SetPrimaryAxis(fullRectangle.Size, maxPrimaryValue);

        foreach (var coordinateMap in lineCoordinates)
        {
            // Checks if coordinate map is existant and has rectangle/not.
            if (coordinateMap is not { } || !coordinateMap.TryGetTotal(out var coordinateRectangle))
            {
                continue;
            }

            // Makes alignment on the primary axis.
            var alignedCoordinates = MovementVector.AlignChildPrimary(coordinates, coordinateRectangle,
                _config.VerticalAlignment);

            var offsetValue = MovementVector.GetPrimaryValue(alignedCoordinates.Location) -
                              MovementVector.GetPrimaryValue(coordinateRectangle.Location);

            // Offsets singular element.
            coordinateMap.Update(get => MovementVector.Offset(get, 0, offsetValue));
        }
    }

    /// <summary>
    /// Allocates child of paragraph, for inline.
    /// Needs custom allocate process, because of aligning overflowing elements with beginning of the paragraph.
    /// </summary>
    private List<CoordinateMapping.CoordinateMap> InlineAllocateChildElement(BaseConfig child,
        ref Rectangle childStartRectangle, Rectangle parentRectangle, out bool doAllocate)
    {
        // doAllocate false tells the caller to start a new row and retry. A ChildOverflowException
        // is the signal for this.
        doAllocate = true;

        // There are 2 situations: image/other is overflow the page, and text is overflowing the page.
        CoordinateMapping.CoordinateMap coordinateMap = null;
        if (child is not ContentConfig)
        {
            try
            {
                coordinateMap =
                    AllocateChildElement(child, ref childStartRectangle);
            }
            catch (ChildOverflowException)
            {
                doAllocate = false;
            }

            // On overflow this list holds a single null, which the caller replaces on retry.
            return new List<CoordinateMapping.CoordinateMap>(1) { coordinateMap };
        }

        // New text, wrap around the image. First, prepares content designer.
        var cd = OverflowAction.CreateElementDesigner(child) as ContentElementDesigner;

        cd.SetVerticalAlignment(_config.VerticalAlignment);

        // in case paragraph is nested
        if (_overflowRectangle != default(Rectangle))
        {
            cd.SetBounds(_overflowRectangle, parentRectangle);
        }

        // Does not create a page, when writing.
        try
        {
            coordinateMap = OverflowAction.MapCoordinates(child, ref childStartRectangle, cd);
        }
        catch (ChildOverflowException)
        {
            doAllocate = false;
            return new List<CoordinateMapping.CoordinateMap>();
        }

        // Finds all graphics that have type "content", which is for text.
        if (child is not ContentConfig)
        {
            return new List<CoordinateMapping.CoordinateMap>()
                { coordinateMap };
        }

        // Each text line becomes its own map, so lines can flow and wrap inside the row one by
        // one.
        var coordinateRectangle = coordinateMap.GetGraphicCoordinates(BaseElement.ElementType.CONTENT.AsLabel());
        var listOfMaps = new List<CoordinateMapping.CoordinateMap>((coordinateRectangle.Count()));

        foreach (var rectangle in coordinateRectangle)
        {
            var newMap = new CoordinateMapping.CoordinateMap();
            newMap.AddGraphic(rectangle.SectionName, rectangle);
            listOfMaps.Add(newMap);
        }

        return listOfMaps;
    }
}

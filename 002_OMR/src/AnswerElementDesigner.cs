using System.Drawing;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;

/// <summary>
/// Lays out one answer: a bubble column on the left or right of the container and the answer's
/// children in the remaining space. Only works under a VerticalChoiceBoxDesigner parent, which
/// supplies the renderer and bubble size.
/// </summary>
internal sealed class AnswerElementDesigner : ParentElementDesigner, IAnswerLayout
{
    #region Fields

    private CoordinateRectangle _bubble;

    private readonly DefaultSetter _defaultSetter;
    private readonly AnswerConfig _config;
    private BubbleSheetRenderer _processor;

    private Size _bubbleSize;

    #endregion

    #region Constructors/Destructors

    public AnswerElementDesigner(
    AnswerConfig config,
        DefaultSetter defaultSetter,
        BaseMovementVector movementVector,
        DesignDirector designDirector,
        OverflowAction overflowAction)
        : base(movementVector, designDirector, overflowAction)

    {
        _config = config;
        _defaultSetter = defaultSetter;
    }

    #endregion

    #region Methods

    internal CoordinateRectangle GetCoordinateBounds() => _bubble;

    private void UpdateBubble(CoordinateRectangle value) => _bubble = value;

    internal string GetConfigName() => _config.Name;

    private DefaultSetter GetDefaultSetter() => _defaultSetter;

    private AnswerConfig GetConfig() => _config;

    private BubbleSheetRenderer GetProcessor() => _processor;

    private void UpdateProcessor(BubbleSheetRenderer value) => _processor = value;

    private Size GetBubbleSize() => _bubbleSize;

    private void SetBubbleSize(Size value) => _bubbleSize = value;

    internal override CoordinateMap Allocate(CoordinateMap requestedSpace)
    {
        var parentDesigner = GetParent<VerticalChoiceBoxDesigner>();
        // Without a choice-box parent there is no bubble size or renderer, so nothing is allocated
        // and an empty map is returned.
        if (parentDesigner == null)
        {
            return new CoordinateMap();
        }

        Current = requestedSpace;
        UpdateProcessor(parentDesigner.GetChoiceBoxLayout());
        SetBubbleSize(parentDesigner.GetChoiceBoxSize());
        var containerArea = Current.GetMaxSize();
        var bubbleArea = Rectangle.Empty;
        var remainingArea = Rectangle.Empty;


        // If BubblePosition is neither Left nor Right, bubbleArea and remainingArea stay empty and
        // the children are laid out in an empty rectangle.
        if (GetConfig().BubblePosition == BubblePositionType.Left)
        {
            MovementVector.SubractSecondaryFromStart(
                containerArea,
                GetBubbleSize(),
                out bubbleArea,
                out remainingArea);

        }
        if (GetConfig().BubblePosition == BubblePositionType.Right)
        {
            MovementVector.SubractSecondaryFromEnd(
                containerArea,
                GetBubbleSize(),
                out bubbleArea,
                out remainingArea);
        }

        // The check comes after the bubble split but before anything is added to Current, so an
        // answer with no children contributes nothing, not even its bubble.
        if (GetConfig().Children == null || GetConfig().Children.Count == 0)
        {
            return new CoordinateMap();
        }

        var firstChild = GetConfig().Children.First();
        var bubbleSpec = BubbleSpec.FromAnswer(GetConfig(), GetBubbleSize());
        var bubbleElementCoordinates = GetProcessor().BuildLabelledColumns(bubbleArea, bubbleSpec, GetDefaultSetter().NumberFont);
        // Keeps the first bubble graphic, or null if the renderer produced none, for
        // GetCoordinateBounds.
        UpdateBubble(bubbleElementCoordinates.GetGraphicCoordinates(StringResolver.Lookup(-1098460660)).FirstOrDefault());

        // Adds 20 units of padding on the first side of the remaining area so child content does
        // not touch the bubble column.
        remainingArea = MovementVector.AddPadding(remainingArea, 20, 0, 0, 0);

        var designedChildren = new CoordinateMap();
        var itemCoordinates_question = new CoordinateMap();

        for (int index = 0; index < GetConfig().Children.Count; index++)
        {
            var child = GetConfig().Children[index];
            var contentCoordinates = AllocateChildElement(child, ref remainingArea);
            // Only the first child's coordinates are kept, because the bubble is later centred
            // against the first line of the answer and not against the whole block.
            if (index == 0)
            {
                //first character of Answer
                itemCoordinates_question = contentCoordinates;
            }

            // Children whose rectangle can't be resolved are neither added to the design nor used
            // to advance the cursor.
            if (TryGetChildRectangle(contentCoordinates, remainingArea, out var childRectangle))
            {
                MoveCursorAfterChild(ref remainingArea, childRectangle);

                designedChildren += contentCoordinates;
            }
        }

        //Find Max Sixe ALLOCATED area
        var designAreaRectangle = Rectangle.Empty;
        // Text and write-in children are measured by their own graphic entry, so the bubble lines
        // up with the visible content; .First() throws if that entry is missing.
        switch (firstChild)
        {
            case ContentConfig:
                designAreaRectangle = itemCoordinates_question.GetGraphicCoordinates(StringResolver.Lookup(-1098460570)).First().GetMaxSize();
                break;

            case WriteInConfig:
                designAreaRectangle = itemCoordinates_question.GetGraphicCoordinates(StringResolver.Lookup(-1098460549)).First().GetMaxSize();
                break;

            default:
                if (!itemCoordinates_question.TryGetTotal(out designAreaRectangle))
                {
                    //in case there were no children allocated, Designed bubble exists and we need the designed area to represent it
                    designAreaRectangle = bubbleArea;
                }
                break;
        };

        // Only the rectangle changes here; the bubble keeps the size found for bubbleArea.
        var designedBubble = OffsetRectangle(designAreaRectangle, bubbleArea, containerArea);

        bubbleElementCoordinates.Update(_ => designedBubble, false);
        Current += designedChildren;

        // Non-selectable answers still reserve the bubble space but never add the bubble to the
        // output map.
        if (GetConfig().Selectable)
            Current += bubbleElementCoordinates;

        #region Offset local function

        // int.MinValue on an offset axis means no offset was set. With both unset the bubble is
        // just centred on the primary axis against the content; otherwise each set axis is
        // measured from the start of the allowed area and each unset axis keeps its aligned value.
        Rectangle OffsetRectangle(Rectangle designArea, Rectangle designedBubble, Rectangle allowedArea)
        {
            var aligned = MovementVector.AlignChildPrimary(designArea, designedBubble, VerticalAlignment.Center);

            if (GetConfig().BubbleOffsetX == int.MinValue && GetConfig().BubbleOffsetY == int.MinValue)
                return aligned;

            var allowedPoint = MovementVector.GetStartPoint(allowedArea);
            var alignedPoint = MovementVector.GetStartPoint(aligned);
            if (GetConfig().BubbleOffsetX > int.MinValue)
            {
                allowedPoint = MovementVector.UpdateSecondaryAxis(allowedPoint, GetConfig().BubbleOffsetX);
            }
            else
            {
                allowedPoint = MovementVector.SetSecondaryAxis(allowedPoint, alignedPoint);
            }

            if (GetConfig().BubbleOffsetY > int.MinValue)
            {
                allowedPoint = MovementVector.UpdatePrimaryAxis(allowedPoint, GetConfig().BubbleOffsetY);
            }
            else
            {
                allowedPoint = MovementVector.SetPrimaryAxis(allowedPoint, alignedPoint);
            }

            return MovementVector.Rectangle(allowedPoint, designedBubble.Size);
        }

        #endregion

        return Current;
    }

    #endregion
}

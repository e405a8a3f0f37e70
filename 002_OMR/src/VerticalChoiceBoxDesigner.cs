/*
 * Lays out a vertical choice box on a template. Allocate registers an empty choice box with the
 * template creator, then places each child config in turn along the movement vector. Finally it
 * sets the box's rectangle to the total of the children's coordinate map. A renderer created in
 * Allocate reports drawn bubbles through OnBubbleBoxCreated, which adds them to the registered
 * box. For this reason the box and the handler must exist before children are allocated.
 */
using System.Drawing;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;

internal sealed class VerticalChoiceBoxDesigner : ParentElementDesigner
{
    private BubbleSheetRenderer _answerSheetTemplateData;

    private Size _answerSheetBubbleSize;

    private readonly Graphics _graphics;

    private readonly TemplateCreator _templateCreator;

    private readonly DefaultSetter _defaultSetter;

    private ImageDrawer _imageDrawer;

    private readonly VerticalChoiceBoxConfig _config;

    private BubbleGroup _parentCoord;

    private bool _choiceBoxAdded;

    internal VerticalChoiceBoxDesigner(Graphics graphics, VerticalChoiceBoxConfig config, TemplateCreator templateCreator, DefaultSetter defaultSetter, BaseMovementVector movementVector, DesignDirector designDirector, ImageDrawer imageDrawer, OverflowAction overflowAction) : base(movementVector, designDirector, overflowAction)
    {
        _config = config;
        _graphics = graphics;
        _templateCreator = templateCreator;
        _defaultSetter = defaultSetter;
        SetImageDrawer(imageDrawer);
    }

    internal BubbleSheetRenderer GetChoiceBoxLayout() => _answerSheetTemplateData;

    internal void SetChoiceBoxLayout(BubbleSheetRenderer value) => _answerSheetTemplateData = value;

    internal Size GetChoiceBoxSize() => _answerSheetBubbleSize;

    internal void SetChoiceBoxSize(Size value) => _answerSheetBubbleSize = value;

    private Graphics GetGraphics() => _graphics;

    private TemplateCreator GetTemplateCreator() => _templateCreator;

    private DefaultSetter GetDefaultSetter() => _defaultSetter;

    private ImageDrawer GetImageDrawer() => _imageDrawer;

    private void SetImageDrawer(ImageDrawer value) => _imageDrawer = value;

    private VerticalChoiceBoxConfig GetConfig() => _config;

    private BubbleGroup GetParentCoord() => _parentCoord;

    private void SetParentCoord(BubbleGroup value) => _parentCoord = value;

    private bool GetChoiceBoxAdded() => _choiceBoxAdded;

    private void SetChoiceBoxAdded(bool value) => _choiceBoxAdded = value;

    /// <summary>
    /// Allocate VerticalChoiceBox to image.
    /// </summary>
    /// <param name="priorityParent"> - parent location in higher coordinates</param>
    internal override CoordinateMap Allocate(CoordinateMap priorityParent)
    {
        // Current starts from the parent map. With no config or no children, it is returned as is
        // and no choice box is registered.
        Current = CoordinateMap.FromParent(priorityParent);
        if (GetConfig() == null || GetConfig().Children == null)
        {
            return Current;
        }

        // The first child starts TopPadding past the current maximum size, offset along the
        // movement vector.
        Rectangle childLocation = MovementVector.Offset(Current.GetMaxSize(), 0, GetConfig().TopPadding);
        // The box is registered with an empty rectangle, because its real extent is known only
        // after the children are placed.
        SetParentCoord(GetTemplateCreator().AddChoiceBox(GetConfig().Name, Rectangle.Empty, Current, GetConfig().Threshold, null));

        SetChoiceBoxLayout(new BubbleSheetRenderer(GetGraphics(), GetDefaultSetter().NumberFont, GetTemplateCreator(), MovementVector, GetDefaultSetter().BubblePen, GetDefaultSetter().BlackPen));
        // The handler is hooked up before any child is allocated, so every bubble drawn through
        // this renderer is attached to the registered box.
        GetChoiceBoxLayout().AddDrawHandler(new BubbleSheetRenderer.RecognizedBubbleHandler(OnBubbleBoxCreated));
        SetChoiceBoxSize(GetSize());
        SetChoiceBoxAdded(true);
        CoordinateMap childCoordinateMap;
        Rectangle location = childLocation;
        MovementVector.GetStartPoint(childLocation);

        foreach (BaseConfig baseConfig in GetConfig().Children)
        {
            // The location is passed by ref, so allocating a child can move it.
            childCoordinateMap = AllocateChildElement(baseConfig, ref location);
            Current += childCoordinateMap;
            // The cursor moves past a child, plus a 20-unit gap on the primary axis, only when the
            // child's real rectangle can be found. Otherwise the next child starts at the same
            // location.
            if (TryGetChildRectangle(childCoordinateMap, location, out var realCoordinates))
            {
                MoveCursorAfterChild(ref location, realCoordinates);
                AddPrimaryOffset(ref location, 20);
            }
        }

        // If the children give no total rectangle, the registered box keeps its empty rectangle.
        if (!Current.TryGetTotal(out Rectangle childrenRect))
        {
            return Current;
        }

        GetParentCoord().SetRect(childrenRect);

        return Current;
    }

    private Size GetSize()
    {
        // The method starts from a square with the default bubble diameter as its side. It passes
        // 15 to the secondary-axis update and -15 to the primary-axis update, so the result
        // depends on which axis the movement vector treats as primary.
        int size = GetDefaultSetter().BubbleDiameter;
        Size bubbleSize = new Size(size, size);
        bubbleSize = MovementVector.UpdateSecondaryAxis(bubbleSize, 15);
        bubbleSize = MovementVector.UpdatePrimaryAxis(bubbleSize, -15);

        return bubbleSize;
    }

    private void OnBubbleBoxCreated(string questionName, Rectangle bubbleBox, bool isCheckBox)
    {
        // This forwards each drawn bubble's name, box and check-box flag to the group registered
        // in Allocate.
        GetParentCoord().AddBubble(questionName, bubbleBox, isCheckBox);
    }
}

/*
 * Lays out a check-box group inside a coordinate map. The start area is split into one secondary
 * section per content child, plus one for the group name unless it is hidden. Each section gets
 * wrapped text and a bubble beside it. Drawing is deferred to callbacks: text is drawn once its
 * area passes validation, and each bubble rectangle is added to a single template check box when
 * the renderer's draw handler runs. Allocate stores the incoming map in Current and returns it
 * with the new areas added.
 */
using System.Drawing;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;

/// <inheritdoc />
internal sealed class CheckBoxDesigner : BaseElementDesigner
{
    private readonly CheckBoxConfig config;
    private readonly Graphics graphics;
    private readonly TemplateCreator templateCreator;
    private readonly DefaultSetter defaultSetter;
    private GlobalPageSettings globalSettings;

    /// <inheritdoc />
    public CheckBoxDesigner(BaseMovementVector vector, CheckBoxConfig config, Graphics graphics
        , TemplateCreator templateCreator, DefaultSetter defaultSetter, GlobalPageSettings setting)
        : base(vector)
    {
        this.config = config;
        this.graphics = graphics;
        this.templateCreator = templateCreator;
        this.defaultSetter = defaultSetter;
        this.globalSettings = setting;
    }

    private CheckBoxConfig Config() => config;

    private Graphics Graphics() => graphics;

    private TemplateCreator TemplateCreator() => templateCreator;

    private DefaultSetter DefaultSetter() => defaultSetter;


    internal override CoordinateMap Allocate(CoordinateMap Do)
    {
        Current = Do;
        Size helper;
        var start = MovementVector.GetStartCursor(Current.GetMaxSize());
        // Only ContentConfig children become rows; any other child type is skipped.
        var contents = Config().Children.Where(hlr => hlr is ContentConfig).Select(o => (ContentConfig)o).ToList();
        var count = contents.Count();
        var text = new SectionLayouter(Graphics(), DefaultSetter().TextFont, TemplateCreator(), MovementVector,
        globalSettings, null, null);

        if (!Config().HideName)
        {
            // The visible name takes a section of its own, so three content items with a shown
            // name give four sections.
            count++;
        }
        var font = TextStyle.FromCheckBoxConfig(Config()).CreateFont();
        // size is shared by the name and every row. Each wrapped text's measure is merged into it
        // through MaxPrimaryAxis, and the result sets that text area's primary axis, so later rows
        // are sized from values left by earlier ones.
        var size = MovementVector.MeasureString(Graphics(), null, font);
        var div = MovementVector.DivideIntoSecondarySections(start, count, 0);
        // One template check box is created before the rows, and every row's bubble is added to it
        // later through the draw handler.
        var box1 = TemplateCreator().AddCheckBox(Config().Name, Config().Threshold, Current, Config().Multiselect);

        if (!Config().HideName)
        {
            var box = div.FirstOrDefault();
            var nameLines = text.WrapText(Config().Name, font, box.Size, out helper);
            size = MovementVector.MaxPrimaryAxis(size, helper);
            box.Size = MovementVector.SetPrimaryAxis(box.Size, size);
            var spaceSpotName = Current.AddGraphic("CheckBoxGroup-hiddenName", box, -1);
            spaceSpotName.OnSuccessfullValidation += a =>
            {
                MovementVector.DrawLines(Graphics(), nameLines
                    , font, DefaultSetter().TextBrush
                    , a, AlignmentEnum.Center);
            };
            // Dropping the name section keeps div aligned with contents, so div[i] is the section
            // for contents[i].
            div.RemoveAt(0);
        }
        var bubbleSize = BubbleSheetRenderer.GetBubbleDiameter(Config().BubbleSize);
        // The bubble is a square whose side is the configured diameter.
        Size BubbleHelper = new Size(bubbleSize, bubbleSize);
        for (int i = 0; i < contents.Count; i++)
        {
            var sector = div[i];
            var content = contents.ElementAt(i);


            // The sector is split into a bubble-sized spot at its start and a text spot for the
            // rest.
            MovementVector.SubractSecondaryFromStart(sector, BubbleHelper, out var CheckBoxLocation, out var textSpot);
            var style = TextStyle.FromContentConfig(content);
            var lines = text.WrapText(content.Name, style.CreateFont(), textSpot.Size, out var localCoreXWidth);
            size = MovementVector.MaxPrimaryAxis(size, localCoreXWidth);
            textSpot.Size = MovementVector.SetPrimaryAxis(textSpot.Size, size);

            // The bubble is centered against the text spot.
            CheckBoxLocation = MovementVector.AlignChildPrimary(textSpot, CheckBoxLocation,
                VerticalAlignment.Center);
            var designer = new BubbleSheetRenderer(Graphics(), DefaultSetter().TextFont, TemplateCreator()
                , MovementVector, DefaultSetter().BubblePen
                , DefaultSetter().BlackPen);

            Current += designer.BuildLabelledColumns(CheckBoxLocation, BubbleSpec.FromCheckBox(Config()), DefaultSetter().TextFont);
            designer.AddDrawHandler((name, bounds, required) =>
            {
                // The registered rectangle shrinks by three pen widths and moves in by two. With a
                // pen width of 2, that is 6 pixels smaller each way, shifted 4 right and 4 down.
                CheckBoxLocation.Height -= PrecisionHelper.Int(DefaultSetter().BubblePen.Width * 3f);
                CheckBoxLocation.Width -= PrecisionHelper.Int(DefaultSetter().BubblePen.Width * 3f);
                CheckBoxLocation.Y += PrecisionHelper.Int(DefaultSetter().BubblePen.Width * 2f);
                CheckBoxLocation.X += PrecisionHelper.Int(DefaultSetter().BubblePen.Width * 2f);
                // Each bubble is registered as required and takes the content name as its value.
                box1.AddBubble(content.Name, CheckBoxLocation, true);
            });

            var spaceSpot = Current.AddGraphic("CheckBoxGroup-hiddenSpaceSpot", textSpot, -1);
            spaceSpot.OnSuccessfullValidation += a =>
            {
                MovementVector.DrawLines(Graphics(), lines, style.CreateFont(),
                    DefaultSetter().TextBrush, a, MovementVector.GetDefaultAlignment());
            };
        }
        return Current;
    }
}

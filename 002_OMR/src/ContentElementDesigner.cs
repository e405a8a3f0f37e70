/*
 * Lays out a content element's text on a coordinate map, in one of three ways: as a row of boxed
 * single-character cells, as lines wrapped inside caller-supplied bounds, or as lines wrapped from
 * the map's start cursor. Callers may set wrap bounds, cursor bounds and vertical alignment before
 * Allocate, and can read the resulting line count afterwards. Allocation only reserves rectangles
 * on the map. Actual drawing is deferred to handlers attached to each rectangle's
 * OnSuccessfullValidation event, which capture the font, brush and format they need. All
 * positioning goes through the movement vector, so primary and secondary axes follow its
 * orientation rather than fixed x and y.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ContentElementDesigner : BaseElementDesigner
{
    /// <summary>
    /// Injected collaborators. The config supplies the text and style, the Graphics is used both to
    /// measure text and to draw it later, and the DefaultSetter supplies the fallback text brush.
    /// </summary>
    private readonly ContentConfig config; private readonly Graphics graphics; private readonly TemplateCreator templateCreator; private readonly DefaultSetter defaultSetter; private readonly global::Aspose.OMR.Generation.Drawers.ImageDrawer imageDrawer;

    private GlobalPageSettings pageSettings;
    /// <summary>
    /// An empty rectangle here means no wrap bounds were set, and Allocate then picks the
    /// wrapped-text path instead of the in-bounds path.
    /// </summary>
    private Rectangle wrapBounds;
    private Rectangle cursorBounds;
    /// <summary>
    /// Holds the enum's default value unless SetVerticalAlignment is called before Allocate; it
    /// only adjusts the string format of wrapped lines, not cells.
    /// </summary>
    private Aspose.OMR.Generation.Config.Enums.VerticalAlignment verticalAlignment;
    /// <summary>
    /// Set by the two wrapped-text paths to the number of line rectangles produced. The cells path
    /// leaves it unchanged, so after a cells allocation it keeps its previous value.
    /// </summary>
    private int lineCount;

    public ContentElementDesigner(BaseMovementVector movementVector, ContentConfig config, Graphics graphics, TemplateCreator templateCreator, DefaultSetter defaultSetter, global::Aspose.OMR.Generation.Drawers.ImageDrawer imageDrawer, GlobalPageSettings pageSettings) : base(movementVector)
    {
        this.config = config; this.graphics = graphics; this.templateCreator = templateCreator; this.defaultSetter = defaultSetter; this.imageDrawer = imageDrawer;
        this.pageSettings = pageSettings;
    }
    private ContentConfig GetConfig() { return config; }
    private Graphics GetGraphics() { return graphics; }
    private TemplateCreator GetTemplateCreator() { return templateCreator; }
    private DefaultSetter GetDefaultSetter() { return defaultSetter; }
    private global::Aspose.OMR.Generation.Drawers.ImageDrawer GetImageDrawer() { return imageDrawer; }
    private Rectangle GetWrapBounds() { return wrapBounds; }
    private void SetWrapBounds(Rectangle bounds) { wrapBounds = bounds; }
    private Rectangle GetCursorBounds() { return cursorBounds; }
    private void SetCursorBounds(Rectangle bounds) { cursorBounds = bounds; }
    private Aspose.OMR.Generation.Config.Enums.VerticalAlignment GetVerticalAlignment() { return verticalAlignment; }
    private void StoreVerticalAlignment(Aspose.OMR.Generation.Config.Enums.VerticalAlignment alignment) { verticalAlignment = alignment; }
    private int ReadLineCount() { return lineCount; }
    private void SetLineCount(int count) { lineCount = count; }

    /// <summary>
    /// Must be called before Allocate to take effect, because Allocate reads the wrap bounds to
    /// choose its path.
    /// </summary>
    internal void SetBounds(Rectangle wrapBounds, Rectangle cursorBounds)
    {
        SetWrapBounds(wrapBounds); SetCursorBounds(cursorBounds);
    }
    internal void SetVerticalAlignment(Aspose.OMR.Generation.Config.Enums.VerticalAlignment alignment) { StoreVerticalAlignment(alignment); }
    internal int GetLineCount() { return ReadLineCount(); }

    /// <summary>
    /// Stores the map in Current first, because every path below works on Current rather than on
    /// the map argument. Cells content wins over any wrap bounds; otherwise non-empty wrap bounds
    /// select the in-bounds path.
    /// </summary>
    internal sealed override CoordinateMap Allocate(CoordinateMap map)
    {
        Current = map;
        if (GetConfig().ContentType == ContentType.Cells)
        { return AllocateCells(map); }
        else if (GetWrapBounds() != new Rectangle())
        { return AllocateInBounds(map); }
        else
        { return AllocateWrappedText(map); }
    }
    /// <summary>
    /// Reads Current, so when called directly Current must already hold the target map; Allocate
    /// sets it before calling here.
    /// </summary>
    internal CoordinateMap AllocateWrappedText(CoordinateMap map)
    {
        PrimaryTextContext context = new PrimaryTextContext();
        context.designer = this;
        TextStyle style = TextStyle.FromContentConfig(GetConfig());
        // The font and brush are created once and shared by every line through the context,
        // because drawing happens only when validation fires, after this method has returned.
        context.brush = style.CreateBrush(GetDefaultSetter());
        context.font = style.CreateFont();
        // The start cursor is derived from the map's maximum size and serves here both as the
        // cursor bounds and as the start cursor for wrapping.
        Rectangle cursor = MovementVector.GetStartCursor(Current.GetMaxSize());
        context.format = MovementVector.GetStringFormat(GetConfig().Alignment);
        context.format = MovementVector.UpdateStringFormat(context.format, GetVerticalAlignment());
        string[] lines; Rectangle[] lineBounds; Rectangle container; CoordinateRectangle graphic; Rectangle[] containers;
        // Returns three parallel arrays, one entry per wrapped line: the text, its measured bounds
        // and the container that bounds it. The loop below relies on them having the same length.
        MovementVector.SplitTextIntoWrappedLines(GetGraphics(), GetConfig().Name, context.font, cursor, cursor, GetWrapBounds(), pageSettings.LongWordHandling, out lines, out lineBounds, out containers);
        SetLineCount(lineBounds.Length);
        for (int index = 0; index < lines.Length; index++)
        {
            WrappedLineDrawer drawer = new WrappedLineDrawer();
            drawer.context = context;
            Rectangle bounds = lineBounds[index];
            drawer.lineText = lines[index];
            container = containers[index];

            // Each line is aligned along the secondary axis inside its own container using the
            // configured alignment, so centred text is centred per line rather than as a block.
            bounds = MovementVector.AlignChildSecondary(container, bounds, GetConfig().Alignment);
            graphic = Current.AddGraphic(StringResolver.Lookup(-1098460570), bounds, -1);
            // A new drawer per line captures that line's text, so each handler draws its own line.
            // It draws into the rectangle the map passes at validation, not into the local bounds.
            graphic.OnSuccessfullValidation += new CoordinateRectangle.Draw(drawer.DrawLine);
        }

        return Current;
    }
    /// <summary>
    /// Draws one wrapped line when its graphic is validated. It reaches the designer's private
    /// Graphics through the context, which nested classes are allowed to do.
    /// </summary>
    private sealed class WrappedLineDrawer
    {
        public string lineText; public PrimaryTextContext context;

        internal void DrawLine(Rectangle bounds)
        {
            context.designer.MovementVector.DrawString(context.designer.GetGraphics(), lineText, context.font, context.brush, bounds, context.format);
        }
    }
    /// <summary>
    /// Shared drawing state for every line of one AllocateWrappedText call.
    /// </summary>
    private sealed class PrimaryTextContext
    {
        public ContentElementDesigner designer; public Font font; public Brush brush; public StringFormat format;
    }
    private sealed class SecondaryTextContext
    {
        public ContentElementDesigner designer; public Font font; public Brush brush; public StringFormat format;
    }
    /// <summary>
    /// Same steps as AllocateWrappedText. The difference is that the stored cursor bounds, rather
    /// than the start cursor, are passed as the first area to the line splitter, together with the
    /// non-empty wrap bounds.
    /// </summary>
    private CoordinateMap AllocateInBounds(CoordinateMap map)
    {
        SecondaryTextContext context = new SecondaryTextContext();
        context.designer = this;
        if (GetConfig().ContentType == ContentType.Cells)
        { return AllocateCells(map); }
        TextStyle style = TextStyle.FromContentConfig(GetConfig());
        context.brush = style.CreateBrush(GetDefaultSetter());
        context.font = style.CreateFont();
        Rectangle cursor = MovementVector.GetStartCursor(Current.GetMaxSize());
        context.format = MovementVector.GetStringFormat(GetConfig().Alignment);
        context.format = MovementVector.UpdateStringFormat(context.format, GetVerticalAlignment());
        string[] lines; Rectangle[] lineBounds; Rectangle container; CoordinateRectangle graphic; Rectangle[] containers;
        // The outputs are used exactly as in AllocateWrappedText: parallel arrays indexed
        // together, with the line count taken from the bounds array.
        MovementVector.SplitTextIntoWrappedLines(GetGraphics(), GetConfig().Name, context.font, GetCursorBounds(), cursor, GetWrapBounds(), pageSettings.LongWordHandling, out lines, out lineBounds, out containers);
        SetLineCount(lineBounds.Length);
        for (int index = 0; index < lines.Length; index++)
        {
            SecondaryLineDrawer drawer = new SecondaryLineDrawer();
            drawer.context = context;
            Rectangle bounds = lineBounds[index];
            drawer.text = lines[index];
            container = containers[index];

            bounds = MovementVector.AlignChildSecondary(container, bounds, GetConfig().Alignment);
            graphic = Current.AddGraphic(StringResolver.Lookup(-1098460570), bounds, -1);
            graphic.OnSuccessfullValidation += new CoordinateRectangle.Draw(drawer.DrawLine);
        }

        return Current;
    }
    private sealed class SecondaryLineDrawer
    {
        public string text; public SecondaryTextContext context; internal void DrawLine(Rectangle bounds) { context.designer.MovementVector.DrawString(context.designer.GetGraphics(), text, context.font, context.brush, bounds, context.format); }
    }
    /// <summary>
    /// Lays the text out as one strip of equal character cells starting at the map's start cursor,
    /// then reserves a fixed gap after it.
    /// </summary>
    private CoordinateMap AllocateCells(CoordinateMap map)
    {
        Rectangle bounds; TextStyle style; Font font;
        Rectangle cursor = MovementVector.GetStartCursor(Current.GetMaxSize());
        style = TextStyle.FromContentConfig(GetConfig());
        Brush brush = style.CreateBrush(GetDefaultSetter()); font = style.CreateFont();
        // The measured size depends only on the character count, and the strip is then placed at
        // the cursor's location.
        bounds = MeasureCellBounds(GetConfig().Name, font); bounds.Location = cursor.Location;
        // The strip cannot wrap, so a name whose cells are wider than the cursor stops allocation
        // with InvalidConfigurationException; the message includes the name and the available
        // width.
        if (bounds.Width > cursor.Width)
        { throw new InvalidConfigurationException($"{StringResolver.Lookup(-1098461007)}{GetConfig().Name}{StringResolver.Lookup(-1098461031)}{cursor.Width}{StringResolver.Lookup(-1098460942)}"); }
        bounds = MovementVector.AlignChildSecondary(cursor, bounds, GetConfig().Alignment);
        DrawCellCharacters(GetConfig().Name, font, brush, bounds, BorderAttributes.ForCellText());
        Rectangle spacing = MovementVector.GetNextPrimary(bounds);
        // Reserves a spacing graphic right after the strip along the primary axis, with its
        // primary size forced to 20, so the next element starts 20 units further on.
        spacing.Size = MovementVector.SetPrimaryAxis(spacing.Size, 20);
        Current.AddGraphic(StringResolver.Lookup(-1098460866), spacing, -1);
        return Current;
    }
    /// <summary>
    /// Splits the strip into one section per character along the secondary axis and registers one
    /// graphic per character. Each graphic draws a border around its cell and the centred character
    /// inside it.
    /// </summary>
    private void DrawCellCharacters(string text, Font font, Brush brush, Rectangle bounds, BorderAttributes border)
    {
        BorderAttributes cellBorder = border;
        Font cellFont = font; Brush cellBrush = brush; int index;
        char[] characters = text.ToCharArray(); List<Rectangle> cells = MovementVector.DivideIntoSecondarySections(bounds, characters.Length);
        // An empty name, or a split that yields no sections, raises InvalidConfigurationException
        // instead of allocating nothing.
        if (cells == null || cells.Count == 0 || characters.Length == 0)
        { throw new InvalidConfigurationException(StringResolver.Lookup(-1098460974) + text + StringResolver.Lookup(-1098459335)); }
        // Every cell centres its character on both axes, whatever alignment the config specifies.
        StringFormat format = MovementVector.GetStringFormat(AlignmentEnum.Center);
        format = MovementVector.UpdateStringFormat(format, Aspose.OMR.Generation.Config.Enums.VerticalAlignment.Center);
        for (index = 0; index < characters.Length; index++)
        {
            string character = characters[index].ToString();
            Rectangle cell = cells[index];
            CoordinateRectangle graphic = Current.AddGraphic(StringResolver.Lookup(-1098459291), cell, -1);
            // The character and cell locals are declared inside the loop, so each closure keeps
            // its own pair. The border uses the allocated cell, while the text uses the rectangle
            // passed at validation.
            graphic.OnSuccessfullValidation += new CoordinateRectangle.Draw(drawBounds =>
            {
                BorderDrawing.DrawBorder(GetGraphics(), cell, cellBorder);
                MovementVector.DrawString(GetGraphics(), character, cellFont, cellBrush, drawBounds, format);
            });
        }
    }
    /// <summary>
    /// Builds the strip size from one measured sample string plus 20% padding on each axis. The
    /// primary size is one padded sample, and the secondary size is the padded sample times the
    /// character count.
    /// </summary>
    private Rectangle MeasureCellBounds(string text, Font font)
    {
        char[] characters = text.ToCharArray();
        Size size = MovementVector.MeasureString(GetGraphics(), StringResolver.Lookup(-1098459266), font);
        int primary = MovementVector.GetPrimaryValue(size);
        int secondary = MovementVector.GetSecondaryValue(size);
        float primaryPadding = primary * .2f;
        float secondaryPadding = secondary * .2f;
        int primarySize = PrecisionHelper.Int(primary + primaryPadding);
        // Example: a sample measuring 20 along the primary axis and 10 along the secondary, with a
        // three-character name, gives a primary size of 20 + 4 = 24 and a secondary size of (10 +
        // 2) × 3 = 36.
        int secondarySize = PrecisionHelper.Int((secondary + secondaryPadding) * characters.Length);
        Rectangle result = MovementVector.Rectangle(Point.Empty, MovementVector.Size(primarySize, secondarySize));
        return result;
    }
}

/*
 * Places a text element on a coordinate map as a stack of lines, one per line break in the text,
 * advancing along the movement vector's primary axis. Each line is measured, aligned within the
 * cursor on the secondary axis and reserved as a graphic. The actual drawing waits until the map
 * validates that graphic.
 */
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.MovementVectors;
using System.Drawing;

internal sealed class TextElementDesigner : BaseElementDesigner
{
    /// <summary>
    /// Collaborators are injected once; the Graphics is used both to measure lines now and to draw
    /// them later.
    /// </summary>
    private readonly TextConfig config; private readonly Graphics graphics; private readonly TemplateCreator templateCreator; private readonly DefaultSetter defaultSetter; private readonly global::Aspose.OMR.Generation.Drawers.ImageDrawer imageDrawer; public TextElementDesigner(BaseMovementVector movementVector, TextConfig config, Graphics graphics, TemplateCreator templateCreator, DefaultSetter defaultSetter, global::Aspose.OMR.Generation.Drawers.ImageDrawer imageDrawer) : base(movementVector) { this.config = config; this.graphics = graphics; this.templateCreator = templateCreator; this.defaultSetter = defaultSetter; this.imageDrawer = imageDrawer; }
    private TextConfig GetConfig() { return config; }
    private Graphics GetGraphics() { return graphics; }
    private TemplateCreator GetTemplateCreator() { return templateCreator; }
    private DefaultSetter GetDefaultSetter() { return defaultSetter; }
    private global::Aspose.OMR.Generation.Drawers.ImageDrawer GetImageDrawer() { return imageDrawer; }
    /// <summary>
    /// Stores the map in Current and works on it. One font and brush are created up front and
    /// shared by every line's handler, since drawing happens after this method returns.
    /// </summary>
    internal sealed override CoordinateMap Allocate(CoordinateMap map)
    {
        Current = map; int index; Rectangle bounds;
        TextStyle style = TextStyle.FromTextConfig(GetConfig());
        Font font = style.CreateFont();
        Brush brush = style.CreateBrush(GetDefaultSetter());
        Rectangle cursor = MovementVector.GetStartCursor(Current.GetMaxSize());
        string[] lines; Size size; Point start = cursor.Location;
        // RemoveEmptyEntries drops empty pieces, so blank lines and consecutive separators leave
        // no gap in the stack.
        lines = GetConfig().Name.Split(new string[] { StringResolver.Lookup(-1098460900), StringResolver.Lookup(-1098460825), StringResolver.Lookup(-1098460817) }, System.StringSplitOptions.RemoveEmptyEntries);
        for (index = 0; index < lines.Length; index++)
        {
            string line = lines[index];
            // Resets the secondary coordinate to the starting point before each line, so every
            // line begins at the same secondary position.
            cursor.Location = MovementVector.SetSecondaryAxis(cursor.Location, start);
            size = MovementVector.MeasureString(GetGraphics(), line, font);
            bounds = MovementVector.Rectangle(MovementVector.GetStartPoint(cursor), size);
            // Alignment is applied here to the bounds, which is why the handler below draws from a
            // start point with no string format.
            bounds = MovementVector.AlignChildSecondary(cursor, bounds, GetConfig().TextAlignment);
            CoordinateRectangle graphic = Current.AddGraphic(StringResolver.Lookup(-1098460140), bounds, -1);
            // Each closure captures its own line, because line is declared inside the loop.
            graphic.OnSuccessfullValidation += new CoordinateRectangle.Draw((drawBounds) => { MovementVector.DrawString(GetGraphics(), line, font, brush, MovementVector.GetStartPoint(drawBounds)); });
            // Advances by the line's measured primary extent. For example, with lines measuring 14
            // and 16, the second line starts 14 units after the first.
            cursor.Location = MovementVector.UpdatePrimaryAxis(cursor.Location, MovementVector.GetPrimaryValue(size));
        }
        return Current;
    }
}

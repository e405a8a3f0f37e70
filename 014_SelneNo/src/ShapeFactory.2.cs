/*
 * Creates layout and render elements for page building from a stored font, colour and PageBuilder.
 * Most factory methods size the new element to the given layout's content width and pass the
 * PageBuilder along. MeasureText instead measures the text into runs through the builder's
 * resources, at that width, with the current colour and font. SetStyleSource and SetCanvasContext
 * change the colour and font for later calls only.
 */
using System.Drawing;

internal sealed class ShapeFactory
{
    protected TextFont CanvasContext;

    protected ArgbColor StyleSource;

    protected PageBuilder ImageSource;

    public ShapeFactory(TextFont font, ArgbColor color, PageBuilder builder)
    {
        CanvasContext = font;
        StyleSource = color;
        ImageSource = builder;
    }

    public TextRun[] MeasureText(string text, StackLayout layout)
    {
        return ImageSource.GetResources().MeasureText(text, layout.GetContentBounds().Width, StyleSource, CanvasContext);
    }

    public StackedLayoutGroup CreateScaledElement(FloatQuad2 margins, float scale, StackLayout layout)
    {
        return new StackedLayoutGroup(layout.GetContentBounds().Width, margins, scale, ImageSource);
    }

    public ImageRenderNode CreateImageElement(Image image, FloatQuad2 margins, StackLayout layout)
    {
        return new ImageRenderNode(image, margins);
    }

    public ImageBlock CreateIndexedElement(int index, FloatQuad2 margins, StackLayout layout)
    {
        return new ImageBlock(layout.GetContentBounds().Width, margins, index, ImageSource);
    }

    /// <summary>
    /// Row elements get zero margins.
    /// </summary>
    public PositionedTextElement CreateRowElement(int index, StackLayout layout)
    {
        return new PositionedTextElement(layout.GetContentBounds().Width, FloatQuad2.Zero(), index, ImageSource);
    }

    /// <summary>
    /// The width is the element's content width divided by its index; example: a width of 300 and
    /// an index of 3 give 100.
    /// </summary>
    public FloatParameterizedNode CreateMeasuredElement(PositionedTextElement element)
    {
        return new FloatParameterizedNode(element.GetContentBounds().Width / element.GetIndex(), FloatQuad2.Zero(), ImageSource);
    }

    public SizedPageCollection CreateSizedElement(System.Drawing.SizeF size, FloatQuad2 margins)
    {
        return new SizedPageCollection(size, margins, ImageSource);
    }

    public ScaledContainer CreateOffsetElement(FloatQuad2 margins, StackLayout layout)
    {
        return new ScaledContainer(layout.GetContentBounds().Width, margins, ImageSource);
    }

    public ImageRenderNode CreateImageElement(Image image, FloatQuad2 margins)
    {
        return new ImageRenderNode(image, margins);
    }

    public EmptyVisitor CreateEmptyElement()
    {
        return new EmptyVisitor();
    }

    public void SetStyleSource(ArgbColor color)
    {
        StyleSource = color;
    }

    public void SetCanvasContext(TextFont font)
    {
        CanvasContext = font;
    }
}

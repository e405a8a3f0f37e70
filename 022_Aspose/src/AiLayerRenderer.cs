/// <summary>
/// Prepares a document element in WriteDocument and draws it later through WriteStyle or
/// WriteLayer. WriteDocument pops one item, runs its name through the converter and keeps the
/// result in colorSettings. If that result is a BinarySource, its bytes are parsed by an
/// AiStreamParser that is given the binders and writers collections. The render methods branch on
/// the runtime type of colorSettings: a ColorSourceBuilder's pipeline pixels are written into a
/// pixel target or drawn as a flipped image, and a BinarySource makes WriteLayer pop writers and
/// call each one. Both render methods do nothing until WriteDocument stores a matching object.
/// </summary>
internal sealed class AiLayerRenderer : AiObjectBase, IAiDocumentWriter
{
    /// <summary>
    /// Set only by WriteDocument. The as-cast leaves it null when the converter returns something
    /// that is not a ColorSettingsBase, and then both render methods skip all work.
    /// </summary>
    private ColorSettingsBase colorSettings;
    private int originX;
    private int originY;
    /// <summary>
    /// Both collections are handed to the parser in WriteDocument. WriteLayer later pops
    /// IAiDocumentWriter items from writers.
    /// </summary>
    private AwpCollection binders = new AwpCollection();
    private ItemListNotifier writers = new ItemListNotifier();

    public void WriteDocument(AiDocument document, AiDocumentContext context, string name, Aspose.PSD.FileFormats.Ai.AiFormatVersion version, ValueConverter converter)
    {
        // Only one item is taken, and it must be an ElementName or the cast throws
        // InvalidCastException.
        IRendererBinder[] items = document.PopRange(1);
        colorSettings = converter.Invoke(((ElementName)items[0]).GetName(), AiCommand.XObject) as ColorSettingsBase;
        BinarySource source = (object)colorSettings as BinarySource;
        if (source != null)
        {
            using (Aspose.PSD.StreamContainer container = new Aspose.PSD.StreamContainer(new System.IO.MemoryStream(source.GetData()), true))
            {
                AiStreamParser parser = new AiStreamParser(binders, writers, null, version, new LookupForwarder.ResolveCallback(source.GetLookup().Invoke));
                parser.ParseStream(container);
            }
        }
    }

    public void WriteStyle(IAttributeSetter setter)
    {
        ColorSourceBuilder builder = (object)colorSettings as ColorSourceBuilder;
        if (builder != null)
        {
            setter.GetGraphicsState().SaveState();
            // Scales by the reciprocal of the pipeline size. For example, a 4x2 pipeline gives
            // 0.25 horizontally and 0.5 vertically.
            setter.GetGraphicsState().SetMatrix(1f / builder.GetPipeline().GetWidth(), 0f, 0f, 1f / builder.GetPipeline().GetHeight(), 0f, 0f);
            Aspose.PSD.PointF origin = setter.GetOrigin();
            int left = (int)origin.X;
            int top = (int)setter.GetOrigin().Y;
            // Pixels are read row by row at width*row+column, and y counts down from top+height.
            // With top 10 and height 2, row 0 lands at y 12 and row 1 at y 11, so the rows are
            // written in reverse vertical order.
            for (int row = 0; row < builder.GetPipeline().GetHeight(); row++)
            {
                for (int column = 0; column < builder.GetPipeline().GetWidth(); column++)
                {
                    ((IPixelAccessor)setter.GetPixelTarget()).WritePixel(
                        left + column,
                        top - row + builder.GetPipeline().GetHeight(),
                        builder.GetPipeline().GetPixels()[builder.GetPipeline().GetWidth() * row + column]);
                }
            }

            setter.GetGraphicsState().ResetMatrix();
        }
    }

    public void WriteLayer(CanvasContext canvas, IGraphicsState state)
    {
        ColorSourceBuilder builder = (object)colorSettings as ColorSourceBuilder;
        if (builder != null)
        {
            canvas.ResetBrush();
            canvas.SetCoordinate(1f / builder.GetPipeline().GetWidth(), 1f / builder.GetPipeline().GetHeight(), false);
            AffineMatrix2 transform = canvas.GetTransform();
            // Keeps scale and shear but rounds the offsets to whole pixels, with ties going away
            // from zero: 2.5 becomes 3 and -2.5 becomes -3.
            canvas.SetTransform(new AffineMatrix2(
                transform.GetM11(),
                transform.GetM12(),
                transform.GetM21(),
                transform.GetM22(),
                (float)(int)System.Math.Round((double)transform.GetOffsetX(), System.MidpointRounding.AwayFromZero),
                (float)(int)System.Math.Round((double)transform.GetOffsetY(), System.MidpointRounding.AwayFromZero)));
            using (TransformedRasterImage image = new TransformedRasterImage((Aspose.PSD.RasterImage)null, builder.GetPipeline().GetWidth(), builder.GetPipeline().GetHeight()))
            {
                image.SaveArgb32Pixels(new Aspose.PSD.Rectangle(0, 0, builder.GetPipeline().GetWidth(), builder.GetPipeline().GetHeight()), builder.GetPipeline().GetPixels());
                image.RotateFlip(Aspose.PSD.RotateFlipType.RotateNoneFlipY);
                canvas.DrawImage(image, new Aspose.PSD.PointF(originX, originY), new Aspose.PSD.SizeF((float)builder.GetPipeline().GetWidth(), (float)builder.GetPipeline().GetHeight()), BlendMode2.SourceCopy, true);
            }

            canvas.ResetMatrix();
        }

        BinarySource source = (object)colorSettings as BinarySource;
        if (source != null)
        {
            writers.Clear();
            canvas.ApplyTransform(new AffineMatrix2());
            IAiDocumentWriter writer;
            // Pops until Pop returns null and passes the same canvas and state to each writer.
            while ((writer = writers.Pop()) != null)
            {
                writer.WriteLayer(canvas, state);
            }

            canvas.BeginClip();
        }
    }
}

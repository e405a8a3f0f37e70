/*
 * Inserts a DrawingML image shape that carries embedded-video data at the builder's position.
 * InsertImageFromUrl looks up the URL's host in a static provider table and requests the
 * provider's response. From that response it reads an HTML fragment and a thumbnail URL, loads the
 * thumbnail bytes and passes everything to InsertImage. InsertImage switches the document to Word
 * 2013 compatibility, builds the shape with the given position, wrapping and size, and attaches a
 * container holding the HTML in a picture extension together with the image bytes. When no bytes
 * were found, a generated 10 by 10 PNG is used instead. An unknown host or a failed request
 * produces a warning rather than an exception.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Settings;

internal sealed class ImageInserter
{
    private readonly DocumentBuilder builder;

    internal ImageInserter(DocumentBuilder builder)
    {
        this.builder = builder;
    }

    /// <summary>
    /// Built once when the type loads. It has four host keys, the first three of which share one
    /// provider string.
    /// </summary>
    private static LookupTable2<string> providers = CreateProviderTable();

    internal Shape InsertImageFromUrl(string url, RelativeHorizontalPosition horizontalPosition, double left, RelativeVerticalPosition verticalPosition, double top, double width, double height, WrapType wrapType)
    {
        string providerUrl = string.Empty;
        string thumbnailUrl = string.Empty;
        string html = string.Empty;
        byte[] imageBytes = null;
        // new Uri throws for a relative or malformed url before any lookup or warning happens.
        Uri uri = new Uri(url);
        string host = uri.Host;
        // A host missing from the table leaves providerUrl empty, which leads to the warning in
        // the else branch.
        if (providers.ContainsKey(host))
        {
            providerUrl = providers[host];
        }
        if (StringHelper.IsValid(providerUrl))
        {
            Stream stream = null;
            try
            {
                // providerUrl plus a fixed suffix serves as a format string filled with the page
                // url and a 640 by 390 size, the same size later stored in VideoEmbedData.
                stream = CultureLookup.OpenUrl(string.Format(providerUrl + StringTable2.Lookup(-2076452120), url, 640.0, 390.0));
            }
            catch (Exception exception)
            {
                // A failed request is only reported; stream stays null, so insertion continues
                // with empty html and no thumbnail.
                WarningReporter2.Warn(this.GetDocument().WarningCallback, WarningType.UnexpectedContent, WarningSource.Unknown, exception.Message);
            }
            if (stream != null)
            {
                try
                {
                    ReaderBase2 reader = new ReaderBase2(stream);
                    // Walks the response element's children: one child supplies the HTML, another
                    // the thumbnail URL, and the rest are skipped so the reader stays aligned.
                    while (reader.ReadChildElement(StringTable2.Lookup(-2076451545)))
                    {
                        string name = reader.GetLocalName();
                        if (name == StringTable2.Lookup(-2076875024))
                        {
                            html = reader.ReadText();
                        }
                        else if (name == StringTable2.Lookup(-2076451533))
                        {
                            thumbnailUrl = reader.ReadText();
                        }
                        else
                        {
                            reader.SkipToEnd();
                        }
                    }
                }
                finally
                {
                    // The stream is closed even if reading throws.
                    stream.Close();
                }
            }
        }
        else
        {
            WarningReporter2.Warn(this.GetDocument().WarningCallback, WarningType.UnexpectedContent, WarningSource.Unknown, string.Format(StringTable2.Lookup(-2076451502), host));
        }
        // Without a thumbnail URL, imageBytes stays null and CreateShapeContainer substitutes a
        // placeholder image.
        if (StringHelper.IsValid(thumbnailUrl))
        {
            imageBytes = ByteArrayHelper2.LoadResourceBytes(thumbnailUrl, this.GetDocument());
        }
        return this.InsertImage(url, html, imageBytes, horizontalPosition, left, verticalPosition, top, width, height, wrapType);
    }

    internal Shape InsertImage(string url, string html, byte[] imageBytes, RelativeHorizontalPosition horizontalPosition, double left, RelativeVerticalPosition verticalPosition, double top, double width, double height, WrapType wrapType)
    {
        // Each insertion changes the whole document's compatibility options, not just this shape.
        this.GetDocument().CompatibilityOptions.OptimizeFor(MsWordVersion.Word2013);
        ParseState3.Initialize(this.GetDocument());
        Shape shape = new Shape(this.GetDocument(), ShapeMarkupLanguage.Dml);
        shape.SetRunProperties(this.builder.GetRunProperties());
        shape.RelativeHorizontalPosition = horizontalPosition;
        shape.RelativeVerticalPosition = verticalPosition;
        shape.Left = left;
        shape.Top = top;
        shape.WrapType = wrapType;
        shape.SetShapeKind(ShapeType.Image);
        shape.SetShapeAttribute(898, url);
        // The container's fill uses the document's default fill color.
        shape.SetContainer(CreateShapeContainer(html, imageBytes, this.GetDocument().GetDefaultFillColor()));
        shape.SetSize(width, height);
        // The shape goes in at the builder's current position only after every property is set,
        // and the same instance is returned.
        this.builder.InsertNode(shape);
        return shape;
    }

    private static ShapeContainer CreateShapeContainer(string html, byte[] imageBytes, int color)
    {
        ShapeContainer container = new ShapeContainer();
        container.SetName(NameConverter.FromString(StringTable2.Lookup(-2076717074)));
        PictureShape picture = new PictureShape();
        // A new extension table is installed first so that the Add below has a table to target.
        picture.GetImageContent().SetExtensions(new LookupTable2<Extension>());
        Extension extension = new Extension(StringTable2.Lookup(-2076314250), null);
        // The HTML fragment, which is empty when no provider answered, is kept with the fixed 640
        // by 390 size used in the request.
        extension.SetData(new VideoEmbedData(html, 640.0, 390.0));
        picture.GetImageContent().GetExtensions().Add(StringTable2.Lookup(-2076314250), extension);
        // Null bytes, from a missing thumbnail or from a direct InsertImage call, are replaced so
        // the picture always has image data.
        if (imageBytes == null)
        {
            imageBytes = CreatePlaceholderImage();
        }
        picture.GetImageContent().SetImageBytes(imageBytes);
        container.SetPicture(picture);
        ShapeProperties properties = new ShapeProperties();
        properties.SetFill(new FillStyle(color, string.Empty));
        properties.SetEffects(new NoEffects());
        container.SetProperties(properties);
        return container;
    }

    private static byte[] CreatePlaceholderImage()
    {
        using (Bitmap2 bitmap = new Bitmap2(10, 10))
        {
            using (GraphicsCanvas canvas = new GraphicsCanvas(bitmap))
            {
                canvas.FillRectangle(ColorValue2.DefaultColor, 0f, 0f, 10f, 10f);
            }
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat3.Png);
                return stream.ToArray();
            }
        }
    }

    private Document GetDocument()
    {
        return this.builder.Document;
    }

    private static LookupTable2<string> CreateProviderTable()
    {
        // Assigns the static field as well as returning it, and the field initializer then stores
        // the same instance again.
        providers = new LookupTable2<string>();
        providers.Add(StringTable2.Lookup(-2076451336), StringTable2.Lookup(-2076451346));
        providers.Add(StringTable2.Lookup(-2076451839), StringTable2.Lookup(-2076451346));
        providers.Add(StringTable2.Lookup(-2076451797), StringTable2.Lookup(-2076451346));
        providers.Add(StringTable2.Lookup(-2076451804), StringTable2.Lookup(-2076451756));
        return providers;
    }
}

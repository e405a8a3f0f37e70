/*
 * Builds a FillSettings from a document stream by rendering part of an embedded drawing and
 * averaging its pixels into one color. Read checks the stream's current property collection with
 * eprv, calls cvwq with the context, and passes on to ReadFill. ReadFill needs a property equal to
 * 1 and a crop node, maps the shape bounds through an optional matrix, renders that region, and
 * stores two mode bytes and the averaged color. Resource styles go to the style applier before
 * rendering.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed partial class FillFactory
{
    private readonly IStyleApplier styleApplier;
    private readonly IServiceProvider services;

    public FillFactory(IStyleApplier styleApplier, IServiceProvider services)
    {
        this.styleApplier = styleApplier;
        this.services = services;
    }

    internal FillSettings Read(DocumentStream stream, DocumentContext5 context)
    {
        // When eprv rejects the properties, null is returned and cvwq is never called.
        if (!eprv(stream.cdvr()))
        {
            return null;
        }

        stream.cvwq(context);
        return ReadFill(stream, context);
    }

    private FillSettings ReadFill(DocumentStream stream, DocumentContext5 context)
    {
        Collection2 properties = stream.cdvr();
        if (properties.aaie(StringTable.cgza(1246953964)) != 1)
        {
            return null;
        }

        if (!properties.aaie(StringTable.cgza(1246953932), out NodeGroup crop))
        {
            return null;
        }

        AffineMatrix transform = new AffineMatrix();
        // Only the first four entries form the matrix, with zero translation. The length test asks
        // for more than four, so an array of exactly four entries leaves the default matrix in
        // place.
        if (properties.aaie(StringTable.cgza(1246956403), out NodeGroup clip) && clip.bbpd(context) is float[] x && x.Length > 4)
        {
            transform = new AffineMatrix(x[0], x[1], x[2], x[3], 0, 0);
        }

        ShapeContext shapeContext = new ShapeContext(crop, null);
        EntryInput shapeMetafile = eprv(stream, context, shapeContext);
        // The bounds are mapped through the same matrix, so the rendered region follows the
        // transform read above.
        RectangleF bounds = transform.TransformRectangle(shapeContext.cemi());
        Color color = GetAverageColor(shapeMetafile, bounds);

        FillSettings fill = new FillSettings();
        fill.dwil((ColorMode2)(byte)properties.aaie(StringTable.cgza(1246953913)));
        fill.dwil((FillKind)(byte)properties.aaie(StringTable.cgza(1246953897)));
        fill.dwil(color);

        return fill;
    }

    // Renders the given region of the metafile and returns its average color.
    private Color GetAverageColor(EntryInput metafile, RectangleF region)
    {
        // Every resource in the metafile is passed to the style applier before the page region is
        // rendered.
        foreach (Resource resource in metafile.becb())
        {
            styleApplier.SetStyle(resource);
        }

        // The region is rendered at 96. The stream and the bitmap are both disposed once the
        // average color has been read.
        using (MemoryStream stream = new DocumentConverter().RenderPageRegion(metafile, region, 96))
        {
            using (Bitmap2 bitmap = new Bitmap2(stream))
            {
                return DominantColors.AverageColor(bitmap);
            }
        }
    }
}

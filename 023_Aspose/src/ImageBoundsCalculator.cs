/*
 * Works out a document's bounds as a BoundsResult. A header frame from lqj() with both sides
 * non-zero is converted to pixels directly. Otherwise ComputeBounds plays the records onto a
 * scratch bitmap and joins the device rectangles the renderers report. The result it returns
 * depends on three things: whether any area was reported, whether an EmfContext table exists, and
 * whether the union is empty.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

internal sealed class ImageBoundsCalculator
{
    private DocumentRecord document;
    private BoundsResult bounds;
    /// <summary>
    /// Read once from source.jqx() in the constructor and used as the scratch bitmap size, so both
    /// sides must be positive or the Bitmap constructor throws.
    /// </summary>
    private Size canvasSize;

    public ImageBoundsCalculator(DocumentRecord document, FontSource source)
    {
        this.document = document;
        canvasSize = source.jqx();
    }

    public BoundsResult GetBounds()
    {
        // Only ComputeBounds results are cached in bounds; the non-empty frame path builds a fresh
        // result on each call and leaves bounds null.
        if (bounds == null)
        {
            if (document.lqj() != null)
            {
                Rectangle frame = document.lqj().lxi().msa();
                if (frame.Width == 0 || frame.Height == 0)
                {
                    bounds = ComputeBounds();
                }
                else
                {
                    int width = (int)Math.Round(ToPixels(frame.Width));
                    int height = (int)Math.Round(ToPixels(frame.Height));
                    return new BoundsResult(frame, new Rectangle(0, 0, width, height));
                }
            }
            else
            {
                bounds = ComputeBounds();
            }
        }
        return bounds;
    }

    private float ToPixels(int value)
    {
        // Division runs before multiplication: 1440 with qOiFv() at 1440 gives 96.
        return value / ((ProfileWriter)document).qOiFv() * 96f;
    }

    private BoundsResult ComputeBounds()
    {
        DrawOptions graphicsContext = new DrawOptions(((ImageSource)document).DOiFd() == MetafileType.WmfPlaceable);
        IntRect2 innerClipper = new IntRect2();
        using (Bitmap bitmap = new Bitmap(canvasSize.Width, canvasSize.Height))
        {
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Before any record plays, the context gets an object table sized by
                // document.d().v(), anisotropic mapping, and v() set to the whole bitmap and
                // copied through d().
                graphicsContext.d(new object[(int)document.d().v()]);
                graphicsContext.d(MetafileRecordType.MM_ANISOTROPIC);
                graphicsContext.v(new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                graphicsContext.d(graphicsContext.v());
                foreach (RecordBase4 record in ((ImageSource)document).d())
                {
                    // The renderer registered for lta() draws the record and returns the area it
                    // touched; when njl() is true, that area is clipped to mml(), projected and
                    // unioned into innerClipper.
                    IntRect2 playBounds = RendererRegistry.d(record.lta()).uU0iFd(record, graphics, graphicsContext);
                    if (playBounds.njl())
                    {
                        Rectangle device = playBounds.d();
                        device.Intersect(graphicsContext.mml());
                        if (innerClipper.njl())
                        {
                            innerClipper.d(Rectangle.Union(ProjectToDevice(device, graphics, graphicsContext), innerClipper.d()));
                        }
                        else
                        {
                            innerClipper = new IntRect2(ProjectToDevice(device, graphics, graphicsContext));
                        }
                    }
                    // A record whose lta() is 0 is still drawn, but playback stops after it.
                    if (record.lta() == 0)
                    {
                        break;
                    }
                }
                EmfContext[] iceTable = document.lqm();
                bool icmMode = false;
                int maxWidth = 0;
                int maxHeight = 0;
                if (iceTable.Length != 0)
                {
                    icmMode = true;
                    foreach (EmfContext el in iceTable)
                    {
                        maxWidth = Math.Max(maxWidth, el.GetByteCount());
                        maxHeight = Math.Max(maxHeight, el.GetTagCount());
                    }
                }
                Rectangle dimensions = graphicsContext.mlc();
                // Negative extents are flipped over the same span: X 100 with Width -40 becomes X
                // 60, Width 40.
                if (dimensions.Width < 0)
                {
                    dimensions.X += dimensions.Width;
                    dimensions.Width = -dimensions.Width;
                }
                if (dimensions.Height < 0)
                {
                    dimensions.Y += dimensions.Height;
                    dimensions.Height = -dimensions.Height;
                }
                // The checks run in order: no reported area gives 2 by 2, an EmfContext table
                // gives the maxima, and a non-empty union is passed with v().
                if (innerClipper.njl() == false)
                {
                    return new BoundsResult(Rectangle.Round(dimensions), new Rectangle(0, 0, 2, 2));
                }
                if (icmMode)
                {
                    return new BoundsResult(Rectangle.Round(dimensions), new Rectangle(0, 0, maxWidth, maxHeight));
                }
                if (innerClipper.d() != Rectangle.Empty)
                {
                    return new BoundsResult(dimensions, dimensions, graphicsContext.v(), innerClipper.d());
                }
                return new BoundsResult(dimensions, graphicsContext.v());
            }
        }
    }

    /// <summary>
    /// The result is the bounding box after the options.B() matrix: a scale of 2 turns (0,0,10,10)
    /// into (0,0,20,20).
    /// </summary>
    private Rectangle ProjectToDevice(Rectangle rectangle, Graphics graphics, DrawOptions options)
    {
        using (Region region = new Region(rectangle))
        {
            region.Transform(options.B());
            return Rectangle.Round(region.GetBounds(graphics));
        }
    }
}

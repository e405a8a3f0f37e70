/*
 * Renders builders through the base XML writer, enlz, handing style names, cluster rendering and
 * shape state to an optional ITextLayout when one is supplied. RenderDocument opens a root
 * element, writes a style sheet when cxmy allows it, and passes each builder to a WidthCalculator
 * according to the export mode. It then flushes the unit converter, writes the cached image
 * payloads by index and writes one path definition per brushKeys entry before closing the root.
 * Each image and crop pair is resized once and cached, so repeated references reuse the same
 * payload label.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ZenbeMex;
using ZenbeMex.Shaping;

internal sealed class ImageRenderer2 : vhl
{
    readonly mvv options;
    readonly ImageSizeCache sizeCache;
    KeyedByteStore shapeState;
    readonly ITextLayout layout;
    readonly OrderedLookup<TextRunProperties> textRunKeys;
    readonly OrderedLookup<Brush4> brushKeys;
    UnitConverter3 unitConverter;
    /// <summary>
    /// Keyed by image bytes plus crop. GetCachedImage fills it, and RenderDocument writes it out by
    /// index near the end.
    /// </summary>
    readonly CacheMap<EncryptedPayloadWriter> payloadCache = new CacheMap<EncryptedPayloadWriter>();

    internal ImageRenderer2(XmlDocumentWriter writer, mvv renderOptions, ITextLayout textLayout, ImageSizeCache imageSizeCache)
        : base(writer, renderOptions, DiagnosticCode.Xaml)
    {
        options = renderOptions;
        layout = textLayout;
        sizeCache = imageSizeCache;
        textRunKeys = new OrderedLookup<TextRunProperties>(this, JobStatus.TextStyle);
        brushKeys = new OrderedLookup<Brush4>(this, JobStatus.Brush);
    }

    public override string ResolveStyleName(LevelKind level, JobStatus status)
    {
        if (layout == null)
        {
            return base.ResolveStyleName(level, status);
        }

        return layout.ResolveStyleName(level, status);
    }

    /// <summary>
    /// With a layout, the layout does all the work. Otherwise, cxmy passes the clusters to base;
    /// failing that, Simple or Extended mode calls base with null clusters, and any other mode
    /// renders nothing.
    /// </summary>
    public override void RenderClusters(string text, FontRun run, bool flag, Cluster[] clusters)
    {
        if (layout != null)
        {
            layout.RenderClusters(text, run, flag, clusters);
            return;
        }

        if (GetOptions().cxmy())
        {
            base.RenderClusters(text, run, flag, clusters);
            return;
        }

        if (GetOptions().cxmr() == ExportMode2.Simple || GetOptions().cxmr() == ExportMode2.Extended)
        {
            base.RenderClusters(text, run, flag, null);
        }
    }

    internal override void RenderDocument()
    {
        enlz().WriteStartElement(StringTable.cgza(1247207499));
        int i;
        Builder[] builders = enmd();
        // The style sheet needs cxmy set and at least one builder.
        if (GetOptions().cxmy() && builders.Length != 0)
        {
            WriteStyleSheet(builders);
        }

        WidthCalculator calculator = new WidthCalculator(this, null);
        foreach (Builder builder in builders)
        {
            Process(calculator, builder);
        }

        // Runs after every builder is processed; the getter creates the converter here if no
        // earlier GetWriterText call did.
        GetUnitConverter().cwcy();
        if (payloadCache.bzwr() > 0)
        {
            for (i = 0; i < payloadCache.bzwr(); i++)
            {
                payloadCache.bzwk(i).WriteEncrypted();
            }
        }

        // Brush paths come last, after the image payloads and still inside the root element.
        WritePathDefinitions();
        enlz().EndElement();
    }

    internal override string GetKeyString(TextRunProperties properties)
    {
        return textRunKeys.fbzw(properties);
    }

    /// <summary>
    /// Brushes failing EmptinessChecks.HasValue get null. Others get their key from brushKeys, the
    /// lookup that WritePathDefinitions enumerates.
    /// </summary>
    internal string GetFontName(Brush4 brush)
    {
        if (EmptinessChecks.HasValue(brush))
        {
            return brushKeys.fbzw(brush);
        }

        return null;
    }

    internal string GetWriterText(AnchorResult anchor)
    {
        return GetUnitConverter().cwcy(anchor);
    }

    /// <summary>
    /// Starts from the decoded image size and crops that rectangle when crop is given. Then, if a
    /// size cache exists and its cached height exceeds cxmv, both dimensions are rescaled through
    /// UnitConverter4.dorp with that height and cxmv.
    /// </summary>
    internal Size ComputeImageSize(byte[] image, CropMargins crop)
    {
        Size size = ByteTransform.abon(image).evvp();
        if (crop != null)
        {
            Rectangle bounds = new Rectangle(Point.Empty, size);
            size = crop.CropRect(bounds).Size;
        }

        if (GetImageFilter() != null)
        {
            double height = GetImageFilter().GetCachedHeight(image, crop);
            if (height > GetOptions().cxmv())
            {
                size = new Size(UnitConverter4.dorp((double)size.Width, height, (double)GetOptions().cxmv()), UnitConverter4.dorp((double)size.Height, height, (double)GetOptions().cxmv()));
            }
        }

        return size;
    }

    internal mvv GetOptions()
    {
        return options;
    }

    /// <summary>
    /// On a miss, this resizes through enma within the cxmv limit, names the payload from the Id
    /// and Path image style names, and caches it. The key ignores size, so later calls for the same
    /// image and crop return the first label whatever size they pass.
    /// </summary>
    protected override string GetCachedImage(byte[] image, CropMargins crop, Size size)
    {
        EncryptedPayloadWriter payload = payloadCache.bzwj(image, crop);
        if (payload == null)
        {
            byte[] resized = enma().ResizeImage(image, crop, size, GetOptions().cxmv());
            string name = ResolveStyleName(LevelKind.Id, JobStatus.Image);
            string path = ResolveStyleName(LevelKind.Path, JobStatus.Image);
            payload = new EncryptedPayloadWriter(name, path, resized, this);
            payloadCache.bzwl(image, crop, payload);
        }

        return payload.GetLabel();
    }

    protected override ImageOptimizer CreateContext()
    {
        return new cle(enlx().dqwe(), enmc(), DiagnosticCode.Xaml);
    }

    /// <summary>
    /// Writes nothing when no brushes were collected. One PathDataWriter is shared across all
    /// entries, and each entry yields an outer element holding the key and an inner element holding
    /// the converted path plus one fixed attribute.
    /// </summary>
    void WritePathDefinitions()
    {
        if (brushKeys.GetCount() <= 0)
        {
            return;
        }

        PathDataWriter pathWriter = new PathDataWriter(true);
        foreach (System.Collections.Generic.KeyValuePair<string, Brush4> entry in brushKeys)
        {
            string key;
            Brush4 brush;
            key = entry.Key;
            brush = entry.Value;
            enlz().WriteStartElement(StringTable.cgza(1247208205));
            enlz().WriteAttribute(StringTable.cgza(1247139446), key);
            enlz().WriteStartElement(StringTable.cgza(1247105220));
            enlz().WriteAttribute(StringTable.cgza(1247024257), pathWriter.ConvertPath(brush));
            enlz().WriteAttribute(StringTable.cgza(1247207488), StringTable.cgza(1247207708));
            enlz().EndElement();
            enlz().EndElement();
        }
    }

    void WriteStyleSheet(Builder[] builders)
    {
        awq buffer = new awq(GetOptions().dqwc());
        lid styleWriter = new lid(this, GetOptions().cxmx(), GetOptions().cxmw(), false);
        styleWriter.cokn(builders, buffer);
        enlz().WriteStartElement(StringTable.cgza(1247103895));
        enlz().WriteAttribute(StringTable.cgza(1247136171), StringTable.cgza(1247103875));
        enlz().WriteCData(buffer.ToString());
        enlz().EndElement();
    }

    /// <summary>
    /// Modes other than Simple and Extended leave the builder unprocessed.
    /// </summary>
    void Process(WidthCalculator calculator, Builder builder)
    {
        switch (GetOptions().cxmr())
        {
        case ExportMode2.Simple:
            calculator.ejca(builder);
            break;
        case ExportMode2.Extended:
            calculator.ejcb(builder);
            break;
        }
    }

    UnitConverter3 GetUnitConverter()
    {
        if (unitConverter == null)
        {
            unitConverter = new UnitConverter3(this, enlz());
        }

        return unitConverter;
    }

    /// <summary>
    /// The layout's store takes precedence; otherwise a local store is created on first call and
    /// then reused.
    /// </summary>
    internal KeyedByteStore GetShapeState()
    {
        if (layout != null)
        {
            return layout.GetLayout();
        }
        if (shapeState == null)
        {
            shapeState = new KeyedByteStore();
        }

        return shapeState;
    }

    public ImageSizeCache GetImageFilter()
    {
        return sizeCache;
    }
}

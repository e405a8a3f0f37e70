/*
 * Holds assorted format helpers: two list records that read a page header and then their records,
 * a color descriptor that maps only its own kind, a miter line style, an embedded-image reader, a
 * STEP file header handler, and factories that each create one IFC entity or type.
 * BitmapImageReader tries two decoders on the same stream and keeps the first image that succeeds.
 * AttributeHandler recognises the ISO-10303-21 markers and records text from its single child
 * reader in the document held by its context.
 */
using System;
using System.IO;
using System.Text;

#region Parser

internal sealed class PrimaryListRecord : RecordBase6
{
    /// <summary>
    /// The header read at the start of Parse is passed on to RecordReader7 and steers how the items
    /// are read.
    /// </summary>
    private FlaggedRecord page;

    public ColorTable2[] items;

    #region Properties
    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage() => this.page;
    private void SetPage(FlaggedRecord value) { this.page = value; }
    #endregion

    public PrimaryListRecord Parse(BinaryReader stream)
    {
        // The header has to be read before the records because it is the input that ReadRecords
        // needs.
        this.SetPage(new FlaggedRecord().ReadFrom(stream));

        // The result replaces any items from an earlier Parse; Parse returns this instance so
        // calls can be chained.
        this.items = RecordReader7.ReadRecords(stream, this.GetPage(), false);

        return this;
    }
}

#endregion
#region Parser

internal sealed class SecondaryListRecord : RecordBase6
{
    private FlaggedRecord page;

    public ColorTable2[] items;

    #region Properties
    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage() => this.page;
    private void SetPage(FlaggedRecord value) { this.page = value; }
    #endregion

    public SecondaryListRecord Parse(BinaryReader stream)
    {
        // Same sequence as PrimaryListRecord: header first, then the records read against it.
        this.SetPage(new FlaggedRecord().ReadFrom(stream));

        this.items = RecordReader7.ReadRecords(stream, this.GetPage(), false);

        return this;
    }
}

#endregion
#region Mapping Table

internal sealed partial class ColorValue5 : TypeDescriptor3
{
    /// <summary>
    /// The base receives the index, and the components start at 255, 255, 255.
    /// </summary>
    internal ColorValue5(int colorIndex)
        : base(colorIndex)
    {
        this.SetComponents(255, 255, 255);
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetKind() => 0;

    /// <summary>
    /// Maps a value only when colorIndex equals this kind, 0. For example, colorIndex 3 returns
    /// false with a null result, while colorIndex 0 with argbValue 7 returns a new ColorValue5
    /// built from 7.
    /// </summary>
    protected override bool TryMapColor(int colorIndex, int argbValue, out TypeDescriptor3 mappedColor)
    {
        mappedColor = null;

        if (colorIndex != this.GetKind())
        {
            return false;
        }

        mappedColor = new ColorValue5(argbValue);

        return true;
    }

    /// <summary>
    /// Copies the three components and the weight into the new instance instead of going through
    /// the index constructor, so the copy keeps any changed components.
    /// </summary>
    internal override TypeDescriptor3 Clone()
    {
        return new ColorValue5(this.componentOne, this.componentTwo, this.componentThree, this.weight);
    }
}

#endregion
#region Line Style

internal sealed class MiterLineStyle : ItemResolverBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetWeight() => 1;

    [System.Runtime.CompilerServices.SpecialName]
    internal override LineJoinStyle GetTypeTag() => LineJoinStyle.Miter;
}

#endregion
#region Embedded Images Handler

/// <summary>
/// Decodes an embedded image by trying a canvas loader first and a raster loader second, keeping
/// the decoded image in a field.
/// </summary>
internal sealed class BitmapImageReader
{
    private readonly Stream stream;
    private ZenviNor.FileFormats.Bitmap.BitmapImage image;

    public BitmapImageReader(Stream stream)
    {
        this.stream = stream;
    }

    /// <summary>
    /// Returns null when both decoders fail to produce an image.
    /// </summary>
    public ZenviNor.FileFormats.Bitmap.BitmapImage ReadImage()
    {
        // TryRaster runs only when TryReadCanvas fails; a seekable stream is rewound between them,
        // so the second attempt starts where the first began.
        long start = this.stream.CanSeek ? this.stream.Position : 0;

        if (this.TryReadCanvas())
        {
            return this.image;
        }

        if (this.stream.CanSeek)
        {
            this.stream.Position = start;
        }

        if (this.TryReadRaster())
        {
            return this.image;
        }

        return null;
    }

    /// <summary>
    /// Loads a canvas and copies the pixels of its full bounds into a new BitmapImage. Any
    /// exception clears the image and returns false.
    /// </summary>
    private bool TryReadCanvas()
    {
        try
        {
            RasterCanvas canvas = (RasterCanvas)(object)CadRasterImage2.Load(this.stream);

            if (canvas == null)
            {
                // A null canvas counts as success only if an image is already stored from an
                // earlier call.
                return this.image != null;
            }

            this.image = new ZenviNor.FileFormats.Bitmap.BitmapImage(canvas.GetWidth(), canvas.GetHeight());

            int[] numArray = canvas.ReadPixels(canvas.GetBounds());

            this.image.SetPixelData(numArray);

            return true;
        }
        catch
        {
            // Clearing the image here keeps a half-built image from this attempt from passing the
            // null check in TryReadRaster.
            this.image = null;
        }

        return false;
    }

    /// <summary>
    /// Locks the raster as read-only 32-bit ARGB and copies width times height ints one after
    /// another, starting at the locked handle.
    /// </summary>
    private unsafe bool TryReadRaster()
    {
        try
        {
            RasterImage3 raster = (RasterImage3)(object)Canvas2.OpenStream(this.stream);

            if (raster == null)
            {
                return this.image != null;
            }

            this.image = new ZenviNor.FileFormats.Bitmap.BitmapImage(raster.GetWidth(), raster.GetHeight());

            // For example, a 4 by 3 raster gives 12 ints.
            int[] data = new int[raster.GetWidth() * raster.GetHeight()];

            IndexRecord2 bdw;

            IntRectangle imageRect = new IntRectangle(0, 0, raster.GetWidth(), raster.GetHeight());

            bdw = raster.LockBits(imageRect, LockMode.ReadOnly, PixelFormat3.Format32bppArgb);

            int* scan0 = (int*)(void*)(IntPtr)bdw.Handle();

            for (int i = 0; i < data.Length; i++)
            {
                data[i] = scan0[i];
            }

            // The bits are unlocked only after every pixel has been copied into the managed array.
            raster.UnlockBits(bdw);

            this.image.SetPixelData(data);

            return true;
        }
        catch
        {
        }

        return false;
    }
}

#endregion

#region Header Handler
/// <summary>
/// Detects a STEP exchange file by its "ISO-10303-21;" header. It registers the end marker and
/// section names as prefixes and installs one AsciiTextReader bound to this handler as its only
/// child.
/// </summary>
internal sealed class AttributeHandler : SafeInvoker
{
    private DocumentHolder context;

    public AttributeHandler(BufferSettings config, SafeInvoker provider)
        : base(config, provider)
    {
        this.headers = new[]
        {
            Encoding.ASCII.GetBytes("ISO-10303-21;")
        };

        this.prefixes = new[]
        {
            Encoding.ASCII.GetBytes("END-ISO-10303-21;"),
            Encoding.ASCII.GetBytes("FILE_DESCRIPTION"),
            Encoding.ASCII.GetBytes("FILE_SCHEMA")
        };

        PatternNode[] array = new PatternNode[1];

        PatternNode[] providerTags = array;
        // The child receives this handler, and its text comes back through Notify.
        providerTags[0] = new AsciiTextReader(config, this);

        this.SetChildren(providerTags);
    }

    #region Properties

    public DocumentHolder Context() => this.context;

    public void SetContext(DocumentHolder value) { this.context = value; }

    #endregion

    #region Public Methods

    /// <summary>
    /// A new DocumentHolder is created before the base reset. Notify reads Context() without a null
    /// check, so ResetState or SetContext must run before any text arrives.
    /// </summary>
    public override void ResetState()
    {
        this.context = new DocumentHolder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int position)
    {
        base.AdvanceIndex(position);
    }

    /// <summary>
    /// Text from an AsciiTextReader is added to the document as a pair of kind IFCINTEGER. Every
    /// tag, whether or not it is a reader, is then passed on to the base.
    /// </summary>
    public override void Notify(object tag)
    {
        AsciiTextReader reader = tag as AsciiTextReader;
        if (reader != null)
        {
            NameValuePair pair = new NameValuePair();
            pair.SetValue(reader.GetText());
            pair.SetKind(RecordKind6.IFCINTEGER);
            this.Context().GetDocument().Add(pair);
        }

        base.Notify(tag);
    }

    #endregion
}

#endregion
#region Converters

/// <summary>
/// Every call returns a new entity instance. The factories below follow the same pattern for other
/// IFC2X3, IFC4 and IFC4X3 entities.
/// </summary>
internal sealed class DistributionControlElementFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDistributionControlElement2X3();
}

#endregion
#region Converters

internal sealed class ProtectiveDeviceTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProtectiveDeviceType2X3();
}

#endregion
#region Converters

internal sealed class StructuralLoadWarpingFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralLoadSingleForceWarping4X3();
}

#endregion

#region ModulusOfRotationalSubgradeReactionMeasure 
/// <summary>
/// Type providers work the same way, returning a new IFC type instance on every call.
/// </summary>
internal sealed class RotationalSubgradeReactionFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcModulusOfRotationalSubgradeReactionMeasure4X3();
}
#endregion 

#region HeatFluxDensityMeasure 
internal sealed class HeatFluxDensityFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcHeatFluxDensityMeasure4();
}
#endregion 

#region Converters

internal sealed class PropertyReferenceValueFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPropertyReferenceValue4();
}

#endregion
#region Converters

internal sealed class DocumentInformationFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDocumentInformation4();
}

#endregion

#region PositiveRatioMeasure 
internal sealed class PositiveRatioMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveRatioMeasure4();
}
#endregion 

#region ModulusOfTranslationalSubgradeReactionSelect 
internal sealed class TranslationalSubgradeSelectFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcModulusOfTranslationalSubgradeReactionSelect4();
}
#endregion 

#region HeatingValueMeasure 
internal sealed class HeatingValueMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcHeatingValueMeasure4();
}
#endregion 

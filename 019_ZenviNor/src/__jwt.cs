using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Collada.FileParser.Elements;

internal sealed class MaterialBindingHolder : ElementHolder, IPayloadHolder, IBindMaterialHolder
{
    private Matrix4 content;

    private BindMaterial bindMaterial;

    /// <summary>
    /// the reference name
    /// </summary>
    /// <value>The reference.</value>
    public Matrix4 GetContent()
    {
        return this.content;
    }

    /// <summary>
    /// the reference name
    /// </summary>
    /// <value>The reference.</value>
    public void SetContent(Matrix4 value)
    {
        this.content = value;
    }

    /// <summary>
    /// the bind_material element name
    /// </summary>
    /// <value>The bind_material.</value>
    public BindMaterial GetBindMaterial()
    {
        return this.bindMaterial;
    }

    /// <summary>
    /// the bind_material element name
    /// </summary>
    /// <value>The bind_material.</value>
    public void SetBindMaterial(BindMaterial value)
    {
        this.bindMaterial = value;
    }

    internal override ColladaReaderBase CreateHandler()
    {
        return new SplineConverter();
    }
}
/// <summary>
/// The AcDbDictionaryWithDefaultData
/// </summary>
internal class DictionaryDefaultsUpdater : CadDictionaryHandler
{
    protected override void OnReadReactors()
    {
        this.GetDictionary().CloningFlag = this.ReadShort();
        this.GetDictionary().HardOwnerFlag = this.ReadByteValue();
    }
}
/// <summary>
/// AcDbPersSubentManager Data
/// </summary>
internal class PersSubentManagerRecord : CadObjectRecord3
{
    /// <summary>
    /// AcDbPersSubentManager object instance
    /// </summary>
    private readonly CadAcDbPersSubentManager manager;

    /// <summary>
    /// For WriteOnly
    /// External reference ModelSpaceID/PaperSpaceID list
    /// </summary>
    private List<HandleEntry> ownerReferences;

    /// <summary>
    /// initialize context instance
    /// </summary>
    /// <param name="context">Current dwg object context</param>
    /// <param name="entity">AcDbPersSubentManager object instance</param>
    /// <param name="acDbEntityData">acDbEntityData instance</param>
    public PersSubentManagerRecord(BitWriter5 context, CadAcDbPersSubentManager entity, DimensionData acDbEntityData) : base(AcDbObjectType.ACDBPERSSUBENTMANAGER, acDbEntityData)
    {
        this.SetBuffer(context);
        this.manager = entity;
        this.SetOwnerReferences(new List<HandleEntry>());
    }

    /// <summary>
    /// Write to dwg file
    /// </summary>
    public override void Close()
    {
        this.WriteXData(this.manager.XdataContainer);
        this.GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
        this.WriteInteger(this.manager.Numreactors);
        this.GetObjectReader().__n235b4e91d08112807962a08f(true);
        this.GetObjectReader().__ne7c4a80647f50e22ac669485(this.manager.StorageFlag);
        foreach (var attr in this.manager.Attribute90List)
        {
            this.WriteInteger(attr);
        }
        this.OnInitialize();
    }

    /// <summary>
    /// To Fill object with collected information.
    /// </summary>
    /// <param name="content">Current task context</param>
    public override void CollectReferences(ItemCollection12 content)
    {
        if (!string.IsNullOrEmpty(this.manager.SoftOwner))
        {
            var v = Convert.ToInt64(this.manager.SoftOwner, 16);
            var r = new HandleEntry();
            r.SetCode(4);
            r.SetIndex(this.CountSignificantBytes(v));
            r.SetHandle(v);
            this.GetOwnerReferences().Add(r);
            if (this.manager.Numreactors > 0)
            {
                this.GetOwnerReferences().Add(r);
            }
        }
    }

    /// <summary>
    /// For WriteOnly
    /// External reference ModelSpaceID/PaperSpaceID list
    /// </summary>
    protected List<HandleEntry> GetOwnerReferences()
    {
        return this.ownerReferences;
    }

    /// <summary>
    /// For WriteOnly
    /// External reference ModelSpaceID/PaperSpaceID list
    /// </summary>
    /// <param name="value"></param>
    protected void SetOwnerReferences(List<HandleEntry> value)
    {
        this.ownerReferences = value;
    }

    /// <summary>
    /// Write to dwg file
    /// </summary>
    protected override void OnInitialize()
    {
        foreach (var attr in this.GetOwnerReferences())
        {
            this.__n93c0563273cdad678246dfe8(attr);
        }
    }
}
/// <summary>
/// The DictionaryData
/// </summary>
internal sealed class ReactorCountWriter : MLineStyleRecord
{
    /// <summary>
    /// Write Data Stream Specific
    /// </summary>
    protected override void WriteExtensionData()
    {
        this.WriteInt64(0L);
    }
}
internal sealed class ObjectHandleTable
{
    private IndexSet2 indices;

    private List<EntityGroup> groups;

    public ObjectHandleTable()
    {
        this.indices = new IndexSet2();
        this.groups = new List<EntityGroup>();
    }

    public IndexSet2 GetIndices()
    {
        return this.indices;
    }

    public List<EntityGroup> GetGroups()
    {
        return this.groups;
    }
}
internal sealed class CadDictionaryWriter : EntityWriter4
{
    /// <summary>
    /// Writes the value held by the record.
    /// </summary>
    /// <param name="data">The record to write.</param>
    /// <param name="stream">The output stream</param>
    /// <returns>Is success.</returns>
    internal override bool WriteContent(ShapeRecord5 data, Stream stream)
    {
        var c = (UShortHolder)data;
        var w = new BinaryWriter(stream);
        w.Write(c.GetValue());
        return true;
    }
}
/// <summary>
/// The ObjectDataType implementation as internal graphics bitmap
/// </summary>
internal sealed class BitmapDataRecord : CodecBase2
{
    /// <summary>
    /// field is a internal ImageDataType
    /// </summary>
    private CodecBase2 innerData;

    /// <summary>
    /// The height of the image in pixels.
    /// </summary>
    private int height;

    /// <summary>
    /// Pixel format
    /// </summary>
    private PixelFormat5 pixelFormat;

    /// <summary>
    /// Specifies the number of bits per RGB component of the image (actually, per pixel).
    /// </summary>
    private int bitsPerPixel;

    /// <summary>
    /// BitmapDataType
    /// </summary>
    private BitmapDataType dataType;

    /// <summary>
    /// The width of the image in pixels.
    /// </summary>
    private int width;

    /// <summary>
    /// field is a internal ImageDataType
    /// </summary>
    /// <value> field is a internal ImageDataType </value>
    internal CodecBase2 GetInnerData()
    {
        return this.innerData;
    }

    /// <summary>
    /// field is a internal ImageDataType
    /// </summary>
    /// <value> field is a internal ImageDataType </value>
    internal void SetInnerData(CodecBase2 value)
    {
        this.innerData = value;
    }

    /// <summary>
    /// The height of the image in pixels.
    /// </summary>
    /// <value> The height of the image in pixels. </value>
    internal int GetHeight()
    {
        return this.height;
    }

    /// <summary>
    /// The height of the image in pixels.
    /// </summary>
    /// <value> The height of the image in pixels. </value>
    internal void SetHeight(int value)
    {
        this.height = value;
    }

    /// <summary>
    /// Pixel format
    /// </summary>
    /// <value> Pixel format </value>
    internal PixelFormat5 GetPixelFormat()
    {
        return this.pixelFormat;
    }

    /// <summary>
    /// Pixel format
    /// </summary>
    /// <value> Pixel format </value>
    internal void SetPixelFormat(PixelFormat5 value)
    {
        this.pixelFormat = value;
    }

    /// <summary>
    /// Specifies the number of bits per RGB component of the image (actually, per pixel).
    /// </summary>
    /// <value> Specifies the number of bits per RGB component of the image (actually, per pixel). </value>
    internal int GetBitsPerPixel()
    {
        return this.bitsPerPixel;
    }

    /// <summary>
    /// Specifies the number of bits per RGB component of the image (actually, per pixel).
    /// </summary>
    /// <value> Specifies the number of bits per RGB component of the image (actually, per pixel). </value>
    internal void SetBitsPerPixel(int value)
    {
        this.bitsPerPixel = value;
    }

    /// <summary>
    /// BitmapDataType
    /// </summary>
    /// <value> BitmapDataType </value>
    internal BitmapDataType GetDataType()
    {
        return this.dataType;
    }

    /// <summary>
    /// BitmapDataType
    /// </summary>
    /// <value> BitmapDataType </value>
    internal void SetDataType(BitmapDataType value)
    {
        this.dataType = value;
    }

    /// <summary>
    /// The width of the image in pixels.
    /// </summary>
    /// <value>The width of the image in pixels.</value>
    internal int GetWidth()
    {
        return this.width;
    }

    /// <summary>
    /// The width of the image in pixels.
    /// </summary>
    /// <value>The width of the image in pixels.</value>
    internal void SetWidth(int value)
    {
        this.width = value;
    }

    /// <summary>
    /// Creates image from data type in case of ImageDataRgb32 returns the same data type.
    /// </summary>
    /// <returns> The Bitmap. </returns>
    internal override RasterImage3 CreateEncoder()
    {
        if (this.GetDataType() == BitmapDataType.BitmapDataTypeCompressed)
        {
            return this.GetInnerData().CreateEncoder();
        }
        var toArray = this.GetInnerData() as ImageDataBlock;
        var format = (PixelFormat3)this.GetPixelFormat();
        var bmp = new RasterImage3(this.GetWidth(), this.GetHeight(), format);
        if ((format & PixelFormat3.Indexed) == PixelFormat3.Indexed)
        {
            BufferedItems palette = bmp.GetTransform();
            for (var x = 0; x < toArray.GetHeader().bagw(); x++)
            {
                palette.GetItems()[x] = toArray.GetHeader().bagy()[x].cdxq();
            }
            bmp.SetTransform(palette);
        }

        var lockData = bmp.LockBits(new IntRectangle(0, 0, this.GetWidth(), this.GetHeight()), LockMode.WriteOnly, 
            format);
        var pointer = lockData.Handle();
        var rowBytes = (((long)this.GetWidth() * this.GetBitsPerPixel() + 31) / 32) * 4;
        var remaining = rowBytes * this.GetHeight();
        for (var row = 0; row < toArray.GetScanlines().Length; row++)
        {
            var scanline = toArray.GetScanlines()[row];
            var count = (int)Math.Min(scanline.Length, remaining);
            if (count <= 0)
            {
                break;
            }

            Marshal.Copy(scanline, 0, pointer, count);
            remaining -= count;
            pointer = new IntPtr(pointer.ToInt64() + count);
        }
        bmp.UnlockBits(lockData);
        return bmp;
    }

    /// <summary>
    /// Create new imageRgb32 grid from imagearea
    /// </summary>
    /// <returns>The ImageRgb32 for grid.</returns>
    internal override ImageLoaderBase CreateDecoder()
    {
        return new WrappedByteSource(this.CreateEncoder());
    }

    /// <summary>
    /// Serializes defined image data object.
    /// </summary>
    /// <returns> The byte[]. </returns>
    public override byte[] ToBytes()
    {
        return this.GetInnerData().ToBytes();
    }

    /// <summary>
    /// Determines whether the specified <see cref="BitmapDataRecord" />
    /// is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="BitmapDataRecord"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="BitmapDataRecord" /> is equal to this
    ///   instance; otherwise, <c>false</c>.
    /// </returns>
    private bool IsEqual(BitmapDataRecord other)
    {
        return
            (Equals(this.innerData, other.innerData) &&
             this.height == other.height) && (this.pixelFormat == other.pixelFormat &&
                                         this.bitsPerPixel == other.bitsPerPixel && (this.dataType == other.dataType && this.width == other.width));
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current
    /// object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>true if the specified object  is equal to the current
    /// object; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        return obj is BitmapDataRecord && this.IsEqual((BitmapDataRecord)obj);
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        int result;
        unchecked
        {
            var hashCode = this.innerData != null ? this.innerData.GetHashCode() : 0;
            hashCode = (hashCode * 397) ^ this.height;
            hashCode = (hashCode * 397) ^ (int)this.pixelFormat;
            hashCode = (hashCode * 397) ^ this.bitsPerPixel;
            hashCode = (hashCode * 397) ^ (int)this.dataType;
            hashCode = (hashCode * 397) ^ this.width;
            result = hashCode;
        }

        return result;
    }

    /// <summary>
    /// gets size of all properties of image data type
    /// </summary>
    internal override int GetKind()
    {
        return 20 + this.innerData.GetKind();
    }

    /// <summary>
    /// Converts object to string - mainly to debug purpose.
    /// </summary>
    /// <returns>The Converted object to string</returns>
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923731943), this.innerData, this.height, this.pixelFormat, this.bitsPerPixel, this.dataType, this.width);
    }
}
/// <summary>
/// Maps device records to fonts, using name substitutes per character set.
/// </summary>
internal sealed class ShapeNameRegistry
{
    /// <summary>
    /// The resolved fonts cache dictionary.
    /// </summary>
    private static readonly Dictionary<int, GlyphFont> fontCache;

    /// <summary>
    /// Name substitutes for charset 128 (Shift-FENDEVIA).
    /// </summary>
    private static Dictionary<string, string> japaneseRemap;

    /// <summary>
    /// Name substitutes for charsets 129 and 130 (Hangul, Johab).
    /// </summary>
    private static Dictionary<string, string> koreanRemap;

    /// <summary>
    /// Name substitutes for charset 134 (GB2312).
    /// </summary>
    private static Dictionary<string, string> simplifiedChineseRemap;

    /// <summary>
    /// Name substitutes for charset 136 (Big5).
    /// </summary>
    private static Dictionary<string, string> traditionalChineseRemap;

    /// <summary>
    /// Initializes static members of the <see cref="ShapeNameRegistry"/> class.
    /// </summary>
    static ShapeNameRegistry()
    {
        fontCache = new Dictionary<int, GlyphFont>();
        japaneseRemap = new Dictionary<string, string>();
        koreanRemap = new Dictionary<string, string>();
        simplifiedChineseRemap = new Dictionary<string, string>();
        traditionalChineseRemap = new Dictionary<string, string>();
        japaneseRemap.Add(ResourceStrings2.GetString(-922811683), ResourceStrings2.GetString(-922811722));
        japaneseRemap.Add(ResourceStrings2.GetString(-922811771), ResourceStrings2.GetString(-922811758));
        japaneseRemap.Add(ResourceStrings2.GetString(-922811807), ResourceStrings2.GetString(-922811780));
        japaneseRemap.Add(ResourceStrings2.GetString(-922811828), ResourceStrings2.GetString(-922811813));
        koreanRemap.Add(ResourceStrings2.GetString(-922811861), ResourceStrings2.GetString(-922811842));
        koreanRemap.Add(ResourceStrings2.GetString(-922811889), ResourceStrings2.GetString(-922811886));
        koreanRemap.Add(ResourceStrings2.GetString(-922811422), ResourceStrings2.GetString(-922811403));
        koreanRemap.Add(ResourceStrings2.GetString(-922811450), ResourceStrings2.GetString(-922811447));
        koreanRemap.Add(ResourceStrings2.GetString(-922811432), ResourceStrings2.GetString(-922811475));
        koreanRemap.Add(ResourceStrings2.GetString(-922811472), ResourceStrings2.GetString(-922811515));
        koreanRemap.Add(ResourceStrings2.GetString(-922811511), ResourceStrings2.GetString(-922811490));
        koreanRemap.Add(ResourceStrings2.GetString(-922811550), ResourceStrings2.GetString(-922811529));
        koreanRemap.Add(ResourceStrings2.GetString(-922811527), ResourceStrings2.GetString(-922811576));
        koreanRemap.Add(ResourceStrings2.GetString(-922811556), ResourceStrings2.GetString(-922811593));
        koreanRemap.Add(ResourceStrings2.GetString(-922811646), ResourceStrings2.GetString(-922811619));
        koreanRemap.Add(ResourceStrings2.GetString(-922811149), ResourceStrings2.GetString(-922811198));
        koreanRemap.Add(ResourceStrings2.GetString(-922811170), ResourceStrings2.GetString(-922811209));
        koreanRemap.Add(ResourceStrings2.GetString(-922811258), ResourceStrings2.GetString(-922811243));
        koreanRemap.Add(ResourceStrings2.GetString(-922811290), ResourceStrings2.GetString(-922811275));
        koreanRemap.Add(ResourceStrings2.GetString(-922811328), ResourceStrings2.GetString(-922811299));
        koreanRemap.Add(ResourceStrings2.GetString(-922811339), ResourceStrings2.GetString(-922811388));
        koreanRemap.Add(ResourceStrings2.GetString(-922811363), ResourceStrings2.GetString(-922810900));
        koreanRemap.Add(ResourceStrings2.GetString(-922810888), ResourceStrings2.GetString(-922810927));
        koreanRemap.Add(ResourceStrings2.GetString(-922810965), ResourceStrings2.GetString(-922810948));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922811008), ResourceStrings2.GetString(-922810987));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810984), ResourceStrings2.GetString(-922811027));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922811024), ResourceStrings2.GetString(-922811049));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922811103), ResourceStrings2.GetString(-922811080));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922811115), ResourceStrings2.GetString(-922811110));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810644), ResourceStrings2.GetString(-922810627));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810688), ResourceStrings2.GetString(-922810671));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810705), ResourceStrings2.GetString(-922810704));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810750), ResourceStrings2.GetString(-922810733));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810782), ResourceStrings2.GetString(-922810765));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810811), ResourceStrings2.GetString(-922810794));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810791), ResourceStrings2.GetString(-922810838));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810822), ResourceStrings2.GetString(-922810869));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810852), ResourceStrings2.GetString(-922810387));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810384), ResourceStrings2.GetString(-922810431));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810414), ResourceStrings2.GetString(-922810449));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810447), ResourceStrings2.GetString(-922810482));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810480), ResourceStrings2.GetString(-922810525));
        simplifiedChineseRemap.Add(ResourceStrings2.GetString(-922810507), ResourceStrings2.GetString(-922810502));
        traditionalChineseRemap.Add(ResourceStrings2.GetString(-922810545), ResourceStrings2.GetString(-922810544));
        traditionalChineseRemap.Add(ResourceStrings2.GetString(-922810591), ResourceStrings2.GetString(-922810572));
        traditionalChineseRemap.Add(ResourceStrings2.GetString(-922810618), ResourceStrings2.GetString(-922810603));
        traditionalChineseRemap.Add(ResourceStrings2.GetString(-922806048), ResourceStrings2.GetString(-922806019));
        traditionalChineseRemap.Add(ResourceStrings2.GetString(-922806069), ResourceStrings2.GetString(-922806050));
    }

    /// <summary>
    /// Finds the font for the specified device record.
    /// </summary>
    /// <param name="record">The record used for font recognition.</param>
    /// <returns>
    /// The found font.
    /// </returns>
    internal static GlyphFont FindFont(DeviceRecord record)
    {
        GlyphFont dataType = null;
        var hash = record.label;
        if (hash != string.Empty)
        {
            var buffer = FontFactory.ToFontStyle(record);
            dataType = FindFontByName(hash, buffer);
            if (dataType == null)
            {
                if (record.channel == 128)
                {
                    dataType = FindInRemapping(hash, buffer, japaneseRemap);
                }
                else if (record.channel == 129 || record.channel == 130)
                {
                    dataType = FindInRemapping(hash, buffer, koreanRemap);
                }
                else if (record.channel == 134)
                {
                    dataType = FindInRemapping(hash, buffer, simplifiedChineseRemap);
                }
                else if (record.channel == 136)
                {
                    dataType = FindInRemapping(hash, buffer, traditionalChineseRemap);
                }
            }
        }

        if (dataType == null)
        {
            dataType = CreateDefaultFont(record);
        }

        return dataType;
    }

    /// <summary>
    /// Resolves the specified name through a remapping table.
    /// </summary>
    /// <param name="name">The font name.</param>
    /// <param name="style">The font style.</param>
    /// <param name="remapping">The remapping names.</param>
    /// <returns>The found font.</returns>
    private static GlyphFont FindInRemapping(string name, FontStyle3 style, Dictionary<string, string> remapping)
    {
        GlyphFont dataType = null;
        if (remapping.ContainsKey(name))
        {
            dataType = FindFontByName(remapping[name], style);
            if (dataType == null)
            {
                foreach (var alternativeName in remapping.Values)
                {
                    dataType = FindFontByName(alternativeName, style);
                    if (dataType != null)
                    {
                        break;
                    }
                }
            }
        }

        return dataType;
    }

    /// <summary>
    /// Resolves the specified name.
    /// </summary>
    /// <param name="name">The font name.</param>
    /// <param name="style">The font style.</param>
    /// <returns>The found font.</returns>
    private static GlyphFont FindFontByName(string name, FontStyle3 style)
    {
        return StyleResolver2.GetInstance().FindStyle(name, style);
    }

    /// <summary>
    /// Creates the font for the specified device record.
    /// </summary>
    /// <param name="record">DeviceRecord instance.</param>
    /// <returns>
    /// The font.
    /// </returns>
    private static GlyphFont CreateDefaultFont(DeviceRecord record)
    {
        GlyphFont dataType = null;
        var hash = EntityKeyComparer.Default.GetHashCode(record);
        if (fontCache.ContainsKey(hash))
        {
            return fontCache[hash];
        }

        dataType = FontResolver2.ResolveFont(StyleResolver2.GetInstance(), record);
        if (dataType != null)
        {
            fontCache.Add(hash, dataType);
        }

        if (dataType == null)
        {
            dataType = StyleResolver2.GetInstance().FindStyleInFile(ResourceStrings2.GetString(-923316577), FontFactory.ToFontStyle(record), null);
        }

        return dataType;
    }
}
internal sealed class BinaryRecordReader : EntityReader
{
    internal override ShallowCloneable ReadEntity(BinaryReader reader)
    {
        var layout = new ShapeLayout();
        layout.SetOriginX(reader.ReadInt16());
        layout.SetOriginY(reader.ReadInt16());

        if (layout.GetOriginY() != 6)
        {
            throw new ReaderIoError(ResourceStrings2.GetString(-922804494));
        }

        layout.SetSequenceNumber(reader.ReadInt32());
        layout.SetWidthUnits(reader.ReadInt16());
        layout.SetHeightUnits(reader.ReadInt16());
        layout.SetDepth(reader.ReadInt16());
        layout.SetAnchor((Int16Bounds)new BlockReader3().ReadEntity(reader));

        layout.SetSpans(new RecordHeader11[layout.GetHeightUnits()]);
        for (var i = 0; i < layout.GetSpans().Length; i++)
        {
            layout.GetSpans()[i] = (RecordHeader11)new ReadOnlyDeserializer().ReadEntity(reader);
        }

        return layout;
    }
}
internal sealed class EntityRenderer : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        var image = (UShortHolder)record;
        StoreHandle pixels = null;
        if (image.GetValue() >= context.GetHandleTable().Length)
        {
            return;
        }

        pixels = context.GetPenHandle(image.GetValue());
        if (context.GetSelectedBrush() != null && pixels != null)
        {
            bridge.Load(context.GetSelectedBrush(), pixels);
        }
    }
}
internal sealed class EntityPlacer : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        var graphicsPath = (ShortQuad2)record;
        var newPath = new StoreHandle(IntRectangle.FromEdges(graphicsPath.GetFourth(),
            graphicsPath.GetThird(), graphicsPath.GetSecond(), graphicsPath.GetFirst()));
        var m = bridge.GetTarget();
        m.Multiply(context.BuildCombinedTransform());
        newPath.Apply(m);
        context.GetDefaultPen().Set(newPath);
    }
}
internal sealed class PropertyHost : ItemHandler3
{
    private readonly RecordHandlerBase2 target;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyHost"/> class.
    /// </summary>
    public PropertyHost()
    {
        this.target = new RasterOperation2(this);
    }

    /// <summary>
    /// Gets the target handler.
    /// </summary>
    /// <returns>The target handler.</returns>
    public override RecordHandlerBase2 GetTarget()
    {
        return this.target;
    }
}
internal abstract class ColorMapModifier : ForwardingVisitorBase
{
    protected abstract void DrawPolyline(IntPoint[] points, DeviceContext context);

    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        var pol = (CachedKeyPair)node;
        if (pol.GetFlags() == 0)
        {
            return;
        }

        var pathPoints = new IntPoint[pol.GetFlags() + 1];
        pathPoints[0] = context.HasClipRegion() ? context.GetCurrentImage() : context.GetCurrentBitmap();
        for (var i = 0; i < pol.GetItems().Length; i++)
        {
            pathPoints[i + 1] = pol.GetItems()[i].bmeu();
        }

        if (context.HasClipRegion())
        {
            context.GetClipRegion().ehqb(pathPoints);
            context.SetCurrentImage(pathPoints[pathPoints.Length - 1]);
        }
        else
        {
            if (context.GetPen() != null)
            {
                this.DrawPolyline(pathPoints, context);
            }

            context.SetCurrentBitmap(pathPoints[pathPoints.Length - 1]);
        }
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
internal sealed class ImageRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);

        var hotspotPoint = (ComponentRecord)record;

        new BrushWriter2().WriteTo(writer, hotspotPoint.GetKey());
        writer.Write(hotspotPoint.GetVersion());

        if (hotspotPoint.GetVersion() > 0)
        {
            ArrayWriters.WriteJsiArray(writer, hotspotPoint.GetItems());
        }

        return true;
    }
}
internal sealed class RawBlockReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        var lr2Type = new ResourceHolder5(record);
        lr2Type.SetData(reader.ReadBytes((int)lr2Type.GetFlags5()));
        record = lr2Type;
        return true;
    }
}
internal sealed class ViewportRecordReader : RecordReaderBase
{
    /// <summary>
    /// Reads the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="stream">The stream object to read data from.</param>
    /// <returns>
    ///   <c>True</c> if successfully read data; otherwise, <c>False</c>.
    /// </returns>
    internal override bool ReadFrom(ref ShapeRecord5 data, Stream stream)
    {
        var xAndY = new ShortPairBox(data);
        var reader = new BinaryReader(stream);
        xAndY.SetFirstValue(reader.ReadInt16());
        xAndY.SetSecondValue(reader.ReadInt16());
        data = xAndY;
        return true;
    }
}
internal sealed class NullMaterialResolver : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        return RenderResult2.cdwc();
    }
}
internal sealed class HeaderRecordWriter : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, Stream stream)
    {
        var data = (TableRecord)header;
        var w = new BinaryWriter(stream);
        w.Write((byte)data.GetPrimaryKind());
        w.Write((byte)data.GetSecondaryKind());
        w.Write((byte)data.GetTertiaryKind());
        w.Write((byte)data.GetModeKind());
        w.Write(data.GetMajor());
        w.Write(data.GetMinor());
        w.Write(data.GetRevision());
        w.Write((byte)data.GetOwnerRef());
        w.Write((byte)data.GetSourceRef());

        new TransformBinaryWriter().WriteTo(data.GetTargetRef(), w);

        if (data.ReadFlagClear())
        {
            new DorSerializer().WriteTo(data.GetMetadataRef(), w);
        }
    }
}
internal sealed class IndexedValueCode : IndexRange2
{
    /// <summary>
    /// The index value
    /// </summary>
    private readonly int index;

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedValueCode" /> class.
    /// </summary>
    /// <param name="index">The index value.</param>
    /// <param name="start">The range start.</param>
    /// <param name="end">The range end.</param>
    public IndexedValueCode(int index, int start, int end) : base(start, end)
    {
        this.index = index;
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    public override StepTokenKind CreateHandle()
    {
        return StepTokenKind.InstanceValue;
    }

    /// <summary>
    /// Gets the index value.
    /// </summary>
    /// <value>
    /// The index value.
    /// </value>
    public int GetIndex()
    {
        return this.index;
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String" /> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923429133), this.GetIndex());
    }
}
internal sealed class ByteIndexHolder : ShapeBase3
{
    /// <summary>
    /// The argument
    /// </summary>
    private int argument;

    /// <summary>
    /// Reads the argument.
    /// </summary>
    /// <returns>Value</returns>
    public byte ReadValue()
    {
        return this.ayyo();
    }

    /// <summary>
    /// Writes the argument.
    /// </summary>
    /// <param name="value">The value.</param>
    public void WriteValue(byte value)
    {
        this.ayyq(value);
    }

    /// <summary>
    /// Gets the argument.
    /// </summary>
    /// <value>
    /// The argument.
    /// </value>
    public int GetArgument()
    {
        return this.argument;
    }

    /// <summary>
    /// Sets the argument.
    /// </summary>
    /// <value>
    /// The argument.
    /// </value>
    /// <exception cref="System.ArgumentOutOfRangeException">Value</exception>
    public void SetArgument(int value)
    {
        if (value > 0X3F)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923686144));
        }

        this.argument = value;
    }
}

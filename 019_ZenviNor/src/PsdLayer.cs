/*
 * Represents a layer chunk that keeps a name, a key and an ordered list of descriptor segments,
 * plus per-channel arrays and a packed ARGB pixel buffer. WriteBody serializes the name, key and
 * descriptors after the chunk's own header and pads the result, while GetCrc computes a padded
 * length from those same fields. CreateDefaultLayer fills the descriptor list with a fixed tree of
 * effect blocks built by the private Build and Create helpers. AttachRaster must run before
 * CompositeBitmap, because it links the raster and allocates the pixel buffer that CompositeBitmap
 * blends into, using the owner's GetDpiX value as the row width.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed partial class PsdLayer : ChunkDescriptor
{
    /// <summary>
    /// Written by WriteBody as a length-prefixed Unicode string, and its measured size is counted
    /// in GetCrc.
    /// </summary>
    private string layerName = "";

    /// <summary>
    /// Written right after the name, and its GetSize value is counted in GetCrc.
    /// </summary>
    private CadName layerKey = new CadName("");

    private byte[] imageData;

    private ArgbColor4 mask;

    private Color fillColor;

    private double opacity;

    /// <summary>
    /// Drawing states that WriteBody and NotifyChannelsChanged reset. FindChannel searches them by
    /// their settings object.
    /// </summary>
    private List<IDrawingState> channels = new List<IDrawingState>();

    /// <summary>
    /// Each per-channel array starts with ten slots. The setters below replace the array reference
    /// rather than copying into the existing array.
    /// </summary>
    private bool[] channelVisible = new bool[10];

    private bool[] channelLinked = new bool[10];

    private ArgbColor4[] channelImages = new ArgbColor4[10];

    private byte[] channelKinds = new byte[10];

    private int[] channelX = new int[10];

    private int[] channelY = new int[10];

    private int[] channelWidth = new int[10];

    private int[] channelHeight = new int[10];

    private int[] channelDataLength = new int[10];

    private int[] channelCompression = new int[10];

    private int[][] channelRows = new int[10][];

    /// <summary>
    /// Allocated and filled with random bytes by AttachRaster, one byte for each cell of the
    /// owner's GetDpiX by GetDpiY area.
    /// </summary>
    private byte[] noiseBytes;

    /// <summary>
    /// Packed pixels with alpha in the top byte and red, green and blue in the lower three bytes.
    /// AttachRaster allocates them and CompositeBitmap blends into them row by row.
    /// </summary>
    private uint[] pixels;

    private bool clipped;

    /// <summary>
    /// List order is the order WriteBody emits descriptors and the order the Find and Remove
    /// methods scan them.
    /// </summary>
    private List<ContainerSegment> descriptors = new List<ContainerSegment>();

    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1818654770;
    }

    public int GetHeaderSize()
    {
        return 16;
    }

    /// <summary>
    /// Adds up the byte length of what WriteBody emits after its own header. The 8 covers the two
    /// 4-byte integers, followed by the measured name, the key's size and 4 for the descriptor
    /// count. Each descriptor then contributes its GetRecordCount value.
    /// </summary>
    public override int GetCrc()
    {
        ContainerSegment current = default(ContainerSegment);
        int size = 8 + PsdStreamHelper.MeasureUnicodeString(layerName) + layerKey.GetSize() + 4;
        if (descriptors != null)
        {
            foreach (ContainerSegment item in descriptors)
            {
                current = item;
                // A null entry adds nothing to the total.
                if (current == null)
                {
                    continue;
                }
                size += current.GetRecordCount();
            }
        }
        // The sum goes through StreamPaddingHelper.Align, the same helper class whose PadStream
        // call ends WriteBody.
        return StreamPaddingHelper.Align(size);
    }

    public override int GetFlags()
    {
        return 6;
    }

    public byte[] GetImageData()
    {
        return imageData;
    }

    public void SetImageData(byte[] value)
    {
        imageData = value;
    }

    public ArgbColor4 GetMask()
    {
        return mask;
    }

    internal void SetMask(ArgbColor4 value)
    {
        mask = value;
    }

    public Color GetFillColor()
    {
        return fillColor;
    }

    internal void SetFillColor(Color value)
    {
        fillColor = value;
    }

    public double GetOpacity()
    {
        return opacity;
    }

    internal void SetOpacity(double value)
    {
        opacity = value;
    }

    internal List<IDrawingState> GetChannels()
    {
        return channels;
    }

    internal void SetChannels(List<IDrawingState> value)
    {
        channels = value;
    }

    internal bool IsClipped()
    {
        return clipped;
    }

    internal void SetClipped(bool value)
    {
        clipped = value;
    }

    internal bool[] GetChannelVisible()
    {
        return channelVisible;
    }

    internal void SetChannelVisible(bool[] value)
    {
        channelVisible = value;
    }

    internal bool[] GetChannelLinked()
    {
        return channelLinked;
    }

    internal void SetChannelLinked(bool[] value)
    {
        channelLinked = value;
    }

    internal ArgbColor4[] GetChannelImages()
    {
        return channelImages;
    }

    internal void SetChannelImages(ArgbColor4[] value)
    {
        channelImages = value;
    }

    internal byte[] GetChannelKinds()
    {
        return channelKinds;
    }

    internal void SetChannelKinds(byte[] value)
    {
        channelKinds = value;
    }

    internal int[] GetChannelX()
    {
        return channelX;
    }

    internal void SetChannelX(int[] value)
    {
        channelX = value;
    }

    internal int[] GetChannelY()
    {
        return channelY;
    }

    internal void SetChannelY(int[] value)
    {
        channelY = value;
    }

    internal int[] GetChannelWidth()
    {
        return channelWidth;
    }

    internal void SetChannelWidth(int[] value)
    {
        channelWidth = value;
    }

    internal int[] GetChannelHeight()
    {
        return channelHeight;
    }

    internal void SetChannelHeight(int[] value)
    {
        channelHeight = value;
    }

    internal int[] GetChannelDataLength()
    {
        return channelDataLength;
    }

    internal void SetChannelDataLength(int[] value)
    {
        channelDataLength = value;
    }

    internal int[] GetChannelCompression()
    {
        return channelCompression;
    }

    internal void SetChannelCompression(int[] value)
    {
        channelCompression = value;
    }

    internal ImageSource GetRaster()
    {
        return raster;
    }

    internal void SetRaster(ImageSource value)
    {
        raster = value;
    }

    internal byte[] GetNoiseBytes()
    {
        return noiseBytes;
    }

    internal void SetNoiseBytes(byte[] value)
    {
        noiseBytes = value;
    }

    internal int[][] GetChannelRows()
    {
        return channelRows;
    }

    internal void SetChannelRows(int[][] value)
    {
        channelRows = value;
    }

    internal uint[] GetPixels()
    {
        return pixels;
    }

    internal void SetPixels(uint[] value)
    {
        pixels = value;
    }

    /// <summary>
    /// Emits the own header, then the body fields in the order GetCrc counts them, and finally pads
    /// from the start of the body.
    /// </summary>
    public override void WriteBody(StreamContainer stream, int version)
    {
        // Every channel state is reset before anything is written, the same step that
        // NotifyChannelsChanged performs.
        foreach (IDrawingState state in channels)
        {
            state.Reset();
        }
        WriteOwnHeader(stream);
        // Taken after the own header, so PadStream measures padding from the start of the body.
        long position = stream.Position;
        // A zero and the 16 from GetHeaderSize, both written as big-endian 4-byte integers. These
        // are the first 8 bytes counted by GetCrc.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(0));
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(GetHeaderSize()));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, layerName);
        layerKey.WriteTo(stream);
        // The count comes first so each descriptor that follows can be counted. Descriptors are
        // handed the stream in list order.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(descriptors.Count));
        foreach (ContainerSegment descriptor in descriptors)
        {
            descriptor.Load(stream);
        }
        StreamPaddingHelper.PadStream(stream, position);
    }

    /// <summary>
    /// Names a boolean entry. This and the next two factories keep each builder entry to a single
    /// expression.
    /// </summary>
    private static ExtensionBlock CreateFlag(string name, bool enabled)
    {
        ExtensionBlock block = new ExtensionBlock(new CadName(name));
        block.SetEnabled(enabled);
        return block;
    }

    /// <summary>
    /// The unit goes to SetCurve and the numeric value goes to SetWidth.
    /// </summary>
    private static ParameterRecord CreateParameter(string name, MeasureUnit unit, double value)
    {
        ParameterRecord record = new ParameterRecord(new CadName(name));
        record.SetCurve(unit);
        record.SetWidth(value);
        return record;
    }

    private static ScaleRecord CreateScale(string name, double value)
    {
        ScaleRecord record = new ScaleRecord(new CadName(name));
        record.SetScale(value);
        return record;
    }

    /// <summary>
    /// Builds one stop with four entries: a black RGB descriptor, a fixed DualStringLayer, and the
    /// read and write indexes as integer records.
    /// </summary>
    private static PsdResourceBlock BuildOpacityStop(int readIndex, int writeIndex)
    {
        CadName key = new CadName("LogarithmicScale");
        CadName classId = new CadName("Index");
        string empty = "";
        ContainerSegment[] items = new ContainerSegment[4];
        items[0] = PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0);
        items[1] = new DualStringLayer(new CadName("Min"), new CadName("logIndex"), new CadName("inverseLogarithmicScale"));
        IntegerRecord readRecord = new IntegerRecord(new CadName("LreadIndex"));
        readRecord.SetValue(readIndex);
        items[2] = readRecord;
        IntegerRecord writeRecord = new IntegerRecord(new CadName("LwriteIndex"));
        writeRecord.SetValue(writeIndex);
        items[3] = writeRecord;
        return new PsdResourceBlock(key, classId, empty, items);
    }

    /// <summary>
    /// Same shape as BuildOpacityStop, but the RGB and string entries are replaced by a single Blur
    /// parameter at 100 percent, leaving three entries.
    /// </summary>
    private static PsdResourceBlock BuildPlacementStop(int readIndex, int writeIndex)
    {
        CadName key = new CadName("LogarithmicScale");
        CadName classId = new CadName("RIndex");
        string empty = "";
        ContainerSegment[] items = new ContainerSegment[3];
        items[0] = CreateParameter("Blur", MeasureUnit.Percent, 100.0);
        IntegerRecord readRecord = new IntegerRecord(new CadName("LreadIndex"));
        readRecord.SetValue(readIndex);
        items[1] = readRecord;
        IntegerRecord writeRecord = new IntegerRecord(new CadName("LwriteIndex"));
        writeRecord.SetValue(writeIndex);
        items[2] = writeRecord;
        return new PsdResourceBlock(key, classId, empty, items);
    }

    /// <summary>
    /// Assembles a five-entry block: an Interpolation label, a fixed string pair, the step count
    /// 4096, and two groups of stops.
    /// </summary>
    private static ContainerSegment BuildColorRange()
    {
        CadName key = new CadName("Inputs");
        CadName classId = new CadName("DistanceBasedColorRange");
        string empty = "";
        ContainerSegment[] items = new ContainerSegment[5];
        NamedRecord interpolation = new NamedRecord(new CadName("Interpolation"));
        interpolation.SetLabel("Interpolation");
        items[0] = interpolation;
        items[1] = new DualStringLayer(new CadName("minIndex"), new CadName("minIndex"), new CadName("HorizontalLogarithmicScale"));
        items[2] = CreateScale("SamplingStepCount", 4096.0);
        EntityGroup3 opacityGroup = new EntityGroup3(new CadName("IntervalOpacity"));
        // The read indexes 0, 2048 and 4096 span the 4096 given as SamplingStepCount, and every
        // stop uses write index 50.
        ContainerSegment[] opacityStops = new ContainerSegment[3]
        {
            BuildOpacityStop(0, 50),
            BuildOpacityStop(2048, 50),
            BuildOpacityStop(4096, 50)
        };
        opacityGroup.SetChildren(opacityStops);
        items[3] = opacityGroup;
        EntityGroup3 placementGroup = new EntityGroup3(new CadName("IntervalPlacement"));
        // Only the two ends of the 0 to 4096 range are used here.
        ContainerSegment[] placementStops = new ContainerSegment[2]
        {
            BuildPlacementStop(0, 50),
            BuildPlacementStop(4096, 50)
        };
        placementGroup.SetChildren(placementStops);
        items[4] = placementGroup;
        return new PsdResourceBlock(key, classId, empty, items);
    }

    /// <summary>
    /// Combines the five base entries with eight extra ones into a 13-entry block keyed "Lefx" with
    /// class "outerGlow". In this file, BuildStrokeEffect is its only caller.
    /// </summary>
    private static ContainerSegment BuildGradientFill()
    {
        List<ContainerSegment> list = new List<ContainerSegment>();
        List<ContainerSegment> baseEffects = BuildBaseEffects();
        list.AddRange(baseEffects);
        List<ContainerSegment> extra = new List<ContainerSegment>();
        extra.Add(BuildColorRange());
        extra.Add(CreateParameter("Opacity", MeasureUnit.Angle, 41.0));
        extra.Add(new DualStringLayer(new CadName("transparency"), new CadName("Opacity"), new CadName("opacity")));
        extra.Add(CreateFlag("UseVariableColorRate", false));
        extra.Add(CreateFlag("UseLowRangeColor", false));
        extra.Add(CreateFlag("UseHighRangeColor", true));
        extra.Add(CreateParameter("AlphaThresh", MeasureUnit.Percent, 100.0));
        extra.Add(new PsdResourceBlock(new CadName("Level"), new CadName("NewGlowLevelV4"), "", new ContainerSegment[2]
        {
            CreateParameter("LevelInput", MeasureUnit.Percent, 129.0),
            CreateParameter("LevelOutput", MeasureUnit.Percent, 156.0)
        }));
        list.AddRange(extra);
        return new PsdResourceBlock(new CadName("Lefx"), new CadName("outerGlow"), "", list.ToArray());
    }

    /// <summary>
    /// Returns a new five-entry list on each call, so callers such as BuildGradientFill and
    /// BuildPatternOverlay can append to it without affecting one another.
    /// </summary>
    internal static List<ContainerSegment> BuildBaseEffects()
    {
        List<ContainerSegment> list = new List<ContainerSegment>();
        list.Add(CreateFlag("Enab", false));
        list.Add(CreateFlag("present", false));
        list.Add(CreateFlag("showInDialog", true));
        list.Add(new DualStringLayer(new CadName("Md"), new CadName("BlnM"), new CadName("BlMd")));
        list.Add(CreateParameter("Opct", MeasureUnit.Percent, 100.0));
        return list;
    }

    /// <summary>
    /// Builds 14 fixed entries and then branches on mode. "Nrml" appends layerConceals for 15
    /// entries, "Mltp" adds nothing, and any other string throws PsdImageException before a block
    /// is built. The mode string becomes both the key and the class.
    /// </summary>
    internal static PsdResourceBlock BuildFrameStyle(string mode)
    {
        List<ContainerSegment> list = new List<ContainerSegment>();
        list.Add(CreateFlag("Enab", false));
        list.Add(CreateFlag("present", false));
        list.Add(CreateFlag("showInDialog", true));
        list.Add(new DualStringLayer(new CadName("Md"), new CadName("BlnM"), new CadName("BlMd")));
        list.Add(PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0));
        list.Add(CreateParameter("Opct", MeasureUnit.Percent, 100.0));
        list.Add(CreateFlag("vive", true));
        list.Add(CreateParameter("lagl", MeasureUnit.Angle, 90.0));
        list.Add(CreateParameter("Dstn", MeasureUnit.Pixels, 3.0));
        list.Add(CreateParameter("Ckmt", MeasureUnit.Pixels, 0.0));
        list.Add(CreateParameter("blur", MeasureUnit.Pixels, 7.0));
        list.Add(CreateParameter("Nose", MeasureUnit.Percent, 0.0));
        list.Add(CreateFlag("AntA", false));
        list.Add(PixelOps.CreateGradientPaint("Cmps"));
        // Only the two mode strings handled here are accepted, and the comparison is
        // case-sensitive.
        switch (mode)
        {
            case "Nrml":
                {
                    list.Add(CreateFlag("layerConceals", true));
                    break;
                }
            default:
                {
                    if (!(mode == "Mltp"))
                    {
                        throw new PsdImageException("Wrong mode for drop shadow " + mode);
                    }
                    break;
                }
        }
        return new PsdResourceBlock(new CadName(mode), new CadName(mode), "", list.ToArray());
    }

    /// <summary>
    /// Mirrors BuildFrameStyle with different entries, 14 in the shared part. "Nrml" appends the
    /// Inpr pair for 15 entries, "Mltp" adds nothing, and any other mode throws.
    /// </summary>
    internal static PsdResourceBlock BuildGlowStyle(string mode)
    {
        List<ContainerSegment> list = new List<ContainerSegment>();
        list.Add(CreateFlag("Enab", false));
        list.Add(CreateFlag("present", false));
        list.Add(CreateFlag("showInDialog", true));
        list.Add(new DualStringLayer(new CadName("Md"), new CadName("BlnM"), new CadName("BlMd")));
        list.Add(PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0));
        list.Add(CreateParameter("Opct", MeasureUnit.Percent, 100.0));
        list.Add(new DualStringLayer(new CadName("HglM"), new CadName("BlnM"), new CadName("BlMd")));
        list.Add(CreateParameter("Dstn", MeasureUnit.Pixels, 0.0));
        list.Add(CreateParameter("blur", MeasureUnit.Pixels, 7.0));
        list.Add(CreateParameter("Nose", MeasureUnit.Percent, 0.0));
        list.Add(CreateParameter("hglO", MeasureUnit.Percent, 0.0));
        list.Add(CreateFlag("AntA", false));
        list.Add(PixelOps.CreateGradientPaint("Cmps"));
        list.Add(CreateParameter("Ckmt", MeasureUnit.Percent, 50.0));
        switch (mode)
        {
            case "Nrml":
                {
                    list.Add(new DualStringLayer(new CadName("Inpr"), new CadName("vldS"), new CadName("LefxIDsArray")));
                    break;
                }
            default:
                {
                    if (!(mode == "Mltp"))
                    {
                        throw new PsdImageException("Wrong mode for inner shadow " + mode);
                    }
                    break;
                }
        }
        return new PsdResourceBlock(new CadName(mode), new CadName(mode), "", list.ToArray());
    }

    /// <summary>
    /// Wraps the "Nrml" frame style in a single-child group keyed "ShdI".
    /// </summary>
    internal static EntityGroup3 BuildOuterGlow()
    {
        EntityGroup3 group = new EntityGroup3(new CadName("ShdI"));
        group.SetChildren(new ContainerSegment[] { BuildFrameStyle("Nrml") });
        return group;
    }

    /// <summary>
    /// Returns the "Mltp" glow style directly, without a wrapping group.
    /// </summary>
    internal static ContainerSegment BuildInnerGlow()
    {
        return BuildGlowStyle("Mltp");
    }

    /// <summary>
    /// Wraps the "Mltp" frame style in a single-child group keyed "SdwI".
    /// </summary>
    internal static EntityGroup3 BuildDropShadow()
    {
        EntityGroup3 group = new EntityGroup3(new CadName("SdwI"));
        group.SetChildren(new ContainerSegment[] { BuildFrameStyle("Mltp") });
        return group;
    }

    /// <summary>
    /// Wraps the gradient fill block in a single-child group keyed "GrdF".
    /// </summary>
    internal static EntityGroup3 BuildStrokeEffect()
    {
        EntityGroup3 group = new EntityGroup3(new CadName("GrdF"));
        group.SetChildren(new ContainerSegment[] { BuildGradientFill() });
        return group;
    }

    /// <summary>
    /// Creates a layer with an empty name and key and replaces its descriptor list with ten
    /// entries. The list holds an Opct record at 100 percent, the masterFXSwitch flag set to true,
    /// and eight effect blocks.
    /// </summary>
    internal static PsdLayer CreateDefaultLayer()
    {
        PsdLayer layer = new PsdLayer();
        ParameterRecord opacityRecord = new ParameterRecord(new CadName("Opct"));
        opacityRecord.SetWidth(100.0);
        opacityRecord.SetCurve(MeasureUnit.Percent);
        ExtensionBlock masterSwitch = CreateFlag("masterFXSwitch", true);
        // WriteBody emits descriptors in list order, so reordering this list changes the written
        // output.
        List<ContainerSegment> collection = new List<ContainerSegment>
        {
            opacityRecord,
            masterSwitch,
            BuildOuterGlow(),
            BuildDropShadow(),
            BuildInnerGlow(),
            BuildStrokeEffect(),
            BuildPatternOverlay(),
            BuildInnerShadow(),
            BuildBevelEmboss(),
            BuildSatinEffect()
        };
        layer.descriptors = collection;
        return layer;
    }

    private static ContainerSegment BuildSatinEffect()
    {
        List<ContainerSegment> list = BuildBaseEffects();
        ContainerSegment[] collection = new ContainerSegment[7]
        {
            PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0),
            CreateFlag("NsFc", true),
            CreateFlag("blFc", true),
            CreateParameter("lagl", MeasureUnit.Angle, 90.0),
            CreateParameter("Dstn", MeasureUnit.Pixels, 50.0),
            CreateParameter("blur", MeasureUnit.Pixels, 80.0),
            PixelOps.CreateGradientPaint("Cmps")
        };
        list.AddRange(collection);
        // The returned block is keyed and classed "Nrml" and holds the three flags Enab false,
        // present false and showInDialog true.
        return new PsdResourceBlock(new CadName("Nrml"), new CadName("Nrml"), "", new ContainerSegment[3]
        {
            CreateFlag("Enab", false),
            CreateFlag("present", false),
            CreateFlag("showInDialog", true)
        });
    }

    /// <summary>
    /// Builds a 22-entry block keyed and classed "bevelEmboss". Its two colour sub-blocks hold red,
    /// green and blue scales at 255 and at 0. The trailing spaces in "Rd  ", "Grn " and "Bl  " are
    /// part of the names, so removing them changes the keys.
    /// </summary>
    private static PsdResourceBlock BuildBevelEmboss()
    {
        return new PsdResourceBlock(new CadName("bevelEmboss"), new CadName("bevelEmboss"), "", new ContainerSegment[22]
        {
            CreateFlag("Enab", false),
            CreateFlag("present", false),
            CreateFlag("showInDialog", true),
            new DualStringLayer(new CadName("bvlS"), new CadName("bevelStyle"), new CadName("OuterBevel")),
            new PsdResourceBlock(new CadName("HglC"), new CadName("HghC"), "", new ContainerSegment[3]
            {
                CreateScale("Rd  ", 255.0),
                CreateScale("Grn ", 255.0),
                CreateScale("Bl  ", 255.0)
            }),
            CreateParameter("hglO", MeasureUnit.Percent, 50.0),
            new DualStringLayer(new CadName("sdwM"), new CadName("BlnM"), new CadName("BlMd")),
            new PsdResourceBlock(new CadName("SdwC"), new CadName("HghC"), "", new ContainerSegment[3]
            {
                CreateScale("Rd  ", 0.0),
                CreateScale("Grn ", 0.0),
                CreateScale("Bl  ", 0.0)
            }),
            CreateParameter("sdwO", MeasureUnit.Percent, 50.0),
            new DualStringLayer(new CadName("uglg"), new CadName("uglg"), new CadName("Grad")),
            new DualStringLayer(new CadName("bvlT"), new CadName("bvlT"), new CadName("LffT")),
            CreateFlag("useShape", true),
            CreateParameter("lagl", MeasureUnit.Angle, 90.0),
            CreateParameter("Sftn", MeasureUnit.Angle, 30.0),
            CreateParameter("Opct", MeasureUnit.Percent, 100.0),
            CreateParameter("blur", MeasureUnit.Pixels, 7.0),
            new DualStringLayer(new CadName("TrnS"), new CadName("shapeCurveType"), new CadName("LffnItms")),
            PixelOps.CreateGradientPaint("Cmps"),
            CreateFlag("AntA", false),
            CreateParameter("Dstn", MeasureUnit.Pixels, 0.0),
            CreateFlag("SftL", false),
            CreateFlag("phow", false)
        });
    }

    /// <summary>
    /// Returns the "Nrml" glow style directly, without a wrapping group.
    /// </summary>
    private static ContainerSegment BuildInnerShadow()
    {
        return BuildGlowStyle("Nrml");
    }

    /// <summary>
    /// Builds a ten-entry block: the five base entries, three stroke-related entries, a black RGB
    /// descriptor and AntA. The block is keyed "Ptrn" with class "FrFX" and wrapped in a group also
    /// keyed "FrFX".
    /// </summary>
    internal static EntityGroup3 BuildPatternOverlay()
    {
        List<ContainerSegment> list = BuildBaseEffects();
        ContainerSegment[] collection = new ContainerSegment[3]
        {
            new DualStringLayer(new CadName("hglM"), new CadName("BlnM"), new CadName("BlMd")),
            new DualStringLayer(new CadName("strl"), new CadName("srmT"), new CadName("ItrP")),
            CreateParameter("lwid", MeasureUnit.Pixels, 1.0)
        };
        list.AddRange(collection);
        list.Add(PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0));
        list.Add(CreateFlag("AntA", false));
        PsdResourceBlock block = new PsdResourceBlock(new CadName("Ptrn"), new CadName("FrFX"), "", list.ToArray());
        EntityGroup3 group = new EntityGroup3(new CadName("FrFX"));
        group.SetChildren(new ContainerSegment[] { block });
        return group;
    }

    /// <summary>
    /// Resets every channel state without writing anything, the same loop that opens WriteBody.
    /// </summary>
    internal void NotifyChannelsChanged()
    {
        foreach (IDrawingState item in channels)
        {
            item.Reset();
        }
    }

    /// <summary>
    /// Blends a source bitmap into this layer's pixel buffer at an offset. GetPixels must already
    /// be allocated by AttachRaster. The value from GetFlags acts as a 0 to 255 layer alpha, and
    /// the values from GetCompression and GetColorType give the row and column offsets.
    /// </summary>
    internal void CompositeBitmap(RasterInfo source)
    {
        // The owner's GetDpiX is used as the buffer's row width, matching the GetDpiX by GetDpiY
        // allocation in AttachRaster.
        int stride = ((PsdImage2)GetRaster().GetOwner()).GetDpiX();
        int width = source.GetWidth();
        int height = source.GetHeight();
        int layerAlpha = source.GetFlags();
        int top = source.GetCompression();
        // Negative offsets are clamped to 0, so the source is drawn from the top or left edge.
        if (top < 0)
        {
            top = 0;
        }
        int left = source.GetColorType();
        if (left < 0)
        {
            left = 0;
        }
        // When the layer alpha is 255, source alpha needs no scaling. This path can copy fully
        // opaque source pixels directly.
        if (layerAlpha == 255)
        {
            for (int row = 0; row < height; row++)
            {
                // Buffer index of the first target pixel in this row. For example, with a stride
                // of 100, row 2, top 3 and left 4, the index is 5*100+4=504.
                int target = (row + top) * stride + left;
                // Source rows are contiguous with a stride equal to the source width.
                int index = row * source.GetWidth();
                int column = 0;
                for (; column < width; column++, target++, index++)
                {
                    uint srcPixel = (uint)source.GetPixels()[index];
                    int srcAlpha = (int)(srcPixel >> 24);
                    // A fully transparent source pixel leaves the destination unchanged.
                    if (srcAlpha == 0)
                    {
                        continue;
                    }
                    if (srcAlpha == 255)
                    {
                        GetPixels()[target] = srcPixel;
                        continue;
                    }
                    uint dstPixel = GetPixels()[target];
                    int dstAlpha = (int)(dstPixel >> 24);
                    int red = ((int)dstPixel & 0xFF0000) >> 16;
                    int green = ((int)dstPixel & 0xFF00) >> 8;
                    int blue = (int)dstPixel & 0xFF;
                    // An empty destination takes the source pixel unchanged, alpha included.
                    if (dstAlpha == 0)
                    {
                        GetPixels()[target] = srcPixel;
                        continue;
                    }
                    if (dstAlpha == 255)
                    {
                        // Operator precedence makes this compute (dst*256 + (src-dst)*alpha) >> 8,
                        // which moves the channel toward the source in proportion to alpha. For
                        // example, dst 0, src 255 and alpha 128 give 32640>>8=127. The result
                        // alpha is forced to 255.
                        red = (red << 8) + ((((int)srcPixel & 0xFF0000) >> 16) - red) * srcAlpha >> 8;
                        green = (green << 8) + ((((int)srcPixel & 0xFF00) >> 8) - green) * srcAlpha >> 8;
                        blue = (blue << 8) + (((int)srcPixel & 0xFF) - blue) * srcAlpha >> 8;
                        GetPixels()[target] = (uint)(-16777216 | (red << 16) | (green << 8) | blue);
                        continue;
                    }
                    // The denominator approximates the combined alpha, srcA + (256-srcA)*dstA/256,
                    // and the weight is the source's share of it. For example, srcA 128 and dstA
                    // 128 give 128+64=192, so the weight is 32768/192=170. A red of 0 blended
                    // toward 255 then becomes 169.
                    int weight = (srcAlpha << 8) / (srcAlpha + ((256 - srcAlpha) * dstAlpha >> 8));
                    // The new alpha is dstA + (256-dstA)*srcA/256. With both at 128, this gives
                    // 192.
                    dstAlpha += (256 - dstAlpha) * srcAlpha >> 8;
                    red = (red << 8) + ((((int)srcPixel & 0xFF0000) >> 16) - red) * weight >> 8;
                    green = (green << 8) + ((((int)srcPixel & 0xFF00) >> 8) - green) * weight >> 8;
                    blue = (blue << 8) + (((int)srcPixel & 0xFF) - blue) * weight >> 8;
                    GetPixels()[target] = (uint)((dstAlpha << 24) | (red << 16) | (green << 8) | blue);
                }
            }
            return;
        }
        // This path is used when the layer alpha is not 255. Every source alpha is scaled first,
        // so there is no direct-copy case for opaque source pixels.
        for (int row = 0; row < height; row++)
        {
            int target = (row + top) * stride + left;
            int index = row * source.GetWidth();
            for (int column = 0; column < width; column++, target++, index++)
            {
                uint srcPixel = (uint)source.GetPixels()[index];
                int srcAlpha = (int)(srcPixel >> 24);
                if (srcAlpha == 0)
                {
                    continue;
                }
                // Scales the source alpha by the layer alpha. For example, 200*128>>8=100, and
                // 255*254>>8=253.
                srcAlpha = srcAlpha * layerAlpha >> 8;
                uint dstPixel = GetPixels()[target];
                int dstAlpha = (int)(dstPixel >> 24);
                int red = ((int)dstPixel & 0xFF0000) >> 16;
                int green = ((int)dstPixel & 0xFF00) >> 8;
                int blue = (int)dstPixel & 0xFF;
                // The destination gets the source colour with the scaled alpha, not the source's
                // own alpha.
                if (dstAlpha == 0)
                {
                    GetPixels()[target] = (uint)((srcAlpha << 24) | ((int)srcPixel & 0xFFFFFF));
                    continue;
                }
                if (dstAlpha == 255)
                {
                    red = (red << 8) + ((((int)srcPixel & 0xFF0000) >> 16) - red) * srcAlpha >> 8;
                    green = (green << 8) + ((((int)srcPixel & 0xFF00) >> 8) - green) * srcAlpha >> 8;
                    blue = (blue << 8) + (((int)srcPixel & 0xFF) - blue) * srcAlpha >> 8;
                    GetPixels()[target] = (uint)(-16777216 | (red << 16) | (green << 8) | blue);
                    continue;
                }
                // On this branch dstAlpha lies between 1 and 254, so the denominator is at least
                // dstAlpha. A source alpha scaled down to 0 therefore still divides by a nonzero
                // value.
                int weight = (srcAlpha << 8) / (srcAlpha + ((256 - srcAlpha) * dstAlpha >> 8));
                dstAlpha += (256 - dstAlpha) * srcAlpha >> 8;
                red = (red << 8) + ((((int)srcPixel & 0xFF0000) >> 16) - red) * weight >> 8;
                green = (green << 8) + ((((int)srcPixel & 0xFF00) >> 8) - green) * weight >> 8;
                blue = (blue << 8) + (((int)srcPixel & 0xFF) - blue) * weight >> 8;
                GetPixels()[target] = (uint)((dstAlpha << 24) | (red << 16) | (green << 8) | blue);
            }
        }
    }

    /// <summary>
    /// Stores the raster and, the first time only, allocates buffers sized GetDpiX times GetDpiY of
    /// the owner. Both allocations are skipped when the buffers already exist, so later calls keep
    /// the existing contents and sizes.
    /// </summary>
    internal void AttachRaster(ImageSource source)
    {
        SetRaster(source);
        PsdImage2 owner = (PsdImage2)GetRaster().GetOwner();
        int count = owner.GetDpiX() * owner.GetDpiY();
        if (GetNoiseBytes() == null)
        {
            SetNoiseBytes(new byte[count]);
            for (int i = 0; i < count; i++)
            {
                // Each call to Next is truncated to its low byte.
                GetNoiseBytes()[i] = (byte)ByteUtils.GetRandom().Next();
            }
        }
        if (GetPixels() == null)
        {
            // The length here equals count, so both loops cover the whole buffer.
            SetPixels(new uint[owner.GetDpiX() * owner.GetDpiY()]);
            for (int j = 0; j < count; j++)
            {
                // 0x00FFFFFF has an alpha byte of 0. CompositeBitmap therefore treats every
                // untouched pixel as empty, and its fast path copies the source in directly.
                GetPixels()[j] = 16777215u;
            }
        }
    }

    internal void AddDescriptor(ContainerSegment descriptor)
    {
        descriptors.Add(descriptor);
    }

    /// <summary>
    /// Uses List.Insert, so an index outside 0 to Count throws ArgumentOutOfRangeException.
    /// </summary>
    internal void InsertDescriptor(ContainerSegment descriptor, int index)
    {
        descriptors.Insert(index, descriptor);
    }

    /// <summary>
    /// Removes only the first descriptor whose header GetString2 equals name. If nothing matches,
    /// the list is left as it was.
    /// </summary>
    internal void RemoveDescriptor(string name)
    {
        for (int i = 0; i < descriptors.Count; i++)
        {
            if (descriptors[i].GetHeader().GetString2() == name)
            {
                descriptors.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first descriptor whose header GetString2 equals name, or null if none matches.
    /// </summary>
    internal ContainerSegment FindDescriptor(string name)
    {
        for (int i = 0; i < descriptors.Count; i++)
        {
            if (descriptors[i].GetHeader().GetString2() == name)
            {
                return descriptors[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Compares each channel's settings with effect using == and returns the first match, or null
    /// if there is none.
    /// </summary>
    internal IDrawingState FindChannel(LayerEffect effect)
    {
        int count = channels.Count;
        for (int i = 0; i < count; i++)
        {
            if (channels[i].GetSettings() == effect)
            {
                return channels[i];
            }
        }
        return null;
    }
}

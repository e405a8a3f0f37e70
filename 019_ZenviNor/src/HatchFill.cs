/*
 * Mirrors a PSD descriptor block for an effect reported as LayerEffect.Stroke, both as typed
 * fields and as rendered output. The constructor reads each named child of the block into a field
 * and picks a Processor from the paint-type child. Reset later writes the fields back into the
 * same children and then resets the processor, so the block holds the edited values only after
 * Reset. ComputeHatch and ComputeHatchMask choose an OutlineEffect pass by alignment, using the
 * processor's root as the fill, and ComputeHatch then blends the resulting mask into the raster.
 * CreateTemplate builds a new block with default children that the constructor can read.
 */
using ZenviNor;

[StringValue]
internal sealed class HatchFill : IDrawingState
{
    /// <summary>
    /// Read through PsdDescriptorMapper.GetColorSpaceId from its child and passed to BlendPixels;
    /// Reset stores it back as a name through GetColorSpaceName.
    /// </summary>
    private ArgbColor4 layout;

    /// <summary>
    /// Byte scale 0 to 255 of a record that the block stores as 0 to 100; it is also passed to
    /// BlendPixels.
    /// </summary>
    private byte flags;

    private bool isVisible;

    private bool isEnabled;

    private PsdResourceBlock resourceBlock;

    private LineAlignment alignment;

    /// <summary>
    /// Starts true, so a block without the matching child leaves the fill marked dirty.
    /// </summary>
    private bool isDirty = true;

    private bool isLocked;

    private int spacing;

    /// <summary>
    /// Chosen from the paint-type child at load time; it holds the fill root used by the outline
    /// passes and the depth reported as the pattern count.
    /// </summary>
    private Processor processor;

    /// <summary>
    /// The segment must be a PsdResourceBlock, or the cast throws; it is kept so that Reset can
    /// write back into the same children.
    /// </summary>
    public HatchFill(ContainerSegment segment)
    {
        resourceBlock = (PsdResourceBlock)segment;
        InitializeFrom(segment, this);
    }

    /// <summary>
    /// The fill root lives in the processor, so reading or replacing it here goes straight through
    /// to processor state.
    /// </summary>
    public ChangeNotifier4 GetFillResult()
    {
        return processor.GetRoot();
    }

    public void ApplyFillResult(ChangeNotifier4 root)
    {
        processor.SetRoot(root);
    }

    public bool GetIsDirty()
    {
        return isDirty;
    }

    public void SetIsDirty(bool value)
    {
        isDirty = value;
    }

    public ArgbColor4 GetLayout()
    {
        return layout;
    }

    public void SetLayout(ArgbColor4 value)
    {
        layout = value;
    }

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    public bool IsLocked()
    {
        return isLocked;
    }

    internal void SetIsLocked(bool value)
    {
        isLocked = value;
    }

    public int Spacing()
    {
        return spacing;
    }

    internal void SetSpacing(int value)
    {
        spacing = value;
    }

    /// <summary>
    /// Fixed value that does not depend on the block's contents.
    /// </summary>
    public LayerEffect GetSettings()
    {
        return LayerEffect.Stroke;
    }

    public bool GetIsVisible()
    {
        return isVisible;
    }

    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }

    public LineAlignment Alignment()
    {
        return alignment;
    }

    internal void SetAlignment(LineAlignment value)
    {
        alignment = value;
    }

    /// <summary>
    /// Reports the processor's depth, so the value depends on which processor class was chosen at
    /// load.
    /// </summary>
    public int GetPatternCount()
    {
        return processor.GetDepth();
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    internal Processor Fill()
    {
        return processor;
    }

    /// <summary>
    /// Builds the mask for the current alignment and blends it into the raster with layout and
    /// flags. With an alignment other than the three cases, no mask is built and the raster is
    /// returned unblended. The returned pair holds the caller's raster array and bounds.
    /// </summary>
    public Pair5<int[], Rectangle> ComputeHatch(int[] raster, PsdLayer layer, Rectangle rasterBounds, Point offset, Point maskRectOffset, ImageSource source)
    {
        Pair5<int[], Rectangle> val = null;
        switch (alignment)
        {
            case LineAlignment.Inside:
                val = ApplyInside(raster, rasterBounds, offset, maskRectOffset);
                break;
            case LineAlignment.Center:
                val = ApplyCenter(raster, rasterBounds, offset, maskRectOffset);
                break;
            case LineAlignment.Outside:
                val = ApplyOutside(raster, rasterBounds, offset, maskRectOffset);
                break;
        }

        if (val != null)
        {
            PixelCompositor.BlendPixels(raster, rasterBounds, val.GetFirst(), val.GetSecond(), GetLayout(), GetFlags());
        }

        return new Pair5<int[], Rectangle>(raster, rasterBounds);
    }

    /// <summary>
    /// Returns the mask alone and leaves the raster unblended. For an alignment outside the three
    /// cases, it returns an all-zero array the size of the raster.
    /// </summary>
    public Pair5<int[], Rectangle> ComputeHatchMask(int[] raster, PsdLayer layer, Rectangle rasterBounds, Point offset, Point maskRectOffset, ImageSource source)
    {
        switch (alignment)
        {
            case LineAlignment.Inside:
                return ApplyInside(raster, rasterBounds, offset, maskRectOffset);
            case LineAlignment.Center:
                return ApplyCenter(raster, rasterBounds, offset, maskRectOffset);
            case LineAlignment.Outside:
                return ApplyOutside(raster, rasterBounds, offset, maskRectOffset);
        }

        return new Pair5<int[], Rectangle>(new int[raster.Length], rasterBounds);
    }

    /// <summary>
    /// Runs a single inside pass at the full spacing into a fresh array the size of the raster, and
    /// that array becomes the mask.
    /// </summary>
    private Pair5<int[], Rectangle> ApplyInside(int[] raster, Rectangle rasterBounds, Point offset, Point maskRectOffset)
    {
        int[] array = new int[raster.Length];
        OutlineEffect obj = new OutlineEffect(GetFillResult(), LineAlignment.Inside, spacing);
        obj.ApplyTo(rasterBounds, raster, offset, maskRectOffset, array);
        return new Pair5<int[], Rectangle>(array, rasterBounds);
    }

    /// <summary>
    /// Splits spacing evenly between an outside pass and an inside pass, both writing into one mask
    /// array. Spacing 5 gives 2.5 on each side, with no rounding because the halves are doubles.
    /// </summary>
    private Pair5<int[], Rectangle> ApplyCenter(int[] raster, Rectangle rasterBounds, Point offset, Point maskRectOffset)
    {
        double innerWidth = (double)spacing / 2.0;
        double outerWidth = (double)spacing / 2.0;
        int[] array = new int[raster.Length];
        OutlineEffect obj = new OutlineEffect(GetFillResult(), LineAlignment.Outside, outerWidth);
        obj.ApplyTo(rasterBounds, raster, offset, maskRectOffset, array);
        OutlineEffect obj2 = new OutlineEffect(GetFillResult(), LineAlignment.Inside, innerWidth);
        // The inside half writes the full fill on edge pixels, so the outline has no seam there.
        obj2.SetShowTransparency(false);
        obj2.ApplyTo(rasterBounds, raster, offset, maskRectOffset, array);
        return new Pair5<int[], Rectangle>(array, rasterBounds);
    }

    private Pair5<int[], Rectangle> ApplyOutside(int[] raster, Rectangle rasterBounds, Point offset, Point maskRectOffset)
    {
        int[] array = new int[raster.Length];
        OutlineEffect obj = new OutlineEffect(GetFillResult(), LineAlignment.Outside, spacing);
        obj.ApplyTo(rasterBounds, raster, offset, maskRectOffset, array);
        return new Pair5<int[], Rectangle>(array, rasterBounds);
    }

    /// <summary>
    /// Writes each field back into the child whose header name matches and leaves unmatched
    /// children untouched, then resets the processor. The paint-type child is not rewritten, so the
    /// processor chosen at load time still matches the block.
    /// </summary>
    public void Reset()
    {
        foreach (ContainerSegment item in resourceBlock.GetChildren())
        {
            string name = item.GetHeader().GetString2();
            uint hash = HashUtil2.ComputeFnv1a(name);
            // Dispatches on the FNV-1a hash of the name and then compares the full string, so a
            // different name with a colliding hash is not written.
            switch (hash)
            {
                case 511712492u:
                    if (name == ResourceStrings2.GetString(-923792816))
                    {
                        ((ExtensionBlock)item).SetEnabled(isVisible);
                    }
                    break;
                case 1000571671u:
                    if (name == ResourceStrings2.GetString(-923791932))
                    {
                        ((DualStringLayer)item).set_Caption(GetAlignmentName(alignment));
                    }
                    break;
                case 1300074477u:
                    if (name == ResourceStrings2.GetString(-923792663))
                    {
                        ((ParameterRecord)item).SetWidth(flags / 255.0 * 100.0);
                    }
                    break;
                case 1512251990u:
                    if (name == ResourceStrings2.GetString(-923791939))
                    {
                        ((ExtensionBlock)item).SetEnabled(isLocked);
                    }
                    break;
                case 2020560264u:
                    if (name == ResourceStrings2.GetString(-923791960))
                    {
                        ((ParameterRecord)item).SetWidth(spacing);
                    }
                    break;
                case 2554017641u:
                    if (name == ResourceStrings2.GetString(-923792821))
                    {
                        ((ExtensionBlock)item).SetEnabled(isDirty);
                    }
                    break;
                case 3465607903u:
                    if (name == ResourceStrings2.GetString(-923792862))
                    {
                        ((ExtensionBlock)item).SetEnabled(isEnabled);
                    }
                    break;
                case 3805902804u:
                    if (name == ResourceStrings2.GetString(-923792833))
                    {
                        ((DualStringLayer)item).set_Caption(new CadName(PsdDescriptorMapper.GetColorSpaceName(GetLayout())));
                    }
                    break;
            }
        }

        processor.Reset();
    }

    /// <summary>
    /// Builds a new block with nine named children: three ExtensionBlocks set true and one set
    /// false, a color layer, a paint-type layer named from paintType, two ParameterRecords at 100
    /// and 2, and an alignment layer whose caption ParseAlignment reads as Inside. When this block
    /// is loaded through the constructor, the record at 100 gives flags 255 and the record at 2
    /// gives spacing 2.
    /// </summary>
    internal static PsdResourceBlock CreateTemplate(PaintType paintType)
    {
        ExtensionBlock dirtyBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792821)));
        dirtyBlock.SetEnabled(true);
        ExtensionBlock visibleBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792816)));
        visibleBlock.SetEnabled(true);
        ExtensionBlock enabledBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792862)));
        enabledBlock.SetEnabled(true);
        DualStringLayer colorLayer = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792833)), new CadName(ResourceStrings2.GetString(-923792892)), new CadName(PsdDescriptorMapper.GetColorSpaceName((ArgbColor4)1852797549u)));
        DualStringLayer paintLayer = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923671282)), new CadName(ResourceStrings2.GetString(-923665920)), GetPaintTypeName(paintType));
        ParameterRecord opacityRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792663)));
        opacityRecord.SetWidth(100.0);
        ParameterRecord sizeRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923791960)));
        sizeRecord.SetWidth(2.0);
        DualStringLayer alignmentLayer = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923791932)), new CadName(ResourceStrings2.GetString(-923791927)), new CadName(ResourceStrings2.GetString(-923791906)));
        ExtensionBlock lockedBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923791939)));
        lockedBlock.SetEnabled(false);
        PsdResourceBlock block = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923791987)), CadName.CreateDefault(), string.Empty, new ContainerSegment[] { dirtyBlock, visibleBlock, enabledBlock, colorLayer, paintLayer, opacityRecord, sizeRecord, lockedBlock, alignmentLayer });
        // Uses the same paintType that was written into the paint-type child, so FindProcessor on
        // this block later creates a processor of the same class. That processor then initializes
        // defaults on the finished block.
        CreateProcessor(paintType).InitializeDefaults(block);
        return block;
    }

    /// <summary>
    /// Sets each field from the child whose header name matches. Children with no matching name are
    /// skipped, a field whose child is absent keeps its initial value, and when two children share
    /// a name the later one wins.
    /// </summary>
    private static void InitializeFrom(ContainerSegment segment, HatchFill fill)
    {
        PsdResourceBlock block = (PsdResourceBlock)segment;
        // The processor must exist before Attach. When no child carries the paint-type name,
        // FindProcessor returns null and the Attach call throws a null reference exception.
        fill.processor = FindProcessor(block);
        fill.processor.Attach(block);
        for (int i = 0; i < block.GetChildren().Length; i++)
        {
            ContainerSegment child = block.GetChildren()[i];
            if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792816)))
            {
                fill.SetIsVisible(((ExtensionBlock)child).GetEnabled());
            }
            else if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792862)))
            {
                fill.SetIsEnabled(((ExtensionBlock)child).GetEnabled());
            }
            else if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792833)))
            {
                fill.SetLayout(PsdDescriptorMapper.GetColorSpaceId((DualStringLayer)child));
            }
            else if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792663)))
            {
                // Converts the percentage to a byte, adding 0.5 before truncation so the value
                // rounds: 41 gives 104.55 + 0.5 = 105.05, stored as 105.
                fill.SetFlags((byte)(((ParameterRecord)child).GetWidth() * 2.55 + 0.5));
            }
            else if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792821)))
            {
                fill.SetIsDirty(((ExtensionBlock)child).GetEnabled());
            }
            else if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923791960)))
            {
                // The cast truncates toward zero, so a stored 2.9 gives spacing 2.
                fill.SetSpacing((int)((ParameterRecord)child).GetWidth());
            }
            else if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923791932)))
            {
                fill.SetAlignment(ParseAlignment(((DualStringLayer)child).get_Caption()));
            }
            else if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923791939)))
            {
                fill.SetIsLocked(((ExtensionBlock)child).GetEnabled());
            }
        }
    }

    /// <summary>
    /// Uses the first child with the paint-type name and ignores any later one; returns null when
    /// there is none.
    /// </summary>
    private static Processor FindProcessor(PsdResourceBlock block)
    {
        Processor result = null;
        for (int i = 0; i < block.GetChildren().Length; i++)
        {
            ContainerSegment child = block.GetChildren()[i];
            if (child.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923671282)))
            {
                result = CreateProcessor(ParsePaintType(((DualStringLayer)child).get_Caption()));
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Any value other than Gradient or Pattern gets a ColorTrackingLayer, the same as Color.
    /// </summary>
    private static Processor CreateProcessor(PaintType paintType)
    {
        Processor result;
        switch (paintType)
        {
            case PaintType.Color:
                result = new ColorTrackingLayer();
                break;
            case PaintType.Gradient:
                result = new ListControlAdapter();
                break;
            case PaintType.Pattern:
                result = new ChartLayerHandler();
                break;
            default:
                result = new ColorTrackingLayer();
                break;
        }

        return result;
    }

    /// <summary>
    /// Text that matches none of the three known names falls back to Inside.
    /// </summary>
    private static LineAlignment ParseAlignment(CadName name)
    {
        string text = name.GetString2();
        if (!(text == ResourceStrings2.GetString(-923791906)))
        {
            if (text == ResourceStrings2.GetString(-923795035))
            {
                return LineAlignment.Center;
            }

            if (text == ResourceStrings2.GetString(-923795030))
            {
                return LineAlignment.Outside;
            }

            return LineAlignment.Inside;
        }

        return LineAlignment.Inside;
    }

    /// <summary>
    /// Inverse of ParseAlignment for the three known values; any other value is stored as
    /// CadName.CreateDefault().
    /// </summary>
    private static CadName GetAlignmentName(LineAlignment value)
    {
        switch (value)
        {
            case LineAlignment.Inside:
                return new CadName(ResourceStrings2.GetString(-923791906));
            case LineAlignment.Center:
                return new CadName(ResourceStrings2.GetString(-923795035));
            case LineAlignment.Outside:
                return new CadName(ResourceStrings2.GetString(-923795030));
            default:
                return CadName.CreateDefault();
        }
    }

    /// <summary>
    /// Unrecognized text falls back to Color, which matches the default in CreateProcessor.
    /// </summary>
    private static PaintType ParsePaintType(CadName name)
    {
        string text = name.GetString2();
        if (!(text == ResourceStrings2.GetString(-923791965)))
        {
            if (text == ResourceStrings2.GetString(-923792826))
            {
                return PaintType.Gradient;
            }

            if (text == ResourceStrings2.GetString(-923671277))
            {
                return PaintType.Pattern;
            }

            return PaintType.Color;
        }

        return PaintType.Color;
    }

    /// <summary>
    /// Inverse of ParsePaintType. Each of the three types, and any other value written as Color,
    /// parses back to a type for which CreateProcessor picks the same class.
    /// </summary>
    private static CadName GetPaintTypeName(PaintType paintType)
    {
        switch (paintType)
        {
            case PaintType.Color:
                return new CadName(ResourceStrings2.GetString(-923791965));
            case PaintType.Gradient:
                return new CadName(ResourceStrings2.GetString(-923792826));
            case PaintType.Pattern:
                return new CadName(ResourceStrings2.GetString(-923671277));
            default:
                return new CadName(ResourceStrings2.GetString(-923791965));
        }
    }
}

/*
 * Holds the state of a pattern overlay effect and keeps it in step with a descriptor block.
 * LoadLayerState reads flags, the blend value, opacity and pattern settings out of the block's
 * children, and Reset writes the current fields back into those same children. ApplyPatternOverlay
 * renders the pattern over the part of the layer that overlaps the source image and blends it into
 * the layer pixels. It then copies out that region. CreateDefaultDocument builds a fresh block in
 * the shape LoadLayerState reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenviNor;

[StringValue]
internal sealed class PatternOverlayEffect : IDrawingState
{
    private ArgbColor4 blendMode;
    private byte opacity;
    private bool isVisible;
    private bool isEnabled;
    private PsdResourceBlock resourceBlock;
    private PatternFill layerFactory;
    /// <summary>
    /// Starts true, but LoadLayerState overwrites it whenever the block carries the matching child.
    /// </summary>
    private bool isDirty = true;
    public PatternOverlayEffect(ContainerSegment segment)
    {
        resourceBlock = (PsdResourceBlock)segment;
        // Must exist before LoadLayerState runs, because that method passes it to
        // PsdDescriptorMapper.ReadTextItems.
        layerFactory = new PatternFill();
        LoadLayerState(segment);
    }
    public PatternFill GetLayerFactory()
    {
        return layerFactory;
    }
    public void SetLayerFactory(PatternFill value)
    {
        layerFactory = value;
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
        return blendMode;
    }
    public void SetLayout(ArgbColor4 value)
    {
        blendMode = value;
    }
    public byte GetFlags()
    {
        return opacity;
    }
    public void SetFlags(byte value)
    {
        opacity = value;
    }
    public LayerEffect GetSettings()
    {
        return LayerEffect.PatternOverlay;
    }
    public bool GetIsVisible()
    {
        return isVisible;
    }
    public void SetIsVisible(bool value)
    {
        isVisible = value;
    }
    public bool GetIsEnabled()
    {
        return isEnabled;
    }
    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }
    public Pair5<int[], ZenviNor.Rectangle> ApplyPatternOverlay(int[] pixels, PsdLayer layer, ZenviNor.Rectangle bounds, ZenviNor.Point origin, ZenviNor.Point offset, ImageSource source)
    {
        Pair5<int[], ZenviNor.Rectangle> result = RenderPattern(pixels, layer, bounds, origin, offset, source);
        // RenderPattern returns the input array itself only when nothing overlaps. In that case
        // blending is skipped and the copied region is the whole of bounds.
        if (result.GetFirst() != pixels)
        {
            PixelCompositor.BlendPixels(pixels, bounds, result.GetFirst(), result.GetSecond(), GetLayout(), GetFlags());
        }
        result = new Pair5<int[], ZenviNor.Rectangle>(PixelCompositor.CopyRegion(pixels, bounds, result.GetSecond()), result.GetSecond());
        return result;
    }
    public Pair5<int[], ZenviNor.Rectangle> RenderPattern(int[] pixels, PsdLayer layer, ZenviNor.Rectangle bounds, ZenviNor.Point origin, ZenviNor.Point offset, ImageSource source)
    {
        int x;
        int y;
        LazyImageSource patternImage;
        int argb;
        // Sized from the source dimensions, which are never smaller than any intersection with
        // them.
        int[] buffer = new int[source.GetDpiX() * source.GetDpiY()];
        ZenviNor.Rectangle area;
        int sourceIndex, targetIndex;
        ZenviNor.Rectangle sourceBounds = new ZenviNor.Rectangle(source.eltj(), source.elth(), source.GetDpiX(), source.GetDpiY());
        area = ZenviNor.Rectangle.Intersect(bounds, sourceBounds);
        // When nothing overlaps, the original pixels and bounds are returned unchanged so the
        // caller can detect this by reference.
        if (area.IsEmpty)
        {
            return new Pair5<int[], ZenviNor.Rectangle>(pixels, bounds);
        }
        // The finally block disposes the pattern image even if reading a pixel throws.
        patternImage = new LazyImageSource(source, bounds.Width, bounds.Height);
        try
        {
            TiledPatternFill fill = new TiledPatternFill(patternImage, bounds, GetLayerFactory());
            fill.SetBounds(bounds);
            for (x = area.Left; x < area.Right; x++)
            {
                for (y = area.Top; y < area.Bottom; y++)
                {
                    argb = patternImage.GetPixel(x, y).ToArgb();
                    // Both arrays are row-major: the layer buffer is indexed relative to bounds,
                    // and the output relative to the intersected area.
                    sourceIndex = x - bounds.Left + (y - bounds.Top) * bounds.Width;
                    targetIndex = x - area.Left + (y - area.Top) * area.Width;
                    // Alpha comes from the layer pixel, while red, green and blue come from the
                    // pattern. A layer pixel of 0x80FFFFFF under a pattern pixel of 0xFF112233
                    // gives 0x80112233.
                    buffer[targetIndex] = (pixels[sourceIndex] >> 24 & 0xff) << 24 | (argb >> 16 & 0xff) << 16 | (argb >> 8 & 0xff) << 8 | argb & 0xff;
                }
            }
        }
        finally
        {
            patternImage.Dispose();
        }
        return new Pair5<int[], ZenviNor.Rectangle>(buffer, area);
    }
    public void Reset()
    {
        // Each recognized child takes its matching field, using the same key pairs that
        // LoadLayerState reads, and unrecognized children are left untouched. Opacity goes back as
        // a percentage, so 255 becomes 100 and 102 becomes 40.
        foreach (ContainerSegment child in resourceBlock.GetChildren())
        {
            string key = child.GetHeader().GetString2();
            if (key == ResourceStrings2.GetString(-923792821))
            {
                ((ExtensionBlock)child).SetEnabled(isDirty);
            }
            else if (key == ResourceStrings2.GetString(-923792816))
            {
                ((ExtensionBlock)child).SetEnabled(isVisible);
            }
            else if (key == ResourceStrings2.GetString(-923792862))
            {
                ((ExtensionBlock)child).SetEnabled(isEnabled);
            }
            else if (key == ResourceStrings2.GetString(-923792833))
            {
                ((DualStringLayer)child).set_Caption(new CadName(PsdDescriptorMapper.GetColorSpaceName(GetLayout())));
            }
            else if (key == ResourceStrings2.GetString(-923792663))
            {
                ((ParameterRecord)child).SetWidth(opacity / 255.0 * 100);
            }
        }
        PsdDescriptorMapper.WriteTextProperties(layerFactory, resourceBlock);
    }
    internal static PsdResourceBlock CreateDefaultDocument()
    {
        // All three flag blocks start enabled. The blend entry uses the name for
        // ArgbColor4.Normal, the color descriptor is black and opacity is 100 percent.
        ExtensionBlock dirtyBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792821)));
        dirtyBlock.SetEnabled(true);
        ExtensionBlock visibleBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792816)));
        visibleBlock.SetEnabled(true);
        ExtensionBlock enabledBlock = new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923792862)));
        enabledBlock.SetEnabled(true);
        DualStringLayer blendModeLayer = new DualStringLayer(new CadName(ResourceStrings2.GetString(-923792833)), new CadName(ResourceStrings2.GetString(-923792892)), new CadName(PsdDescriptorMapper.GetColorSpaceName(ArgbColor4.Normal)));
        PsdResourceBlock colorBlock = (PsdResourceBlock)PsdDescriptorMapper.CreateRgbDescriptor(0, 0, 0);
        ParameterRecord opacityRecord = new ParameterRecord(new CadName(ResourceStrings2.GetString(-923792663)));
        opacityRecord.SetWidth(100);
        List<ContainerSegment> children = new List<ContainerSegment>
        {
            dirtyBlock,
            visibleBlock,
            enabledBlock,
            blendModeLayer,
            colorBlock,
            opacityRecord
        };
        // The pattern entries come from PatternFill.BuildLegend with a newly generated GUID
        // string, so each default document gets its own identifier.
        children.AddRange(PatternFill.BuildLegend(ResourceStrings2.GetString(-923671277), Color.Black, ResourceStrings2.GetString(-923795400), Guid.NewGuid().ToString(), 100, false, new Point(0, 0)));
        PsdResourceBlock result = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923791625)), new CadName(ResourceStrings2.GetString(-923791625)), ResourceStrings2.GetString(-923292694), children.ToArray());
        return result;
    }
    public void LoadLayerState(ContainerSegment segment)
    {
        // Replaces the stored block, so later Reset calls write into this segment. The cast throws
        // InvalidCastException for anything that is not a PsdResourceBlock.
        resourceBlock = (PsdResourceBlock)segment;
        foreach (ContainerSegment child in resourceBlock.GetChildren())
        {
            string key = child.GetHeader().GetString2();
            if (key == ResourceStrings2.GetString(-923792816))
            {
                ExtensionBlock visibleBlock = (ExtensionBlock)child;
                SetIsVisible(visibleBlock.GetEnabled());
            }
            else if (key == ResourceStrings2.GetString(-923792862))
            {
                ExtensionBlock enabledBlock = (ExtensionBlock)child;
                SetIsEnabled(enabledBlock.GetEnabled());
            }
            else if (key == ResourceStrings2.GetString(-923792833))
            {
                DualStringLayer blendModeLayer = (DualStringLayer)child;
                SetLayout(PsdDescriptorMapper.GetColorSpaceId(blendModeLayer));
            }
            else if (key == ResourceStrings2.GetString(-923792663))
            {
                ParameterRecord opacityRecord = (ParameterRecord)child;
                // Converts a 0–100 percentage to a byte with rounding: 100 gives 255 and 40 gives
                // 102.
                SetFlags((byte)(opacityRecord.GetWidth() * 2.55 + .5));
            }
            else if (key == ResourceStrings2.GetString(-923792821))
            {
                ExtensionBlock dirtyBlock = (ExtensionBlock)child;
                SetIsDirty(dirtyBlock.GetEnabled());
            }
        }
        // Pattern settings are read into layerFactory from the whole segment once the per-child
        // fields have been set.
        PsdDescriptorMapper.ReadTextItems(layerFactory, segment);
    }
}

/*
 * Holds a TintedStyle color for a PSD layer and moves it between a resource block and that style;
 * drawing pixels does nothing. Attach records the block and attaches the style to it, and Reset
 * later writes the style's color values back into that recorded block, so Attach has to come
 * first. AppendChildren adds fill layers built from the style after the block's existing children.
 * SetRoot can swap in a different style, and it replaces the one that the getters return.
 */
using System;
using System.Collections.Generic;

[StringValue]
internal sealed class ColorTrackingLayer : Processor
{
    private PsdResourceBlock resourceBlock;
    private TintedStyle style;

    public ColorTrackingLayer()
    {
        this.style = new TintedStyle();
    }

    public ZenviNor.Color GetColor()
    {
        return this.style.GetColor();
    }

    internal void SetColor(ZenviNor.Color a)
    {
        this.style.SetColor(a);
    }

    public TintedStyle GetColorStore()
    {
        return this.style;
    }

    public override void RenderPixels(int[] a, ZenviNor.Rectangle b, int c, ArgbColor4 g, ImageSource i)
    {
    }

    public override ChangeNotifier4 GetRoot()
    {
        return this.style;
    }

    public override void SetRoot(ChangeNotifier4 a)
    {
        // Rejects null and any root that is not a TintedStyle with a FormatException.
        if (a == null || !(a is TintedStyle))
            throw new FormatException(ResourceStrings2.GetString(-923795430));
        this.style = (TintedStyle)a;
    }

    public override void Attach(ContainerSegment a)
    {
        this.resourceBlock = (PsdResourceBlock)(object)a;
        this.style.Attach(a);
    }

    public override void AppendChildren(PsdResourceBlock a)
    {
        // The children are copied into a list so the fill layers can be appended, and then the
        // whole array is set back on the block.
        List<ContainerSegment> segmentList = new List<ContainerSegment>(a.GetChildren());
        PsdDescriptorMapper.AppendFillLayers(this.style, segmentList);
        a.SetChildren(segmentList.ToArray());
    }

    public override int GetDepth()
    {
        return 0;
    }

    public override void Reset()
    {
        PsdDescriptorMapper.WriteColorValues(this.style, this.resourceBlock);
    }
}

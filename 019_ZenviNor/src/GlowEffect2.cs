/*
 * Describes a layer effect with one tunable stroke width, kept between 0.1 and 1000 and defaulting
 * to 0.1. When the layer tree is built, the base block's children are copied. A nested block
 * holding the width as a pixel-unit parameter is then added, or replaces its existing counterpart,
 * and the updated list is written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenviNor;

[StringValue]
internal sealed class GlowEffect2 : BaseLayer
{
    private double strokeWidth = 0.1;
    public GlowEffect2()
    {
    }
    internal GlowEffect2(PsdResourceBlock block) : base(block)
    {
    }
    public override string Label()
    {
        return ResourceStrings2.GetString(-923789686);
    }
    public override int Index()
    {
        return 0x47736E42;
    }
    public double get_StrokeWidth()
    {
        return strokeWidth;
    }
    public void set_StrokeWidth(double value)
    {
        // Both ends are inclusive: 0.1 and 1000 are accepted, while 0.09 or 1000.5 throw and leave
        // the old width in place.
        if (value < .1 || value > 1000)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923789726));
        }
        strokeWidth = value;
    }
    internal override PsdResourceBlock BuildLayers()
    {
        PsdResourceBlock block = base.BuildLayers();
        // Works on a copy so AddOrReplace can change the list before SetChildren stores it back.
        List<ContainerSegment> children = new List<ContainerSegment>(block.GetChildren());
        ContainerSegment.AddOrReplace(new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923789620)), new CadName(ResourceStrings2.GetString(-923789790)), Label(), new ContainerSegment[] { new ParameterRecord(new CadName(ResourceStrings2.GetString(-923789731)), get_StrokeWidth(), MeasureUnit.Pixels) }), children);
        block.SetChildren(children.ToArray());
        return block;
    }
}

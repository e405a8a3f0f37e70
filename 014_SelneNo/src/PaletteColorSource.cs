/*
 * Adapts a ColorFillNode to the raster-processor interface. ApplyState keeps the given record and
 * loads the fill's color from it, and Reset writes the fill's color back into that kept record.
 * SetSource adds color information to another record's children. It draws no pixels and reports a
 * count of zero.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class PaletteColorSource : RasterImageProcessor
{
    private NamedGroupRecord source;
    private ColorFillNode fill;

    public PaletteColorSource()
    {
        this.fill = new ColorFillNode();
    }

    public Color GetColor()
    {
        return this.fill.GetColor();
    }

    internal void SetColor(Color color)
    {
        this.fill.SetColor(color);
    }

    public ColorFillNode GetPalette()
    {
        return this.fill;
    }

    public override void RenderPixels(int[] pixels, Rectangle area, int stride, BlendMode blendMode, PsdLayer layer)
    {
    }

    public override ObservableItem GetLayer()
    {
        return this.fill;
    }

    public override void SetLayer(ObservableItem layer)
    {
        if (layer == null || !(layer is ColorFillNode))
        {
            throw new PsdFormatException2(StringTable.GetString(1522721439));
        }
        this.fill = (ColorFillNode)layer;
    }

    public override void ApplyState(WmfObjectBase state)
    {
        // The cast throws InvalidCastException for other types, and source stays null until this
        // runs.
        this.source = (NamedGroupRecord)state;
        this.fill.LoadColorFromNode(state);
    }

    public override void SetSource(NamedGroupRecord record)
    {
        // Children are copied into a list so color info can be added, then stored back as a new
        // array.
        List<WmfObjectBase> children = new List<WmfObjectBase>(record.GetChildren());
        PsdDescriptorWriter.AddColorInfo(this.fill, children);
        record.SetChildren(children.ToArray());
    }

    public override int GetCount()
    {
        return 0;
    }

    public override void Reset()
    {
        PsdDescriptorWriter.WriteColorChildren(this.fill, this.source);
    }
}

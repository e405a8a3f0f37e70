/*
 * Lays out glyph runs for a shape item. A TextHeightAdjuster item yields one glyph laid out from
 * its formatted text; any other item yields whatever the base layout produces. Layout processes
 * each run with the item's context and applies it at an index counting from 0.
 */
using System.Collections.Generic;

internal sealed class LayerTraverser : TextRunLayout
{
    public LayerTraverser()
    {
    }

    protected override GlyphRunBounds CreateElement(string v1, ContextReference v2, LoadContext2 v3)
    {
        // The context and load arguments are unused; each element is built from the name and a
        // null character.
        return new TextRunRenderer2(v1, '\0');
    }

    public override IEnumerable<GlyphRunBounds> CreateAll(ShapeLayoutBase layerItem)
    {
        if (layerItem is TextHeightAdjuster)
        {
            yield return LayoutGlyph(layerItem.GetFormattedText(), layerItem.GetContext());
            yield break;
        }
        foreach (var item_ in base.CreateAll(layerItem))
        {
            yield return item_;
        }
    }

    public override void Layout(ShapeLayoutBase layerItem)
    {
        var item_ = 0;
        foreach (var child_ in CreateAll(layerItem))
        {
            child_.Process(layerItem.GetContext());
            layerItem.Apply(item_++, child_);
        }
    }

    protected override string FormatName(char v1, ContextReference v2)
    {
        // The base name is passed through a lookup table before it is returned.
        return LookupTables3.Lookup(base.FormatName(v1, v2), StringTable.GetString(1522878114)).ToString();
    }
}

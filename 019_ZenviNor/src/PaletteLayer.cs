/// <summary>
/// Marks the start of a layer group in a PsdImage2's flat child array. Create gives it a
/// resource-string name, a SectionDivider section record, full opacity and the Normal item type.
/// Its visibility follows the GroupLayer at the end index that NestedItemCollection reports for it.
/// </summary>
[StringValue]
internal sealed class PaletteLayer : ImageSource
{
    internal PaletteLayer(PsdHeader psdData, ZenviNor.IColorPalette palette)
    {
        InitPsdData(psdData);
        SetPalette(palette);
    }

    public override bool IsVisible()
    {
        // Without an owner or a matching closing layer FindTextLayer returns null, and the
        // marker then counts as visible.
        GroupLayer group = FindTextLayer();
        return group == null || group.GetVisible();
    }

    public GroupLayer FindTextLayer()
    {
        PsdImage2 image = GetOwner() as PsdImage2;
        if (image == null)
            return null;

        // An end index below zero means no closing layer was found; otherwise the entry at that
        // index is cast to GroupLayer.
        int index = new NestedItemCollection(image).GetGroupBounds(this)[1];
        if (index < 0)
            return null;

        return (GroupLayer)image.GetChildren()[index];
    }

    internal static PaletteLayer Create(PsdHeader psdData, ZenviNor.IColorPalette palette)
    {
        PaletteLayer layer = new PaletteLayer(psdData, palette);
        ChunkDescriptor[] resources = new ChunkDescriptor[2];
        resources[0] = new TextRecord5(ResourceStrings2.GetString(-923780027));
        resources[1] = new SerializedRecord(PsdColorMode.SectionDivider, PsdResolution.None);
        layer.SetResources(resources);
        layer.SetName(ResourceStrings2.GetString(-923780027));
        layer.SetObjectKind(ObjectKind3.SectionMarker);
        layer.SetOpacity(255);
        layer.ItemType = ArgbColor4.Normal;
        return layer;
    }
}

/// <summary>
/// Takes a width and height pair from the scale table at positions 2i and 2i + 1, where i is
/// GetSizeIndex(). Each is divided by the tile's horizontal or vertical scale, so index 3 reads
/// entries 6 and 7, and a horizontal scale of 2 halves the width.
/// </summary>
internal sealed class ScaledSizeCalculator : SizeProvider
{
    protected override SelneNo.SizeF GetScaledSize(int index, RenderContext context)
    {
        SelneNo.SizeF size = default(SelneNo.SizeF);
        TileInfo tile = Tile;
        float horizontalFactor = 1f / ScaleCalculator.GetHorizontalScale(tile);
        float verticalFactor = 1f / ScaleCalculator.GetVerticalScale(tile);
        ScaleTable table = GetScaleTable();
        size.Width = table.GetValue(GetSizeIndex() * 2) * horizontalFactor;
        size.Height = table.GetValue(GetSizeIndex() * 2 + 1) * verticalFactor;
        return size;
    }
}

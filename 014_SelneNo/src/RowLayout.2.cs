/// <summary>
/// Accumulates the items of one row. AddItem adds each item's width to the total, keeps the tallest
/// height, and overwrites the level with the latest item's btzq value; items of 30×10 then 20×15
/// give width 50 and height 15. SetItems replaces the list without recomputing these totals.
/// </summary>
internal sealed class RowLayout
{
    private System.Collections.Generic.List<ImageMetadataHolder> items;
    private int level;
    private float totalWidth;
    private float maxHeight;
    public RowLayout() : base()
    {
        this.SetItems(new System.Collections.Generic.List<ImageMetadataHolder>());
    }

    public System.Collections.Generic.List<ImageMetadataHolder> GetItems()
    {
        return items;
    }

    public void SetItems(System.Collections.Generic.List<ImageMetadataHolder> value)
    {
        items = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public float GetTotalWidth()
    {
        return totalWidth;
    }

    private void SetTotalWidth(float value)
    {
        totalWidth = value;
    }

    public float GetMaxHeight()
    {
        return maxHeight;
    }

    private void SetMaxHeight(float value)
    {
        maxHeight = value;
    }

    public void AddItem(ImageMetadataHolder item)
    {
        this.SetTotalWidth(this.GetTotalWidth() + item.GetDimensions().Width);
        this.SetMaxHeight(System.Math.Max(item.GetDimensions().Height, this.GetMaxHeight()));
        this.SetLevel(item.GetSource().btzq());
        this.GetItems().Add(item);
    }
}

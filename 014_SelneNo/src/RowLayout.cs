/*
 * Accumulates layers into a row whose width is the sum of the item widths and whose height is that
 * of the tallest item, both updated as items are added.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class RowLayout
{
    #region Constructors

    private List<LayerInfo> items;
    private int index;
    private float width;
    private float height;

    public RowLayout()
    {
        this.SetItems(new List<LayerInfo>());
    }
    #endregion
    #region Properties

    public List<LayerInfo> GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Replacing the list does not recompute the width or height, which only AddItem changes.
    /// </summary>
    public void SetItems(List<LayerInfo> cells)
    {
        this.items = cells;
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int value)
    {
        this.index = value;
    }

    public float GetWidth()
    {
        return this.width;
    }

    private void SetWidth(float tableWidth)
    {
        this.width = tableWidth;
    }

    public float GetHeight()
    {
        return this.height;
    }

    private void SetHeight(float value)
    {
        this.height = value;
    }

    #endregion
    #region Methods

    public void AddItem(LayerInfo cell)
    {
        float currentWidth = this.GetWidth();
        SizeF size = cell.GetLayerSize();
        this.SetWidth(currentWidth + size.Width);

        //set max height as row height
        size = cell.GetLayerSize();
        // Example: items of 30x10 and then 20x15 give a width of 50 and a height of 15.
        this.SetHeight(System.Math.Max(size.Height, this.GetHeight()));
        // The row index follows the source of the last added item and overwrites earlier values.
        this.SetIndex(cell.GetLayerSource().GetIndex());
        this.GetItems().Add(cell);
    }

    #endregion
}

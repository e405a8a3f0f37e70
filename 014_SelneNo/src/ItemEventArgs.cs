/*
 * Wraps a single ImageHeaderBase for passing with an event; the constructor stores it through a
 * private setter, so GetItem always returns the header given at construction.
 */
using System;

/// <summary>
/// EventArgs class carrying an image header.
/// </summary>
[Label]
internal sealed class ItemEventArgs : EventArgs
{
    #region Fields

    private ImageHeaderBase item;

    #endregion

    #region Constructors

    public ItemEventArgs(ImageHeaderBase item)
    {
        this.SetItem(item);
    }

    #endregion

    #region Methods

    public ImageHeaderBase GetItem()
    {
        return this.item;
    }

    private void SetItem(ImageHeaderBase item)
    {
        this.item = item;
    }

    #endregion
}

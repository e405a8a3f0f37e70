/*
 * Layer item that holds a list of child LayerItem entries.
 */
using System.Collections.Generic;

internal sealed class LayerItemList : LayerItem
{
    #region Fields

    /// <summary>
    /// List of <see cref="LayerItem"/>
    /// </summary>
    private List<LayerItem> items;

    #endregion
}

/*
 * Holds a list of pln items that starts empty; GetItems returns that same list instance each time,
 * so callers change the pending items by editing it directly.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Math;
using ZenbeMex.Notes;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

internal sealed class PendingItemsHolder
{
    public PendingItemsHolder()
    {
        SetItems(new List<pln>());
    }

    public List<pln> GetItems()
    {
        return items;
    }

    private void SetItems(List<pln> value)
    {
        items = value;
    }

    private List<pln> items;
}

/*
 * Sets a Rectangle on a change object according to its runtime type. Coordinates come from an
 * Aspose.Cells shape, a worksheet cell or a cell, or from sizes summed over a group. ResolveBounds
 * tests types in a fixed order and passes unmatched cases to ResolveOtherBounds; when the source
 * is not of the expected kind, the bounds are left unchanged. A document part is only stored in a
 * field, and no bounds are set for it.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Comparison.Result;

internal sealed class ShapeBoundsResolver
{
    private DocumentPartBase documentPart;

    public void ResolveBounds<T>(ChangeStateBase change, T? source, string cellName) where T : class
    {
        // Type tests run in this order, so an object that matches several branches is handled by
        // the first one.
        if (change is ComparisonSourceBase)
        {
            change.SetBounds(new Rectangle(0f, 0f, 0f, 0f));
            return;
        }
        if (change is DocumentPartBase == true)
        {
            documentPart = change as DocumentPartBase;
            for (int i = 0; i < documentPart.children.Count; i++)
            {
                if (documentPart.children[i] is GroupBase)
                {
                    return;
                }
            }
            return;
        }
        if (change is BlockItem || change is ResourceBase2 || change is BoxMetrics)
        {
            if (source is Aspose.Cells.Drawing.Shape shape)
            {
                change.SetBounds(new Rectangle(shape.X, shape.Y, shape.Width, shape.Height));
            }
            return;
        }
        if (change is NamedComponentBase)
        {
            if (source is Worksheet worksheet)
            {
                // X is the cell's column index times its value width, and Y is its row index times
                // its value height; for example, column 3 with width 20 gives X 60.
                change.SetBounds(new Rectangle(worksheet.Cells[cellName].Column * worksheet.Cells[cellName].GetWidthOfValue(), worksheet.Cells[cellName].Row * worksheet.Cells[cellName].GetHeightOfValue(), worksheet.Cells[cellName].GetWidthOfValue(), worksheet.Cells[cellName].GetHeightOfValue()));
            }
        }
        else
        {
            ResolveOtherBounds(change, source);
        }
    }

    private static void ResolveOtherBounds<T>(ChangeStateBase change, T? source) where T : class
    {
        if (change is SettingsBase2)
        {
            if (source is Cell cell)
            {
                change.SetBounds(new Rectangle(cell.Column * cell.GetWidthOfValue(), cell.Row * cell.GetHeightOfValue(), cell.GetWidthOfValue(), cell.GetHeightOfValue()));
            }
        }
        else if (change is GroupBase group)
        {
            ResolveGroupBounds(group);
        }
    }

    /// <summary>
    /// Width is the sum of every field's DefaultSize and height the sum of every item's Scale,
    /// placed at (1,1). Fields 10 and 20 with items 2 and 3 give 30 by 5, and an empty group gives
    /// 0 by 0.
    /// </summary>
    private static void ResolveGroupBounds(GroupBase group)
    {
        float num = 0f;
        float num2 = 0f;
        using (IEnumerator<ItemNameBuilder> enumerator = group.Fields().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                ItemNameBuilder current = enumerator.Current;
                num += Convert.ToSingle(current.DefaultSize());
            }
        }
        using IEnumerator<ItemListBase> enumerator2 = group.Items().GetEnumerator();
        while (enumerator2.MoveNext())
        {
            ItemListBase current2 = enumerator2.Current;
            num2 += Convert.ToSingle(current2.Scale());
        }
        group.SetBounds(new Rectangle(1f, 1f, num, num2));
    }
}

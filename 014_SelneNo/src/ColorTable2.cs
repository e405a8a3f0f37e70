/*
 * Holds a list of short color properties and an integer limit kept in a group-coded IntProperty;
 * setting the limit also sets the capacity of the colors list and the items list.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class ColorTable2 : ListOwnerBase
{
    public ColorTable2()
    {
        colors = new List<ShortProperty>();
        valueHolder = new IntProperty(CadGroupCode.Cad093);
    }
    public int GetLimit()
    {
        return valueHolder.Value;
    }
    public void SetLimit(int limit)
    {
        List<ShortProperty> colorList = GetColors();
        List<ITextStyleNode> items = GetItems();
        valueHolder.Value = limit;
        // List.Capacity throws ArgumentOutOfRangeException when limit is below the list's count,
        // and by then the new limit is already stored.
        items.Capacity = limit;
        colorList.Capacity = limit;
    }
    public List<ShortProperty> GetColors()
    {
        return colors;
    }

    public void SetColors(List<ShortProperty> value)
    {
        colors = value;
    }
}

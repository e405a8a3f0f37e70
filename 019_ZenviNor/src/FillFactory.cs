/*
 * Builds the descriptor array for a fill of a given paint type. The first element comes from
 * CreateParam for that type, then a text-based entry, then the default items from ValueFactory3.
 */
using System;
using System.Collections.Generic;

[StringValueAttribute]
internal sealed class FillFactory
{
    internal static ChunkDescriptor[] CreateFillList(PaintType type)
    {
        List<ChunkDescriptor> values = new List<ChunkDescriptor>();
        values.Add((ChunkDescriptor)CreateParam(type));
        values.Add((ChunkDescriptor)ValueFactory3.CreateFromText(string.Empty));
        values.AddRange((IEnumerable<ChunkDescriptor>)ValueFactory3.CreateDefaultItems(0));
        return values.ToArray();
    }

    private static ElementBase5 CreateParam(PaintType type)
    {
        ElementBase5 result;
        if (type == PaintType.Solid)
        {
            result = new PsdColorBlock(ZenviNor.Color.Black);
        }
        else if (type == PaintType.Gradient)
        {
            result = new ViewSettings();
        }
        else if (type == PaintType.Pattern)
        {
            result = new TextLabel3(string.Empty, string.Empty);
        }
        else
        {
            // Every PaintType other than Solid, Gradient or Pattern ends here, so CreateFillList
            // throws before any list is built.
            throw new FormatException("Not implemented " + type.ToString() + " pen type");
        }

        return result;
    }
}

/*
 * Applies an object-selection record to a graphics state through the state's object table.
 */
using System;

internal sealed class EnumFieldWriter : EnumFieldWriterBase
{
    public EnumFieldWriter()
    {
    }

    internal override void WriteFieldValue(Record2 record, GraphicsState3 state)
    {
        uint objectIndex = ((EmfSelectObjectRecord)record).GetObjectIndex();
        // Index 0 selects nothing and is ignored.
        if (objectIndex == 0)
        {
            return;
        }

        // Indexes that are StockObject values select a stock object, and any other value is used
        // as an object-table index.
        if (Enum.IsDefined(typeof(StockObject), objectIndex))
        {
            state.GetObjectTable().SelectStockObject((StockObject)objectIndex, state);
        }
        else
        {
            state.GetObjectTable().SelectObject(objectIndex, state);
        }
    }
}

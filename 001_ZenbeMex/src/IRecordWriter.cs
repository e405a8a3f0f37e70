/*
 * Writes records for layout elements using a texture brush and a bounds source.
 */
using System.Collections.Generic;

internal interface IRecordWriter
{
    void WriteRecords(TextureBrush brush, IBoundsSource bounds, IList<LayoutElement> elements);
}

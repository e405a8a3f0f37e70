/*
 * Merges all the given rectangles into one union and returns a list holding a single group with
 * those bounds and a null bbgj. A null input is treated as empty.
 */
using System.Collections.Generic;
using System.Drawing;

internal class RectangleGroupFactory : IChunkSet
{
    #region Public Methods
    public List<IGenericRecord<T>> BuildRectangleGroups<T>(List<RectangleF> rectangles)
    {
        if (rectangles == null)
            rectangles = new List<RectangleF>();

        RectangleF totalLayout = RectangleExtensions.UnionAll(rectangles, x => x);

        List<IGenericRecord<T>> result = new List<IGenericRecord<T>>();

        IGenericRecord<T> group = new IGenericRecord<T>();
        group.bbgh(totalLayout);
        group.bbgj(null);
        result.Add(group);

        return result;
    }

    #endregion
}

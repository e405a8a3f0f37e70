/*
 * Measurable base whose items come back as a list of ShapeBaseAlt.
 */
using System.Collections.Generic;

internal abstract class ItemCollectionBase : MeasureBase
{
    internal abstract List<ShapeBaseAlt> GetItems();
}

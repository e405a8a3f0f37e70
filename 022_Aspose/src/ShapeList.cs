/*
 * List of IAffineMatrix items with only an internal parameterless constructor.
 */
using System.Collections.Generic;

internal sealed class ShapeList : List<IAffineMatrix>
{
    internal ShapeList()
    {
    }
}

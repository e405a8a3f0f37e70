using System;
using System.Collections.Generic;

/// <summary>
/// A list of range sets.
/// </summary>
internal sealed class ShapeList : List<IRangeSet>
{
    /// <summary>
    /// Determines whether the list holds an item of exactly the given type.
    /// </summary>
    /// <param name="type">The item type.</param>
    /// <returns><c>true</c> if such an item exists; otherwise, <c>false</c>.</returns>
    public bool ContainsItemOfType(Type type)
    {
        foreach (IRangeSet item in this)
        {
            // Only an exact type match counts, so subclasses of type are not matched. An empty
            // list returns false.
            if (item.GetType() == type)
            {
                return true;
            }
        }

        return false;
    }
}

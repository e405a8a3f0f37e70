using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Strongly typed collection of <see cref="CadNamedObjectBase"/>.
/// </summary>
[Label]
internal sealed class ObjectList2 : NonGenericList, ICloneable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectList2"/> class.
    /// </summary>
    public ObjectList2()
        : base(new List<CadNamedObjectBase>())
    {
    }

    /// <summary>
    /// Returns a clone of object.
    /// </summary>
    /// <returns>Object copy.</returns>
    public object Clone()
    {
        // This is a shallow copy: the new list holds the same item references, so a change to an
        // item shows through both lists.
        var clone = new ObjectList2();
        foreach (CadNamedObjectBase item in this)
        {
            clone.Add(item);
        }

        return clone;
    }
}

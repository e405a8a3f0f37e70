/*
 * Describes an IMultiVisitor list that also accepts IVisitor2 and IEntityVisitor3 items through
 * AddItem overloads, with fixed-size and current-item queries.
 */
using System.Collections.Generic;

internal interface IEntityList2 : IList<IMultiVisitor>, ICollection<IMultiVisitor>, IEnumerable<IMultiVisitor>, System.Collections.IEnumerable
{
    bool IsFixedSize();
    void AddItem(IVisitor2 p0);
    IMultiVisitor GetCurrent();
    void AddItem(IEntityVisitor3 p0);
}

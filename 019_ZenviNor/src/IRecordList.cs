/*
 * List of IStylable records with change tracking, a Pop, and Attach overloads that take a visitor
 * dispatcher or an attachable item.
 */
using System.Collections.Generic;

internal interface IRecordList : System.Collections.Generic.IList<IStylable>,
    System.Collections.Generic.ICollection<IStylable>, System.Collections.Generic.IEnumerable<IStylable>, System.Collections.IEnumerable
{
    bool HasChanges();

    void Attach(IVisitorDispatch item);

    IStylable Pop();

    void Attach(IAttachable item);
}

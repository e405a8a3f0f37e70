/*
 * List whose items are themselves INestedList, so instances nest into a tree, with a recursion
 * check, a Pop, and Attach overloads for a visitor and for an element container.
 */
using System.Collections.Generic;

interface INestedList : System.Collections.Generic.IList<INestedList>, System.Collections.Generic.ICollection<INestedList>,
    System.Collections.Generic.IEnumerable<INestedList>, System.Collections.IEnumerable, INamed2, ISummary
{
    bool IsRecursive();

    void Attach(IVisitor3 visitor);

    INestedList Pop();

    void Attach(IElementContainer container);
}

/*
 * An immutable generic pair with value equality, a combined hash and a readable string form.
 * Equals and GetHashCode both use EqualityComparer<T>.Default for each member, which keeps the two
 * consistent and handles null members.
 */
using System;

internal sealed class Pair2<T0, T1>
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 node;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 childsListNode;
    [System.Diagnostics.DebuggerHiddenAttribute]
    public Pair2(T0 node, T1 childsListNode)
    {
        this.node = node;
        this.childsListNode = childsListNode;
    }

    public T0 GetFirst()
    {
        return this.node;
    }

    public T1 GetSecond()
    {
        return this.childsListNode;
    }

    [System.Diagnostics.DebuggerHiddenAttribute]
    public override bool Equals(object obj)
    {
        // The as cast gives null for null or any other type, so those cases fall through to false.
        Pair2<T0, T1> other = obj as Pair2<T0, T1>;
        if ((object)this == (object)other)
        {
            return true;
        }
        // The first members are compared before the second, so the second comparer runs only when
        // the first members are equal.
        if (other != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.node, other.node))
        {
            return System.Collections.Generic.EqualityComparer<T1>.Default.Equals(this.childsListNode, other.childsListNode);
        }
        return false;
    }

    [System.Diagnostics.DebuggerHiddenAttribute]
    public override int GetHashCode()
    {
        // Multiplying by the constant before adding the second hash makes the order matter, so (a,
        // b) and (b, a) usually hash differently.
        int hash = (1845146889 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.node)) * -1521134295;
        return hash + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(this.childsListNode);
    }

    [System.Diagnostics.DebuggerHiddenAttribute]
    public override string ToString()
    {
        // A null member is passed as a null argument, which string.Format writes as empty text.
        // The doubled braces come out as literal braces, e.g. "{ node = a, childsListNode = b }".
        IFormatProvider provider = null;
        string format = "{{ node = {0}, childsListNode = {1} }}";
        var args = new object[2]
        {
            this.node?.ToString(),
            this.childsListNode?.ToString()
        };
        return string.Format(provider, format, args);
    }
}

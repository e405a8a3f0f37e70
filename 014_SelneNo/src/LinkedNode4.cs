/// <summary>
/// A node in a doubly linked chain that carries one PseudoElementKind. Prepend links a node before
/// this one and returns it, and First and Last walk previous or next to the ends. Equality (==,
/// Equals, Compare) looks only backward: it requires equal payloads at every step and chains of the
/// same length. IsEquivalent also passes when this chain is longer than the other. For example,
/// with this A←B←C and the other B←C, it matches C and B, finds that only this side continues, and
/// returns true. Reversed, it returns false. Clone copies this node and its predecessors
/// recursively, but not its successors.
/// </summary>
internal sealed class LinkedNode4
{
    private readonly PseudoElementKind point;
    private LinkedNode4 previous;
    private LinkedNode4 next;

    public LinkedNode4(PseudoElementKind obj)
    {
        point = obj;
    }

    public LinkedNode4 Previous()
    {
        return previous;
    }

    internal LinkedNode4 Last()
    {
        for (var result = this;; result = result.next)
        {
            if (result.next == null)
            {
                return result;
            }
        }
    }

    internal LinkedNode4 First()
    {
        for (var result = this;; result = result.previous)
        {
            if (result.previous == null)
            {
                return result;
            }
        }
    }

    public bool HasPrevious()
    {
        return previous != null;
    }

    public PseudoElementKind GetPayload()
    {
        return point;
    }

    internal LinkedNode4 Prepend(LinkedNode4 current)
    {
        previous = current;
        current.next = this;

        return previous;
    }

    internal bool IsEquivalent(LinkedNode4 other)
    {
        if (point != other.GetPayload())
        {
            return false;
        }

        if (HasPrevious() != other.HasPrevious())
        {
            return !other.HasPrevious();
        }

        return HasPrevious() == false || Previous().IsEquivalent(other.Previous());
    }

    public static bool operator ==(LinkedNode4 one, LinkedNode4 other)
    {
        if (ReferenceEquals(one, other))
        {
            return true;
        }

        if ((one is null) || (other is null))
        {
            return false;
        }

        return Compare(one, other);
    }

    public static bool operator !=(LinkedNode4 one, LinkedNode4 other)
    {
        return !(one == other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (obj is not LinkedNode4 other || other == null)
        {
            return false;
        }

        return Compare(other, this);
    }

    internal LinkedNode4 Clone()
    {
        var lastPoint = this;

        var result = new LinkedNode4(lastPoint.GetPayload());

        if (lastPoint.HasPrevious())
        {
            result.Prepend(lastPoint.Previous().Clone());
        }

        return result;
    }

    private static bool Compare(LinkedNode4 first, LinkedNode4 second)
    {
        if (first.GetPayload() != second.GetPayload())
        {
            return false;
        }

        if (first.HasPrevious() != second.HasPrevious())
        {
            return false;
        }

        return first.HasPrevious() == false || Compare(first.Previous(), second.Previous());
    }
}

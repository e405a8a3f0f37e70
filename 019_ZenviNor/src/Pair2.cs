/*
 * Immutable generic pair used for value equality: two pairs are equal when both of their members
 * are equal, and the hash combines the members' hashes.
 */
using System;

internal readonly struct Pair2<T0, T1> : IEquatable<Pair2<T0, T1>>
{
    public readonly T0 First;
    public readonly T1 Second;

    public Pair2(T0 item0, T1 item1)
    {
        this.First = item0;
        this.Second = item1;
    }

    public override int GetHashCode()
    {
        T0 first = this.First;
        // A null member contributes 0 to the hash, so a pair of two nulls hashes to 0.
        int num1 = (object) first != null ? first.GetHashCode() : 0;
        T1 second = this.Second;
        int num2 = (object) second != null ? second.GetHashCode() : 0;
        return num1 ^ num2;
    }

    public override bool Equals(object other)
    {
        if (!(other is Pair2<T0, T1>))
            return false;
        return this.Equals((Pair2<T0, T1>) other);
    }

    public bool Equals(Pair2<T0, T1> other)
    {
        if (!object.Equals((object) this.First, (object) other.First))
            return false;
        return object.Equals((object) this.Second, (object) other.Second);
    }
}

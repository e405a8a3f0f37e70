/*
 * Immutable key made of three strings with value equality. Two keys are equal only when their
 * runtime types match and all three strings are equal under string.Equals. The accessors return
 * the stored strings unchanged.
 */
using System;

internal sealed class CompositeKey3
{
    private readonly string first;
    private readonly string second;
    private readonly string third;
    internal CompositeKey3(string first, string second, string third)
    {
        this.first = first;
        this.second = second;
        this.third = third;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((CompositeKey3)obj);
    }
    public override int GetHashCode()
    {
        // Each running hash is multiplied by 397 before the next field's hash is XORed in, so the
        // same strings in a different field order usually hash differently.
        return ((first.GetHashCode() * 397) ^ second.GetHashCode()) * 397 ^ third.GetHashCode();
    }
    protected bool IsEqualTo(CompositeKey3 other)
    {
        // string.Equals compares ordinally and treats two nulls as equal.
        if (string.Equals(first, other.first) && string.Equals(second, other.second))
        {
            return string.Equals(third, other.third);
        }
        return false;
    }
    internal string GetFirst()
    {
        return first;
    }
    internal string GetSecond()
    {
        return second;
    }
    internal string GetThird()
    {
        return third;
    }
}

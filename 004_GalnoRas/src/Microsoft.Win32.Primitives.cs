/*
 * Holds two object slots and a boolean flag, each read through a property and changed only by
 * internal setters. The copy constructor duplicates all three, Create fills both slots with the
 * same value, and ItemsEqual compares the slots with Object.Equals.
 */
using System;

internal sealed class ObjectPair : NodeRange2
{
    private System.Object first;

    private System.Object second;

    private System.Boolean flag;

    internal ObjectPair(System.Object first)
    {
        this.first = first;
    }

    internal ObjectPair(System.Object first, System.Object second)
    {
        this.first = first;
        this.second = second;
    }

    internal ObjectPair(ObjectPair other)
    {
        this.first = other.first;
        this.second = other.second;
        this.flag = other.flag;
    }

    internal static ObjectPair Create(System.Object value)
    {
        // Both slots hold the same reference, so ItemsEqual is true until one of them is replaced.
        ObjectPair pair = new ObjectPair(value, value);
        return pair;
    }

    public System.Object First
    {
        get
        {
            return this.first;
        }
    }

    internal void SetFirst(System.Object value)
    {
        this.first = value;
    }

    public System.Object Second
    {
        get
        {
            return this.second;
        }
    }

    internal void SetSecond(System.Object value)
    {
        this.second = value;
    }

    public System.Boolean Flag
    {
        get
        {
            return this.flag;
        }
    }

    internal void SetFlag(System.Boolean value)
    {
        this.flag = value;
    }

    internal System.Boolean ItemsEqual()
    {
        ObjectPair pair = this;
        // Two nulls count as equal; otherwise the first slot's Equals decides.
        System.Boolean equal = System.Object.Equals(pair.first, pair.second);
        return equal;
    }
}

/*
 * Abstract base whose subclasses report a ValueType; only derived classes can construct it.
 */
using global::System;

internal abstract class ValueTypeProvider
{
    public abstract ValueType GetValueType();

    protected ValueTypeProvider()
    {
    }
}

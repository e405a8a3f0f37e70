/*
 * Abstract base whose subclasses return a value, boxed as System.ValueType.
 */
#pragma warning disable
using System;

internal abstract class ValueProvider2 {
    public abstract ValueType CreateValue();
}

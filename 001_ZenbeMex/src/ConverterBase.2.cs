/*
 * An abstract base whose subclasses build, for a given conversion context, a function that turns
 * NodeData into an object.
 */
using System;

internal abstract class ConverterBase
{
    public abstract Func<NodeData, object> CreateConverter(ConversionContext2 context);
}

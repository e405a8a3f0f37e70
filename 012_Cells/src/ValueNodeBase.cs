/*
 * Abstract ValueNode base that leaves Algorithm to subclasses.
 */
using System.Runtime.CompilerServices;

internal abstract class ValueNodeBase : ValueNode
{
    protected ValueNodeBase() { }

    [SpecialName]
    public abstract ItemCollection12 Algorithm();
}

/*
 * Thin wrapper over a Stack of ElementBase2 offering push, pop, peek and count; Pop and Peek on an
 * empty stack throw InvalidOperationException.
 */
using System.Collections.Generic;

internal sealed class StateStack2
{
    private readonly Stack<ElementBase2> stack = new Stack<ElementBase2>();

    public StateStack2()
    {
    }

    internal void Push(ElementBase2 element)
    {
        stack.Push(element);
    }

    internal ElementBase2 Pop()
    {
        return stack.Pop();
    }

    internal ElementBase2 Peek()
    {
        return stack.Peek();
    }

    internal int Count()
    {
        return stack.Count;
    }
}

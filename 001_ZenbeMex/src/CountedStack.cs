using System;
using System.Collections.Generic;

/// <summary>
/// Stack of token kinds where repeated pushes of the same kind are counted.
/// </summary>
internal sealed class CountedStack
{
    /// <summary>
    /// The token kinds.
    /// </summary>
    private readonly IntList kinds = new IntList();

    /// <summary>
    /// Nesting levels.
    /// </summary>
    private readonly IntList counts = new IntList();

    public CountedStack()
    {
    }

    /// <summary>
    /// Push token kind into stack.
    /// </summary>
    /// <param name="revisionType">Kind to push.</param>
    internal void Push(TokenKind revisionType)
    {
        // A push of the same kind as the top only bumps its count, so A,A,B is stored as [A×2,
        // B×1].
        if (IsEmpty() == false && (revisionType == Peek()))
        {
            int n = counts.GetCount() - 1;
            counts[n] = counts[n] + 1;
        }
        else
        {
            kinds.Add((int)revisionType);
            counts.Add(1);
        }
    }

    /// <summary>
    /// Removes token kind from stack.
    /// </summary>
    internal void Pop()
    {
        if (IsEmpty() == true)
        {
            throw new InvalidOperationException();
        }

        // The entry is removed only when its count reaches zero, so Pop mirrors the pushes one by
        // one.
        int n = counts.GetCount() - 1;
        counts[n] = counts[n] - 1;
        if (counts[n] <= 0)
        {
            kinds.RemoveAt(n);
            counts.RemoveAt(n);
        }
    }

    /// <summary>
    /// Gets current token kind on the top of stack.
    /// </summary>
    internal TokenKind Peek()
    {
        if (IsEmpty() == true)
        {
            throw new InvalidOperationException();
        }
        return (TokenKind)kinds[kinds.GetCount() - 1];
    }

    /// <summary>
    /// Check stack is empty.
    /// </summary>
    internal bool IsEmpty()
    {
        return (kinds.GetCount() == 0);
    }
}

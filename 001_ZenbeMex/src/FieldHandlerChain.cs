/*
 * Keeps an ordered list of field resolvers and runs each field event through them in the order
 * they were added. ApplyHandlers passes a field down the chain, handing each resolver the
 * replacement produced by the one before it, until one resolver finishes the process. TryHandle
 * stops at the first resolver that accepts a key, while NotifyHandlers calls every resolver and
 * ignores what they return. The list stays null whenever no resolver is registered, which is what
 * IsEmpty reports.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal sealed class FieldHandlerChain
{
    public FieldHandlerChain()
    {
    }

    internal void AddHandler(IFieldResolver2 d)
    {
        if (IsEmpty())
        {
            resolvers = new List<IFieldResolver2>();
        }

        // Duplicates are not rejected, so a resolver added twice runs twice per event.
        resolvers.Add(d);
    }

    internal void RemoveHandler(IFieldResolver2 d)
    {
        if (IsEmpty())
        {
            return;
        }

        // List.Remove drops only the first matching entry, and an unknown resolver leaves the list
        // unchanged.
        resolvers.Remove(d);
        if (resolvers.Count == 0)
        {
            // Null signifies empty stack.
            resolvers = null;
        }
    }

    internal ResolvedField ApplyHandlers(Field d, Field e)
    {
        if (IsEmpty())
        {
            return null;
        }

        ResolvedField x = null;
        // With resolvers [A, B], A returning Continue with field F2 makes B receive F2. If B also
        // continues, B's result is returned.
        foreach (IFieldResolver2 y in resolvers)
        {
            x = y.Resolve(d, e);
            switch (x.GetAction())
            {
                case FieldAction.Continue:
                    // The field has been replaced with another field.
                    d = x.GetField();
                    break;

                case FieldAction.Finish:
                    // The field has been replaced with something else (e.g. a node or nothing at all).
                    // Skip the remaining filters and finish the whole process.
                    return x;

                default:
                    throw new InvalidOperationException();
            }
        }

        return x;
    }

    internal bool TryHandle(FieldKey d)
    {
        if (IsEmpty())
        {
            return false;
        }

        foreach (IFieldResolver2 y in resolvers)
        {
            if (y.Resolve(d))
            {
                return true;
            }
        }

        return false;
    }

    internal void NotifyHandlers(FieldKey d, FieldContext5 e)
    {
        if (IsEmpty())
        {
            return;
        }

        // Every resolver is called even after one has acted, because no result is inspected.
        foreach (IFieldResolver2 y in resolvers)
        {
            y.Resolve(d, e);
        }
    }

    internal bool IsEmpty()
    {
        return resolvers == null;
    }

    /// <summary>
    /// Never holds an empty list: it is created on the first add and reset to null when the last
    /// entry is removed.
    /// </summary>
    private List<IFieldResolver2> resolvers;
}

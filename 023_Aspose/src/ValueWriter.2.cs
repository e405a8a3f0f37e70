/*
 * ValueWriter offers three instance Write overloads that share a priority holder, an image region
 * and a BlockWriter, plus static Create, Discard and Assign helpers.
 */
using System.Collections.Generic;

internal sealed class ValueWriter
{
    /// <summary>
    /// Returns a new ValueWriter each time it is called, and the source argument is not read.
    /// </summary>
    internal static ValueWriter Create(object source)
    {
        return new ValueWriter();
    }

    internal static void Discard(object value)
    {
    }

    /// <summary>
    /// Each Write overload takes values of a different type, either an int list, a byte array or a
    /// long array, with a palette or a call context.
    /// </summary>
    internal void Write(IPriorityHolder holder, ImageRegion region, IList<int> values, ColorPalette3 palette, BlockWriter writer)
    {
    }

    internal void Write(IPriorityHolder holder, ImageRegion region, byte[] values, CallContext context, BlockWriter writer)
    {
    }

    internal static void Assign(object target, object value)
    {
    }

    internal void Write(IPriorityHolder holder, ImageRegion region, long[] values, ColorPalette3 palette, BlockWriter writer)
    {
    }
}

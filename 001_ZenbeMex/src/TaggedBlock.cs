/*
 * A ReferenceBase record holding a set flag, an index and a list of RunBuilder items; only the
 * list reference is fixed.
 */
using System.Collections.Generic;

internal sealed class TaggedBlock : ReferenceBase
{
    internal bool IsSet;

    internal int Index;

    internal readonly List<RunBuilder> Runs = new List<RunBuilder>();

    public TaggedBlock()
    {
    }
}

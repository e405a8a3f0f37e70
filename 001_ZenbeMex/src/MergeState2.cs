/*
 * Holds an active flag, a depth count and a list of RunBuilder entries.
 */
using System.Collections.Generic;

internal sealed class MergeState2
{
    internal bool IsActive;

    internal int Depth;

    internal readonly System.Collections.Generic.List<RunBuilder> Entries = new System.Collections.Generic.List<RunBuilder>();
}

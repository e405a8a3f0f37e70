/*
 * Supplies a tab leader and tab stop list, and applies leaders to sources.
 */
using System.Collections.Generic;
using ZenbeMex;

internal interface ITabStopSource
{
    TabLeader Leader();

    IReadOnlyList<RunSequence> TabStops();

    void ApplyLeaders(IReadOnlyCollection<ContentSource2> sources);
}

/*
 * Holds two independent flags, IncludeComments and IncludeFootnotes, both false until set.
 */
#pragma warning disable 1591

internal sealed class TableState
{
    internal bool IncludeComments;

    internal bool IncludeFootnotes;
}

using System.Collections;

/// <summary>
/// A footnote of a compared document, compared as one group.
/// </summary>
internal interface ComparableFootnote : IChangeGroup, IStyledChange, IEnumerable
{
}

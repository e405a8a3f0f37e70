using System.Collections;

/// <summary>
/// A section of a compared document (a section break and what it holds).
/// </summary>
internal interface ComparableBreak : IChangeGroup, IStyledChange, IEnumerable
{
}

using System.Collections;

/// <summary>
/// A drawing canvas of a compared document, compared as one group.
/// </summary>
internal interface Drawing2 : IChangeGroup, IStyledChange, IEnumerable
{
}

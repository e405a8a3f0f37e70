using System.Collections;

/// <summary>
/// A drawing of a compared document, compared as one group.
/// </summary>
internal interface ComparableDrawing : IChangeGroup, IStyledChange, IEnumerable
{
}

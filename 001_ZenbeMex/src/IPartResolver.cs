/// <summary>
/// Checks whether an inline in a section can be resolved, and tries to produce a FloatingObject
/// from candidates and owners; the out value is set on every return.
/// </summary>
internal interface IPartResolver
{
    bool TryResolve(EntryInput input, System.Collections.Generic.IEnumerable<FloatingObject> candidates, System.Collections.Generic.IReadOnlyCollection<CellOwner> owners, out FloatingObject result);

    bool CanResolve(EntryInput input, Section2 section, Inline2 inline);
}

/// <summary>
/// Read-only query contract over a field context in which every member is a parameterless getter,
/// ranging from flags to a start and end index, a depth and code text.
/// </summary>
internal interface IFieldContext
{
    bool IsNested();

    NodeCursor Scope();

    WalkToken Kind();

    bool HasResult();

    char Separator();

    ZenbeMex.Node Node();

    bool IsLocked();

    int StartIndex();

    int EndIndex();

    int Depth();

    bool IsDirty();

    string Code();
}

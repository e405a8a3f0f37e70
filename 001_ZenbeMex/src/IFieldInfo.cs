/// <summary>
/// Reports a field's format, code, node, separator, text, start and end indexes, length, and
/// nested, updated, locked and dirty flags.
/// </summary>
internal interface IFieldInfo
{
    bool IsNested();

    FieldFormat2 Format();

    FieldResult4 Code();

    bool IsUpdated();

    char Separator();

    ZenbeMex.Node Node();

    bool IsLocked();

    int StartIndex();

    int EndIndex();

    int Length();

    bool IsDirty();

    string Text();
}

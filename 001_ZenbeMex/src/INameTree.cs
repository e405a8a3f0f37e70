/// <summary>
/// Tree contract whose navigation members return INameTree and whose name lookup has a
/// default-value overload. IEditableNameTree adds six boolean state checks and can stand wherever
/// an INameTree is expected.
/// </summary>
internal interface INameTree
{
    INameTree Parent();

    INameTree First();

    INameTree Last();

    INameTree Root();

    INameTree[] Children();

    string GetValue(string name);

    string[] Names();

    string Path();

    string GetValue(string name, string defaultValue);

    string Key();

    string Value();

    string Label();

    bool IsLeaf();
}

internal interface IEditableNameTree : INameTree
{
    bool CanEdit();

    bool IsDirty();

    bool IsReadOnly();

    bool IsEmpty();

    bool IsLocked();

    bool IsHidden();
}

/// <summary>
/// A named attribute set with read-only status, lookups by index or name, WithFlag, and the
/// IStateToggle members.
/// </summary>
internal interface IAttributeSet : IStateToggle {
    string Label {
        get;
    }
    bool IsReadOnly {
        get;
    }
    int IndexOf(string name);
    bool TryGetAt(int index, out object value);
    bool TryGetByName(string name, out object value);
    IAttributeSet WithFlag(string name, bool flag);
}

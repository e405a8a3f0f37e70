/// <summary>
/// Holds an enabled flag and a normalized setting, and takes index selections.
/// </summary>
internal interface IFlagHolder
{
    bool IsEnabled();
    void Normalized(bool value);
    void SetEnabled(bool value);
    void Select(int index);
    void Choose(int index);
}

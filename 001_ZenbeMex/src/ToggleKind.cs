/// <summary>
/// Starts at Text = 1, so DropList is 7, and 0 has no name.
/// </summary>
internal enum ToggleKind
{
    Text = 1,
    List,
    Combo,
    CheckBox,
    OptionButton,
    Toggle,
    DropList
}

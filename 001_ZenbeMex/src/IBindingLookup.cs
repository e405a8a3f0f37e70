/// <summary>
/// Looks up a Binding by its string name.
/// </summary>
internal interface IBindingLookup
{
    Binding FindBinding(string name);
}

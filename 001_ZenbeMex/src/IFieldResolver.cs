/// <summary>
/// Resolves a name string to a Binding.
/// </summary>
internal interface IFieldResolver
{
    Binding Resolve(string name);
}

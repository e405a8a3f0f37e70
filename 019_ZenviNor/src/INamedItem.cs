/// <summary>
/// Item with an id, type name, description and a parent resource set.
/// </summary>
internal interface INamedItem
{
    string GetId();
    string GetTypeName();
    string GetDescription();
    IResourceSet GetParent();
}

/// <summary>
/// Produces an attribute set from a name string through Create.
/// </summary>
internal interface IAttributeFactory {
    IAttributeSet Create(string name);
}

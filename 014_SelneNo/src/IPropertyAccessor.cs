/// <summary>
/// Reflective-style accessor that gets and sets a named property on a target object. It also looks
/// up a property name from a key and checks whether a key is present.
/// </summary>
internal interface IPropertyAccessor
{
    object GetProperty(object target, string name);
    string GetPropertyName(object target, object key);
    bool HasProperty(object target, object key);
    void SetProperty(object target, string name, object value);
}

/// <summary>
/// A registered entity whose scale is the constant 11 and whose label comes from the resource
/// string table.
/// </summary>
internal sealed class ScaleDescriptor : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetScale()
    {
        
        return 11d;
        
    }
    
    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923390435);
    }
    
}

/// <summary>
/// Keeps four named settings in the inherited values map, each under its own key string from
/// StringTable. The constructor passes two further table strings to the base. Each getter casts the
/// stored object back to the type its setter accepts. If other code stores a value of another type
/// under one of these keys, that cast throws.
/// </summary>
[CodecAttribute(MarkerKind.Named)]
internal sealed class ConfigurationStore : NamedValueSet
{
    [ConstructorAttribute()]
    public ConfigurationStore() : 
            base(StringTable.d(2013521646), StringTable.d(2013521618))
    {
    }
    
    public string[] GetNames()
    {
        // A null stored value comes back as null, since the reference cast passes it through.
        return ((string[])(this.values[StringTable.d(2013521583)]));
    }
    
    public void SetNames(string[] names)
    {
        this.values[StringTable.d(2013521583)] = names;
    }
    
    public string GetLabel()
    {
        return ((string)(this.values[StringTable.d(2013521538)]));
    }
    
    public void SetLabel(string label)
    {
        this.values[StringTable.d(2013521538)] = label;
    }
    
    public string GetPath()
    {
        return ((string)(this.values[StringTable.d(2013521277)]));
    }
    
    public void SetPath(string path)
    {
        this.values[StringTable.d(2013521277)] = path;
    }
    
    public string GetFolder()
    {
        return ((string)(this.values[StringTable.d(2013521238)]));
    }
    
    public void SetFolder(string folder)
    {
        this.values[StringTable.d(2013521238)] = folder;
    }
}

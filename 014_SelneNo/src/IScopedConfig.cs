/// <summary>
/// Keyed configuration scope built on IConfigNode. String values are read, written, updated and
/// removed by key, some operations take a namespace as well, and ConfigEntry children can be
/// attached, detached, created and cloned. GetSnapshot returns the state as a ConfigSnapshot.
/// </summary>
internal interface IScopedConfig : IConfigNode, IFontSource, IScopeOwner
{
    string GetName6();
    string GetValue(string key);
    void SetValue(string key, string value);
    void Remove(string key);
    ConfigEntry GetChild(string name);
    ConfigEntry Attach(ConfigEntry entry);
    ConfigEntry Detach(ConfigEntry entry);
    SchemaInfo GetOwner(string name);
    /// <summary>
    /// Lookup and Store treat the namespace as a second key, while GetValue, SetValue and Update
    /// use the key alone.
    /// </summary>
    string Lookup(string key, string ns);
    void Store(string key, string ns, string value);
    void Update(string key, string value);
    ConfigEntry Create(string name, string ns);
    ConfigEntry Clone(ConfigEntry entry);
    SchemaInfo GetSchema(string name, string ns);
    bool HasKey2(string key);
    bool HasValue2(string key, string ns);
    ConfigSnapshot GetSnapshot();
    /// <summary>
    /// There are two flag setters, one keyed only by name and one that also takes a namespace.
    /// </summary>
    void SetFlag(string key, bool value);
    void SetFlagWith(string key, string ns, bool value);
    void SetNode(ConfigEntry entry, bool value);
    string GetTitle3();
    void SetTitle(string title);
    string GetNamespace2();
    void SetNamespace2(string value);
}

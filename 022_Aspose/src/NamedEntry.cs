internal abstract partial class NamedEntry : ImageOperationBase {
    private string name;
    public abstract string GetName();
    /// <summary>
    /// The name is stored through SetName, not assigned to the field directly.
    /// </summary>
    public NamedEntry(string name) {
        SetName(name);
    }
}

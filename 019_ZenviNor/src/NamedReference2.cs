internal sealed partial class NamedReference2 : TypedWrapper {
    private readonly Category owner;
    private readonly string name;

    /// <summary>
    /// Creates an instance from the coded value through the constructor.
    /// </summary>
    internal static NamedReference2 Create(CodedValue code) {
        return new NamedReference2(code);
    }

    public string GetName() {
        return name;
    }

    public Category GetOwner() {
        return owner;
    }

    /// <summary>
    /// Only a null name gives false, so an empty name still counts as present.
    /// </summary>
    public bool HasName() {
        return name != null;
    }
}

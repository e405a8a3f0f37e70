/// <summary>
/// Adds DsaParameters to ItemResult and passes the isPrivate flag to the base.
/// </summary>
internal abstract class ResourceKeyBase : ItemResult {
    private readonly DsaParameters parameters;
    protected ResourceKeyBase(bool isPrivate, DsaParameters parameters) : base(isPrivate) {
        this.parameters = parameters;
    }
    public DsaParameters GetSource() {
        return parameters;
    }
    /// <summary>
    /// Instances of any ResourceKeyBase subclass may compare equal, while objects of other types
    /// never do.
    /// </summary>
    public override bool Equals(object obj) {
        if (obj == this) {
            return true;
        }
        ResourceKeyBase other = obj as ResourceKeyBase;
        if (other == null) {
            return false;
        }
        return SourceEquals(other);
    }
    /// <summary>
    /// Two null parameters count as equal through object.Equals, and crxt must also agree.
    /// </summary>
    protected bool SourceEquals(ResourceKeyBase other) {
        return object.Equals(parameters, other.parameters) && crxt(other);
    }
    /// <summary>
    /// XORs the parameters' hash into the base hash; null parameters leave it unchanged.
    /// </summary>
    public override int GetHashCode() {
        int hash = base.GetHashCode();
        if (parameters != null) {
            hash ^= parameters.GetHashCode();
        }
        return hash;
    }
}

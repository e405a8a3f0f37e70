/*
 * Holds identity data for an element (name, number, version, revision, flags and an index), either
 * copied from another IIdentityProperties or set through constructors and setters, and formats it
 * for display. GetId and SetId read and write the number field, while GetIndex and SetIndex use
 * the separate id field.
 */
using System;
using System.Text;

internal sealed class ElementRecord : IIdentityProperties {
    protected internal string name;
    protected internal int number;
    protected internal int version;
    protected internal int revision;
    protected internal int flags;
    protected internal int id;
    private IRasterSurface owner;
    public ElementRecord(int paramIdx) {
        this.number = paramIdx;
    }

    /// <summary>
    /// Copies name, id, version, revision and flags from the source; the index and owner are not
    /// copied and keep their defaults.
    /// </summary>
    public ElementRecord(IIdentityProperties varInspNode) {
        this.name = varInspNode.GetName();
        this.number = varInspNode.GetId();
        this.version = varInspNode.GetVersion();
        this.revision = varInspNode.GetRevision();
        this.flags = varInspNode.GetFlags();
    }

    public ElementRecord(int status, string value) {
        this.number = status;
        this.name = value;
    }

    /// <summary>
    /// The third argument is stored as the flags.
    /// </summary>
    public ElementRecord(int paramIdx, string varValue, int varRefIdx) {
        this.number = paramIdx;
        this.name = varValue;
        this.flags = varRefIdx;
    }

    public int GetId() {
        return number;
    }

    public void SetId(int value) {
        this.number = value;
    }

    public int GetVersion() {
        return version;
    }

    public void SetVersion(int value) {
        this.version = value;
    }

    public int GetRevision() {
        return revision;
    }

    public void SetRevision(int value) {
        this.revision = value;
    }

    public int GetFlags() {
        return flags;
    }

    public void SetFlags(int value) {
        this.flags = value;
    }

    public int GetIndex() {
        return id;
    }

    public void SetIndex(int value) {
        this.id = value;
    }

    public string GetName() {
        return name;
    }

    public void SetName(string value) {
        this.name = value;
    }

    public IRasterSurface GetOwner() {
        return null;
    }

    public void SetOwner(IRasterSurface value) {
        this.owner = value;
    }

    public override string ToString() {
        // The flags fragment is added only for positive flags, so zero or negative flags leave it
        // empty.
        string visibilityState = string.Empty;
        if (flags > 0) {
            visibilityState = ResourceStrings2.GetString(-923330556) + flags.ToString();
        }

        // A non-null name passes through three string replacements before formatting; a null name
        // is shown as a fixed resource string instead.
        string nodeValue = GetName();
        if (nodeValue != null) {
            nodeValue = nodeValue.Replace(ResourceStrings2.GetString(-923330412), ResourceStrings2.GetString(-923330404));
            nodeValue = nodeValue.Replace(ResourceStrings2.GetString(-923330462), ResourceStrings2.GetString(-923330454));
            nodeValue = nodeValue.Replace(ResourceStrings2.GetString(-923330448), ResourceStrings2.GetString(-923330440));
        } else {
            nodeValue = ResourceStrings2.GetString(-923330540);
        }

        // Fields appear in the order index, name, number, flags fragment, version and revision,
        // joined by resource strings.
        return ResourceStrings2.GetString(-923330076) + GetIndex().ToString() + ResourceStrings2.GetString(-923330069) + nodeValue + ResourceStrings2.GetString(-923330062) + number.ToString() + ResourceStrings2.GetString(-923330420) + visibilityState + ResourceStrings2.GetString(-923330500) + version.ToString() + ResourceStrings2.GetString(-923330392) + GetRevision().ToString() + ResourceStrings2.GetString(-923330056);
    }
}

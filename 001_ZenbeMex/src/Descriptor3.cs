/// <summary>
/// Immutable record describing a scripted item by kind, name, title, identifier and several boolean
/// flags. Equals and GetHashCode use the same nine fields, so two instances with equal fields act
/// as one key in hashed collections.
/// </summary>
internal sealed class Descriptor3
{
    internal readonly bool isFlagged;
    internal readonly ScriptClass kind;
    internal readonly bool isVisible;
    internal readonly bool isEnabled;
    internal readonly string name;
    internal readonly string title;
    internal readonly bool isDefault;
    internal readonly bool isRequired;
    internal readonly int identifier;

    internal Descriptor3(int code, ScriptClass kind, string name, string title, bool isVisible, bool isEnabled, bool isDefault, bool isRequired, int identifier)
    {
        // Only the result of the comparison is stored, not the code, so descriptors built from any
        // two codes other than 12803 compare equal when everything else matches.
        isFlagged = code == 12803;
        this.kind = kind;
        this.name = name;
        this.title = title;
        this.isVisible = isVisible;
        this.isEnabled = isEnabled;
        this.isDefault = isDefault;
        this.isRequired = isRequired;
        this.identifier = identifier;
    }

    public override bool Equals(object obj)
    {
        // Null and objects of other types are unequal, and the reference check is only a shortcut
        // after the type test.
        if (obj == null)
            return false;
        if (!(obj is Descriptor3))
            return false;
        if (ReferenceEquals(this, obj))
            return true;

        Descriptor3 other = (Descriptor3)obj;
        return isFlagged == other.isFlagged && kind == other.kind && isVisible == other.isVisible &&
               other.name == name && other.title == title && isDefault == other.isDefault &&
               isRequired == other.isRequired && identifier == other.identifier && isEnabled == other.isEnabled;
    }

    public override int GetHashCode()
    {
        // Each step multiplies the running hash by 397 and XORs in the next field. A null name or
        // title contributes 0, which matches Equals treating two null strings as equal.
        return (((((((isFlagged.GetHashCode() * 397 ^ (int)kind) * 397 ^ isVisible.GetHashCode()) * 397 ^
                   (name != null ? name.GetHashCode() : 0)) * 397 ^ (title != null ? title.GetHashCode() : 0)) * 397 ^
                 isDefault.GetHashCode()) * 397 ^ isRequired.GetHashCode()) * 397 ^ identifier.GetHashCode()) * 397 ^
               isEnabled.GetHashCode();
    }
}

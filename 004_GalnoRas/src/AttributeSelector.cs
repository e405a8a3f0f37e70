/// <summary>
/// Represents one CSS attribute selector as an immutable name, value and relation kind, all checked
/// once in the constructor. SelectorText renders the selector body for the relation kind, and
/// ToString wraps that body in square brackets. Total reports the specificity of a class selector,
/// and both Equals overloads hand the comparison to SelectorEqualityComparer2.
/// </summary>
internal sealed class AttributeSelector : ContentElement, ISelector, System.IEquatable<ISelector>, System.IEquatable<AttributeSelector> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string attributeName;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string attributeValue;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly AttributeSelectorKind attributeRelation;
    public AttributeSelector(string name, string value, AttributeSelectorKind relation) {
        // Rejects any name that TextDirectionHelper.IsWhiteSpaceOnly flags, and throws before any
        // field is assigned.
        if (TextDirectionHelper.IsWhiteSpaceOnly(name)) {
            throw new System.ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object)"Attribute name"));
        }
        attributeName = name;
        // Only the name-is-set relation may leave the value null. Every other kind needs a
        // non-null value, though an empty string passes this check.
        if (relation != AttributeSelectorKind.AttributeNameIsSet) {
            if (value == null) {
                throw new System.ArgumentNullException("attributeValue", string.Format("Attribute value cannot be NULL, because attribute relation type is not a 'AttributeNameIsSet', but rather a '{0}'", (object)relation.ToString()));
            }
        }
        attributeValue = value;
        attributeRelation = relation;
    }
    public string ReadAttributeName() {
        return attributeName;
    }
    public string ReadAttributeValue() {
        return attributeValue;
    }
    public AttributeSelectorKind ReadRelation() {
        return attributeRelation;
    }
    public string SelectorText {
        get {
            // Each known kind maps to its CSS operator, with the value in double quotes. For
            // example, name lang with value en and OneValueInList gives lang~="en". The
            // name-is-set kind returns the bare name.
            switch (attributeRelation) {
            default:
                break;
            case AttributeSelectorKind.AttributeNameIsSet:
                return attributeName;
            case AttributeSelectorKind.AttributeAndValue:
                return string.Format("{0}=\"{1}\"", (object)attributeName, (object)attributeValue);
            case AttributeSelectorKind.OneValueInList:
                return string.Format("{0}~=\"{1}\"", (object)attributeName, (object)attributeValue);
            case AttributeSelectorKind.ValueSubstring:
                return string.Format("{0}*=\"{1}\"", (object)attributeName, (object)attributeValue);
            case AttributeSelectorKind.ValueIsOrPrefix:
                return string.Format("{0}|=\"{1}\"", (object)attributeName, (object)attributeValue);
            case AttributeSelectorKind.ValueStart:
                return string.Format("{0}^=\"{1}\"", (object)attributeName, (object)attributeValue);
            case AttributeSelectorKind.ValueEnd:
                return string.Format("{0}$=\"{1}\"", (object)attributeName, (object)attributeValue);
            }
            // An enum value that none of the cases above match falls out of the switch and reaches
            // this throw.
            throw new System.ComponentModel.InvalidEnumArgumentException("_relation", (int)attributeRelation, attributeRelation.GetType());
        }
    }
    public override string ToString() {
        // For name lang, value en and ValueStart, this yields [lang^="en"].
        return "[" + SelectorText + "]";
    }
    public Specificity Total {
        get {
            // Every attribute selector gets the same weight as a class selector, whatever its
            // relation kind.
            return Specificity.ClassSelector;
        }
    }
    public bool Equals(ISelector other) {
        // A new comparer is built on each call, and the comparer decides how to handle other
        // selector types.
        SelectorEqualityComparer2 comparer = new SelectorEqualityComparer2();
        return comparer.Equals(this, other);
    }
    public bool Equals(AttributeSelector other) {
        return SelectorEqualityComparer2.NodesEqual(this, other);
    }
}

/// <summary>
/// Base for pseudo-class selectors. The text form is ":" followed by the name, specificity is
/// always class-selector level, and both equality checks go to SelectorEqualityComparer2.
/// </summary>
internal abstract class IdentifierBase : ContentElement, ISelector, System.IEquatable<ISelector>, System.IEquatable<IdentifierBase> {
    public abstract string GetPseudoClassName();
    public Specificity Total() {
        return Specificity.ClassSelector;
    }
    public override string ToString() {
        return ":" + GetPseudoClassName();
    }
    public bool Equals(ISelector other) {
        return SelectorEqualityComparer2.SelectorsEqual(this, other);
    }
    public bool Equals(IdentifierBase other) {
        return SelectorEqualityComparer2.PseudoClassesEqual(this, other);
    }
}

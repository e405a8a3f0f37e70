/// <summary>
/// Extends a keyed item with an anchor value that takes part in ToString, equality and hashing.
/// Equals needs the exact same runtime type, then the base SameValueAs check and equal anchors, so
/// a subclass instance never equals a base instance.
/// </summary>
internal sealed class AnchoredItem : KeyedItem3 {
    private cwi anchor;

    internal cwi GetAnchor() {
        return this.anchor;
    }

    internal void SetAnchor(cwi anchor) {
        this.anchor = anchor;
    }

    public override string ToString() {
        return string.Format(ResourceStrings2.GetString(-923737216), base.ToString(), this.anchor);
    }

    protected bool MatchesContent(AnchoredItem anchoredItem) {
        if (!SameValueAs(anchoredItem)) {
            return false;
        }

        return this.anchor == anchoredItem.anchor;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }
        if (((object)this) == obj) {
            return true;
        }
        if (obj.GetType() != GetType()) {
            return false;
        }
        return MatchesContent((AnchoredItem)obj);
    }

    public override int GetHashCode() {
        // Both parts that Equals compares feed the hash: the base hash is scaled by 397 and XORed
        // with the anchor's integer value.
        return base.GetHashCode() * 397 ^ (int)this.anchor;
    }
}

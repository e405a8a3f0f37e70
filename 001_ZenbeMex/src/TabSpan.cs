internal partial class TabSpan : AUq {
    public TabSpan() {
    }
    /// <summary>
    /// Absolute-position tabs are built by gUQ.c; any other inline, including null, yields a plain
    /// TabSpan.
    /// </summary>
    internal static TabSpan Create(ZenbeMex.Inline inline) {
        ZenbeMex.AbsolutePositionTab positionTab = (object)inline as ZenbeMex.AbsolutePositionTab;
        if (positionTab != null) {
            return gUQ.c(positionTab);
        }
        return new TabSpan();
    }
    internal override int d {
        get {
            return 12803;
        }
    }
    internal override int b {
        get {
            return 1;
        }
    }
    internal override int m {
        get {
            return 1;
        }
    }
    /// <summary>
    /// Returns one of two QFm.O strings, chosen by N.
    /// </summary>
    internal override string t {
        get {
            if (!this.N) {
                return QFm.O(1069257927);
            }
            return QFm.O(1069257918);
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override ZenbeMex.TabLeader AUqiFHK() {
        return dji;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override void AUqiFwK(ZenbeMex.TabLeader leader) {
        dji = leader;
    }
    /// <summary>
    /// True only when QU7iFn() is non-null and N().S3() is false.
    /// </summary>
    internal override bool K {
        get {
            return QU7iFn() != null && !((QU7)this).N().S3();
        }
    }
    /// <summary>
    /// Plain tabs answer false; since the method is virtual, derived tab types can answer true.
    /// </summary>
    internal virtual bool IsAbsolutePositionTab() {
        return false;
    }
    /// <summary>
    /// The clone first receives this tab's leader, then AUqiFAK(copy) runs as in the other span
    /// types.
    /// </summary>
    internal override AUq AUqiFL3() {
        AUq copy = new TabSpan();
        copy.AUqiFwK(AUqiFHK());
        AUqiFAK(copy);
        return copy;
    }
    internal override bool I {
        get {
            return AUqiFFK() == (RUQ)5121;
        }
    }
}

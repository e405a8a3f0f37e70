/*
 * Models a run of spaces whose count is kept in dbm and clamped to 0..32767 by SetSpaceCount. Text
 * comes from a static cache of zero to nine spaces, and larger counts are allocated when asked
 * for. Widths come from tr().tr(): G() when B() holds, otherwise Y3(32). Splitting and merging
 * pass the span pair to Ur(), while T, K, AUqiFGK and GetHalfWidthReduction combine N().S3(),
 * IsSingleSpace and Kr flag tests.
 */
using System;

internal sealed partial class SpaceSpan : AUq {
    /// <summary>
    /// Leaves dbm at 1; AUqiFzK uses it for the tail that Ur().ZUiiFn then fills.
    /// </summary>
    private SpaceSpan() {
        dbm = 1;
    }
    internal SpaceSpan(int count) {
        dbm = 1;
        this.SetSpaceCount(count);
    }
    /// <summary>
    /// Precomputes strings of 0 to 9 spaces so GetSpaces can hand them out without allocating.
    /// </summary>
    static SpaceSpan() {
        dbn = new string[10];
        for (int count = 0; count < dbn.Length; count++) {
            dbn[count] = new string(' ', count);
        }
    }
    internal override int d {
        get {
            return 10754;
        }
    }
    internal override string v {
        get {
            return GetSpaces(dbm);
        }
    }
    /// <summary>
    /// Counts below 10 reuse the cache: 3 returns dbn[3], while 12 builds a fresh 12-space string.
    /// </summary>
    internal static string GetSpaces(int count) {
        if (count >= dbn.Length) {
            return new string(' ', count);
        }
        return dbn[count];
    }
    internal override int c {
        get {
            return dbm;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool AUqiFU() {
        return true;
    }
    /// <summary>
    /// Clamping keeps the short cast from wrapping: -3 stores 0, 40000 stores 32767, 5 stores 5.
    /// </summary>
    internal void SetSpaceCount(int count) {
        if (count < 0) {
            dbm = 0;
            return;
        }
        if (count > 32767) {
            dbm = 32767;
            return;
        }
        dbm = (short)count;
    }
    /// <summary>
    /// Ur().ZUiiFn divides content between this span and the new tail at position, then KK(0) and
    /// QK(tail) run on this span before the tail is returned.
    /// </summary>
    internal override AUq AUqiFzK(int position) {
        SpaceSpan tail = new SpaceSpan();
        Ur().ZUiiFn(this, tail, position);
        this.KK(0);
        QK(tail);
        return tail;
    }
    /// <summary>
    /// Merges only when mr accepts flag 2048 for the given force; the cast throws if a3() is not a
    /// SpaceSpan.
    /// </summary>
    internal override bool AUqiFlK(bool force) {
        if (!mr((RUQ)2048, force)) {
            return false;
        }
        Ur().ZUiiFb(this, (SpaceSpan)(object)this.a3());
        this.N();
        return true;
    }
    /// <summary>
    /// Adds AUqiFWK of one space width and 1 to mK() and SK(index).
    /// </summary>
    internal override int AUqiFxK(int index) {
        int width = AUqiFWK(this.GetSingleSpaceWidth(), 1);
        return width + this.mK() + this.SK(index);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int AUqiFtK() {
        if (this.B()) {
            return tr().tr().G() * ((AUq)this).m;
        }
        return Ur().ZUiiFv(this);
    }
    internal override int t {
        get {
            return dbm;
        }
    }
    internal int GetSingleSpaceWidth() {
        if (!this.B()) {
            return tr().tr().Y3(32);
        }
        return tr().tr().G();
    }
    protected override bool e {
        get {
            return !this.p() && this.B() && tr().cK();
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool AUqiFi() {
        return true;
    }
    internal override AUq AUqiFL3() {
        AUq copy = new SpaceSpan(((AUq)this).m);
        AUqiFAK(copy);
        return copy;
    }
    internal override bool I {
        get {
            return AUqiFFK() == (RUQ)5121;
        }
    }
    /// <summary>
    /// False without QU7iFn() or when N().S3() is false. A single space that is not last on its
    /// line and passes both the nUZ/dK and Z3/marked tests defers to Kr(14), and every other case
    /// is true.
    /// </summary>
    internal override bool T {
        get {
            if (QU7iFn() == null) {
                return false;
            }
            bool notQualified = !((QU7)this).N().S3();
            if (notQualified) {
                return false;
            }
            if (!this.IsLastOfLine()) {
                if (!nUZ.B(tr().p3()) || cr().a().dK()) {
                    if (!((QU7)this).N().Z3() || !this.IsMarkedSpace()) {
                        if (this.IsSingleSpace()) {
                            return this.Kr((fUq)14);
                        }
                    }
                }
            }
            return true;
        }
    }
    internal override bool K {
        get {
            return QU7iFn() != null && (!((QU7)this).N().S3() || tr().cK() && this.IsSingleSpace() && !this.Kr((fUq)2) && !this.IsLastOfLine());
        }
    }
    [ZenbeMex.XAttr.zCn]
    private bool IsLastOfLine() {
        return (object)EU7iFn3().F3() == (object)this;
    }
    /// <summary>
    /// Kind 1 gives ceil(O/4), e.g. O=10 gives 3, and kind 2 uses Jh.E unless suppressed. Other
    /// kinds give 0, as do an attached ZK() and a superscript span with Kr(8).
    /// </summary>
    internal override int AUqiFGK(GU5 kind) {
        if (ZK() != null) {
            return 0;
        }
        if (tr().pK() == JCi.Superscript && this.Kr((fUq)8)) {
            return 0;
        }
        int amount = 0;
        bool lineFlag = ((QU7)this).N().S3();
        bool noLineFlag = !lineFlag;
        switch (kind) {
        case (GU5)1:
            if (noLineFlag || this.IsSingleSpace() && !this.Kr((fUq)6)) {
                amount = (int)System.Math.Ceiling(((AUq)this).O / 4d);
            }
            break;
        case (GU5)2:
            bool suppressed = ((QU7)this).N().k3() && ((QU7)this).N().S3() && !tr().tr().U().V3();
            if (!suppressed) {
                if (noLineFlag || this.IsSingleSpace()) {
                    bool useAlternate = lineFlag && !tr().cK();
                    amount = Jh.E(((AUq)this).O, tr().tr(), useAlternate);
                }
            }
            break;
        }
        return amount;
    }
    /// <summary>
    /// Integer halving truncates, so O=7 gives 3. Kind 2, a present ZK() or Kr(8) give 0.
    /// </summary>
    internal int GetHalfWidthReduction(GU5 kind) {
        if (ZK() != null || this.Kr((fUq)8) || kind == (GU5)2) {
            return 0;
        }
        int amount = 0;
        bool noLineFlag = !((QU7)this).N().S3();
        if (noLineFlag || this.IsSingleSpace() && !this.Kr((fUq)6)) {
            amount = ((AUq)this).O / 2;
        }
        return amount;
    }
    [ZenbeMex.XAttr.zCn]
    internal bool IsSingleSpace() {
        return ((AUq)this).m == 1 && !this.Kr((fUq)1);
    }
    [ZenbeMex.XAttr.zCn]
    private bool IsMarkedSpace() {
        if (this.a()) {
            return false;
        }
        return this.Kr((fUq)16);
    }
    internal override bool U {
        get {
            return !this.B();
        }
    }
    internal override ZenbeMex.Shaping.UnicodeScript g {
        get {
            return ZenbeMex.Shaping.UnicodeScript.Common;
        }
    }
}

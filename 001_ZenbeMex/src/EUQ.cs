/// <summary>
/// Widens the base acceptance test so that a Line item is also accepted when the connection has no
/// anchor, or when it shares the anchor's parent without being the anchor itself.
/// </summary>
internal sealed class EUQ : PUQ {
    internal EUQ(qU7 owner, bUQ connection) : base(owner) {
        this.d = connection;
    }

    internal bUQ v() {
        return this.d;
    }

    protected override bool PUQiFg(PUQ other, jUZ item) {
        bool accepted = base.PUQiFg(other, item);
        accepted = accepted || this.IsConnectableLine(item);
        return accepted;
    }

    private bool IsConnectableLine(jUZ item) {
        if (item.EU7iFu() != EUJ.Line) {
            return false;
        }

        WU5 anchor = this.v().EU7iFn3();
        if (anchor == null) {
            return true;
        }

        // The object casts force reference comparisons, so any overloaded equality on these types
        // is bypassed.
        bool sameParent = (object)item.QU7iFO() == (object)anchor.T3();
        bool connectable = sameParent && !((object)anchor == (object)item);
        return connectable;
    }
}

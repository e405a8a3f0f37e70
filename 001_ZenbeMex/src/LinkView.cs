/// <summary>
/// Adapts a Link to LinkViewBase, reading Index and IsEnabled from the link on each call.
/// </summary>
internal sealed class LinkView : LinkViewBase {
    internal LinkView(Link e) {
        cwpp = e;
        // GetLinkCount returns this stored value and never calls cgab() again.
        cwpq = e.cgab();
    }
    internal Link GetLink() {
        return cwpp;
    }
    internal override int Index {
        get {
            return GetLink().drtr;
        }
    }
    internal override int GetLinkCount() {
        return cwpq;
    }
    internal override bool IsEnabled {
        get {
            return GetLink().drtw;
        }
    }
}

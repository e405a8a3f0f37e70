internal sealed partial class CefLinkedHolder : eo {
    /// <summary>
    /// Returns the uck field as is, with no null check.
    /// </summary>
    public cef GetLinked() {
        return uck;
    }
}

internal sealed partial class CefValueHolder : gks {
    /// <summary>
    /// Returns the nvp field as is, with no check or conversion.
    /// </summary>
    public cef GetValue() {
        return nvp;
    }
}

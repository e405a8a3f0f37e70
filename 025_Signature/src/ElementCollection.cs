/// <summary>
/// Ordered list of number and text pairs; LicenseManager uses it to gather matching product
/// options.
/// </summary>
internal sealed class ElementCollection : System.Collections.ObjectModel.Collection<LongAndText> {
    public ElementCollection() {
    }
}

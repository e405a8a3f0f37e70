/// <summary>
/// Descriptor subclass that only hands one fixed table string to its base.
/// </summary>
internal sealed class ValidationException4 : FormatDescriptorBase {
    internal ValidationException4() : base(StringTable2.Lookup(-2076439111)) {
    }
}

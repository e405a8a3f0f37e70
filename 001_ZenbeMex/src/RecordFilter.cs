/// <summary>
/// A filter that reports only the Implode compression method as eligible.
/// </summary>
internal sealed class RecordFilter : FilterBase2 {
    public RecordFilter(int code, IWarningHandler warningHandler, FilterSettings settings) : base(code, warningHandler, settings) {
    }

    internal override bool IsEligible(CompressionMethod method) {
        return method == CompressionMethod.Implode;
    }
}

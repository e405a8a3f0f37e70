/// <summary>
/// Wraps a RecordBase3 by passing it to the base constructor, adding nothing.
/// </summary>
internal sealed class GradientWrapper : RecordBase3 {
    internal GradientWrapper(RecordBase3 source) : base(source) {
    }
}

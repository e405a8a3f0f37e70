/// <summary>
/// Stores a non-negative length and marks it as set. NaN or negative values are ignored, leaving
/// both the earlier length and the set flag unchanged. Handle passes the option itself to the sink.
/// </summary>
internal sealed class LengthOption : IResultHandler {
    private bool isSet;
    private double length;
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsComplete() => this.isSet;
    internal double GetLength() {
        return this.length;
    }
    internal void SetLength(double value) {
        if (double.IsNaN(value) || value < 0.0) {
            return;
        }
        this.length = value;
        this.isSet = true;
    }
    public void Handle(IMessageSink sink) {
        sink.Dispatch(this);
    }
}

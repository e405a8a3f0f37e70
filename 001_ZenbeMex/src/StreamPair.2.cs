/// <summary>
/// Holds an IStyleNode input and an ITypedValue output in readonly fields set at construction;
/// neither is checked for null.
/// </summary>
internal sealed class StreamPair {
    private readonly IStyleNode inputSource;
    private readonly ITypedValue outputSink;
    internal StreamPair(IStyleNode inputSource, ITypedValue outputSink) {
        this.inputSource = inputSource;
        this.outputSink = outputSink;
    }
    internal IStyleNode GetInputSource() {
        return inputSource;
    }
    internal ITypedValue GetOutputSink() {
        return outputSink;
    }
}

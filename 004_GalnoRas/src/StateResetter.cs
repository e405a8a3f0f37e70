/// <summary>
/// Applying this pops the inflater's current frame and does nothing else.
/// </summary>
internal sealed class StateResetter : ObjectFactory {
    public override void Apply(StreamInflater inflater) {
        inflater.PopFrame();
    }
}

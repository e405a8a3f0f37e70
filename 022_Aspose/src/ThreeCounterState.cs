/// <summary>
/// Loaded object holding three integer counters, all starting at zero.
/// </summary>
internal sealed class ThreeCounterState : LoadedObject {
    private int first;
    private int second;
    private int third;
    public ThreeCounterState() {
    }
}

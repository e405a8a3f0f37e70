/// <summary>
/// Adapts a ByteSink2 to spp: resetting and reading a chunk both call eabh(sink.yae, 0), and
/// UpdateCounters sets yag and yah to yaf minus eabi().
/// </summary>
internal sealed class EngineStateAdapter : spp {
    private ByteSink2 sink;
    public EngineStateAdapter(ByteSink2 sink) {
        this.sink = sink;
    }
    public override void ResetPosition() {
        eabh(sink.yae, 0);
    }
    public override bool ReadNextChunk() {
        sink.yah = sink.yaf;
        sink.yci();
        eabh(sink.yae, 0);
        return true;
    }
    public override void UpdateCounters() {
        sink.yag = sink.yaf - eabi();
        sink.yah = sink.yaf - eabi();
    }
}

/// <summary>
/// Wraps PointObject2 hooks: Close runs steps before and after the base close, OnInitialize calls
/// OnUpdate first, and strings go to AddStringValue.
/// </summary>
internal sealed class CachedCircleExporter : PointObject2 {
    public override void Close() {
        InitializeDataList();
        base.Close();
        SyncContextState();
    }

    public override void WriteString(string value) {
        AddStringValue(value);
    }

    protected override void OnInitialize() {
        OnUpdate();
        base.OnInitialize();
    }
}

/// <summary>
/// Closing first initializes the data list, then runs the base close, then syncs context state.
/// Strings go to AddStringValue. Initialization runs OnUpdate before the base step.
/// </summary>
internal class NamedControl : CircleWriter {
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

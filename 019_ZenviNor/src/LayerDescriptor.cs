/// <summary>
/// Close builds the data list before base closing and syncs context state after; reset writes a
/// false flag; strings go to AddStringValue; initialization runs OnUpdate before the base step.
/// </summary>
internal sealed class LayerDescriptor : FlaggedObject2
{
    public override void Close()
    {
        this.InitializeDataList();
        base.Close();
        this.SyncContextState();
        return;
    }

    protected override void ResetCore()
    {
        this.WriteFlag(false);
        return;
    }

    public override void WriteString(string value)
    {
        this.AddStringValue(value);
        return;
    }

    protected override void OnInitialize()
    {
        this.OnUpdate();
        base.OnInitialize();
        return;
    }
}

/*
 * Extends CadDefaultsApplier: Close runs the base close between InitializeDataList and
 * SyncContextState, and WriteString forwards to AddStringValue.
 */
#nullable disable

internal sealed class CaptionControl : CadDefaultsApplier
{
  public override void Close()
  {
    this.InitializeDataList();
    base.Close();
    this.SyncContextState();
  }

  public override void WriteString(string coordinationKey) => this.AddStringValue(coordinationKey);

  protected override void OnInitialize()
  {
    this.OnUpdate();
    base.OnInitialize();
  }
}

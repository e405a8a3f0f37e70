/*
 * Changes its base writer's behaviour: Close wraps the base call between InitializeDataList and
 * SyncContextState, strings go to AddStringValue, text width is preceded by 0.0, and OnUpdate runs
 * before base initialization.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class TextStyleApplier : EmptyStateWriter
{
  public override void Close()
  {
    this.InitializeDataList();
    base.Close();
    this.SyncContextState();
  }

  protected override void WriteTextWidth()
  {
    this.WriteDouble(0.0);
    this.WriteDouble(this.Leader.TextWidth);
  }

  public override void WriteString(string value) => this.AddStringValue(value);

  protected override void OnInitialize()
  {
    this.OnUpdate();
    base.OnInitialize();
  }
}

/// <summary>
/// Abstract base that adds nothing to RenderSettingsBase but a protected constructor.
/// </summary>
internal abstract class LayerHandlerBase : RenderSettingsBase
{
  protected LayerHandlerBase()
  {
  }
}

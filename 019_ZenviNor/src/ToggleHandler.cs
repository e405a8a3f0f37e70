/// <summary>
/// Document node state whose OnToggle ignores its value, so toggling adds no effect here.
/// </summary>
internal sealed class ToggleHandler : DocumentNodeState
{
	protected override void OnToggle(bool value)
	{
	}
}

/// <summary>
/// Queries enabled, locked and visible flags and a shape; of these, only the enabled flag has a
/// setter.
/// </summary>
internal interface INodeState
{
	bool IsEnabled();

	bool IsLocked();

	ZenbeMex.Drawing.ShapeBase GetShape();

	bool IsVisible();

	void SetEnabled(bool enabled);
}

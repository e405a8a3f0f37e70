/*
 * Caches a single point: each UpdatePosition call copies the source's current point into the field
 * that GetPosition then returns.
 */
using System.Drawing;

internal sealed class CursorPosition : AbstractBase
{
	private PointF position;

	protected override void UpdatePosition()
	{
		SetPosition(GetSource().GetPoint());
	}

	public PointF GetPosition()
	{
		return position;
	}

	private void SetPosition(PointF value)
	{
		position = value;
	}
}

/*
 * Each Update copies the target's bounds into a field, so GetBounds returns the rectangle captured
 * by the latest update.
 */
using System.Drawing;

internal sealed class BoundsCapture : ComponentBase2
{
	private RectangleF bounds;

	protected override void Update()
	{
		SetBounds(GetTarget().GetBounds());
	}

	public RectangleF GetBounds()
	{
		return bounds;
	}

	private void SetBounds(RectangleF value)
	{
		bounds = value;
	}
}

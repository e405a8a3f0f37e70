/*
 * Paints a check-box control in order: frame, then mark, then label. The frame is drawn pressed
 * for any state other than Unchecked. The checked mark is drawn only for Checked.
 */
using System.Drawing;
using ZenbeMex;

internal sealed class FrameBorderPainter : ControlPainter
{
	private readonly CheckBoxData mControl;

	public FrameBorderPainter(DocumentBase document, CheckBoxData control)
		: base(document, control)
	{
		mControl = control;
	}

	protected override void Draw()
	{
		DrawFrame();
		DrawMark();
		DrawLabel();
	}

	private void DrawFrame()
	{
		if (mControl.GetState() != FontFlagValue.Unchecked)
		{
			DrawPressedFrame();
			return;
		}

		DrawNormalFrame();
	}

	private void DrawMark()
	{
		Canvas.Add(mControl.GetState() == FontFlagValue.Checked
			? CheckPainter.CreateChecked(GetBounds())
			: CheckPainter.CreateUnchecked(GetBounds()));
	}

	private void DrawLabel()
	{
		// The label area is the control bounds narrowed by 4 units on the left and right, with the
		// same top and bottom.
		RectangleF bounds = RectangleF.FromLTRB(GetBounds().Left + 4f, GetBounds().Top, GetBounds().Right - 4f, GetBounds().Bottom);
		Canvas.Add(ShapeBounds.Create(mControl, Context).Fit(bounds));
	}
}

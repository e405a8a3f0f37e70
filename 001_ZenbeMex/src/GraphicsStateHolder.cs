/*
 * Wraps a single GraphicsState created at construction behind ICursor: SetPosition stores a path
 * as the active pen, Advance captures the state and applies a y-axis flip to the capture, and the
 * index and move calls do nothing.
 */
using System.Drawing.Imaging;

internal sealed class GraphicsStateHolder : ICursor
{
	private readonly GraphicsState state;

	private BezierPath activePen;

	private Brush4 currentMatrix;

	public GraphicsStateHolder()
	{
		state = new GraphicsState();
	}

	GraphicsState ICursor.GetCurrent()
	{
		return state;
	}

	void ICursor.SetIndex(int value)
	{
	}

	void ICursor.MoveBy(int value)
	{
	}

	void ICursor.SetPosition(BezierPath value)
	{
		SetActivePen(value);
	}

	void ICursor.Advance()
	{
		// Each Advance replaces the previous capture, so only the latest one is kept and flipped.
		SetCurrentMatrix(state.Capture());
		GetCurrentMatrix().Transform(new AffineMatrix(1f, 0f, 0f, -1f, 0f, 0f));
	}

	public bool HasActivePen()
	{
		return GetActivePen() != null;
	}

	public BezierPath GetActivePen()
	{
		return activePen;
	}

	private void SetActivePen(BezierPath value)
	{
		activePen = value;
	}

	public Brush4 GetCurrentMatrix()
	{
		return currentMatrix;
	}

	private void SetCurrentMatrix(Brush4 value)
	{
		currentMatrix = value;
	}
}

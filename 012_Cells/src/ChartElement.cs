/*
 * Abstract chart element holding an EvalContext and a Width fixed at construction; subclasses
 * supply the model, the items, the layout within a rectangle and visibility, and CreateCursor
 * wraps the element in a private cursor.
 */
using System.Collections;
using System.Drawing;

internal abstract class ChartElement
{
	internal readonly EvalContext Owner;

	internal readonly double Width;

	protected ChartElement(EvalContext pm, double dpi)
	{
		Owner = pm;
		Width = dpi;
	}

	internal abstract Cell4 CreateModel();

	protected ScaleContext CreateCursor()
	{
		// Each call returns a new cursor bound to this element; none is cached.
		return new ElementCursor(this);
	}

	[Toggle(true)]
	public abstract ArrayList GetItems(RectangleF r);

	[Toggle(true)]
	public abstract DrawingGroup Arrange(RectangleF r, double[] heights, Alignment8 resize, Alignment8 anchor);

	[Toggle(true)]
	public abstract bool IsVisible();

	private sealed class ElementCursor : ScaleContext
	{
		[Tracked]
		private readonly ChartElement owner;

		private EvalContext context;

		internal ElementCursor(ChartElement owner)
		{
			this.owner = owner;
			context = owner.Owner;
		}
	}
}

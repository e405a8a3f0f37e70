/*
 * Abstract base for objects rendered either to a report visitor or to a text writer. It holds an
 * optional target graphic node and an enabled flag that starts true.
 */
using System.IO;
using Aspose.Cells;

internal abstract class IDrawable
{
	[TrackedAttribute]
	private GraphicNode target;

	private bool enabled = true;

	[ToggleAttribute(true)]
	public abstract void Render(ReportVisitor visitor);

	[ToggleAttribute(true)]
	public abstract void Render(TextWriter writer);

	protected IDrawable()
	{
	}

	public GraphicNode GetTarget()
	{
		return target;
	}

	public void SetTarget(GraphicNode value)
	{
		target = value;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}

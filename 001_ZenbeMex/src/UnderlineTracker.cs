/*
 * Groups consecutive layout nodes into underline runs. TrackRun is called for each node in order,
 * and FlushRun completes any run left open. Runs start on underlined or hidden-font nodes and
 * break at boundaries, on plain nodes and on color changes.
 */
using System;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Layout;

internal sealed class UnderlineTracker
{
	internal UnderlineTracker(LayoutContext d)
	{
		this.context = d;
	}

	private ColorValue GetUnderlineColor(Font d)
	{
		// An auto underline color falls back to the font color, resolved by the layout context.
		ColorValue color = d.GetUnderlineColorValue();
		if (!color.IsAuto())
		{
			return color;
		}
		return this.context.ResolveColor(d.GetColorValue());
	}

	internal void TrackRun(ICommentNode d)
	{
		this.lastNode = d;
		if (this.currentRun == null)
		{
			if (d.IsUnderlined() || d.GetFont().Hidden)
			{
				this.currentRun = new UnderlineRun(d, this.GetUnderlineColor(d.GetFont()));
			}
		}
		else
		{
			ColorValue color = this.GetUnderlineColor(d.GetFont());
			// A boundary, or a node that is neither hidden nor underlined, completes the run. A
			// replacement run starts only if the node is underlined.
			if (this.currentRun.IsBoundary(d) || (!d.GetFont().Hidden && !d.IsUnderlined()))
			{
				this.currentRun.Complete(d, false, this.context);
				this.currentRun = ((!d.IsUnderlined()) ? null : new UnderlineRun(d, color));
			}
			else if (this.currentRun.HasColorChange(d, color))
			{
				this.currentRun.Close(d, false);
				this.currentRun.Restart(d, color);
			}
		}
		if (this.currentRun != null && !d.IsEmpty())
		{
			this.currentRun.Append(d);
		}
		// currentRun is never null here, because an underlined node has either joined an open run
		// or started a new one above.
		if (d.IsUnderlined() && d.IsLast())
		{
			this.currentRun.Complete(d, true, this.context);
			this.currentRun = null;
		}
	}

	internal void FlushRun()
	{
		if (!this.HasActiveRun())
		{
			return;
		}
		this.currentRun.Complete(this.lastNode, this.lastNode.IsUnderlined() || this.lastNode.GetFont().Hidden, this.context);
		this.currentRun = null;
	}

	internal bool HasActiveRun()
	{
		return this.currentRun != null;
	}

	internal static bool IsDoubleUnderline(Underline d)
	{
		return d == Underline.Double || d == Underline.WavyDouble;
	}

	internal static bool IsWavyUnderline(Underline d)
	{
		switch (d)
		{
		case Underline.Wavy:
		case Underline.WavyHeavy:
		case Underline.WavyDouble:
			return true;
		default:
			return false;
		}
	}

	private readonly LayoutContext context;

	private UnderlineRun currentRun;

	private ICommentNode lastNode;
}

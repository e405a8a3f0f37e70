/*
 * Walks a shape tree as a visitor and rebuilds it as copies in which each drawn shape and line is
 * redrawn with a StrokeStyle fill of one colour and width, using round joins. Each visited group
 * is cloned through a shared cloneMap, emptied, added to the current group and pushed, so children
 * land in the matching copy and PopGroup returns to the parent. CreateStroke is the entry point:
 * it builds the painter, walks the group and returns the root copy, post-processed unless the mode
 * is None.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;

internal sealed class GraphicsPathPainter : NodeVisitor2
{
	private readonly MeasureMode mode;
	private readonly double width;
	private readonly ColorValue color;
	private readonly Dictionary<object, object> cloneMap;
	private readonly Stack<GroupShape4> groups = new Stack<GroupShape4>();
	private GraphicsPathPainter(double width, ColorValue color, MeasureMode mode)
	{
		this.width = width;
		this.color = color;
		this.mode = mode;
		cloneMap = new Dictionary<object, object>();
		// A root group with a null argument sits at the bottom of the stack, so Current() always
		// has a target, and after a balanced walk it returns this root.
		groups.Push(new GroupShape4(null));
	}
	
	internal static GroupShape4 CreateStroke(GroupShape4 group, WrappedExpression expression, IPageContext page)
	{
		if (MathUtil.adyp(expression.GetSource().efzq()))
		{
			return group;
		}
		MeasureMode strokeMode = page.GetDrawing().byrg();
		ColorValue strokeColor = expression.GetSource().adun().cajk(page.GetSettings(), null);
		// Alpha is read before the CenterArrow branch forces the colour opaque, so in that mode
		// shapes are drawn opaque and the original alpha is applied to the whole result at 212.
		int alpha = strokeColor.azgy();
		if (strokeMode == MeasureMode.CenterArrow)
		{
			strokeColor = new ColorValue(255, strokeColor);
		}
		GraphicsPathPainter painter = new GraphicsPathPainter(expression.GetSource().efzq(), strokeColor, strokeMode);
		group.Accept(painter);
		if (strokeMode == MeasureMode.None)
		{
			return painter.Current();
		}
		GroupShape4 result = (alpha == 255) ? painter.Current() : emm.aznc(painter.Current(), alpha, ConfigurationSource.EmuPerPoint, page.fkoh);
		ItemState state = new ItemState();
		// The effect is set up from half the stroke width, as returned by efzq().
		state.Ratio(expression.epag(expression.GetSource().efzq() / 2d));
		return ((IPointMapper)new EffectRenderer(state, expression.epah())).Map(result);
	}
	
	public override void PushGroup(GroupShape4 group)
	{
		BeginGroup(group);
	}
	
	public override void PopGroup(GroupShape4 group)
	{
		EndGroup();
	}
	
	public override void DrawShape(DrawingShape shape)
	{
		// A shape is skipped only when its stroke is null or reports cezx(), and its fill, or the
		// fill's eiam(), is null or reports cezx().
		if (shape.GetStroke() == null || shape.GetStroke().cezx())
		{
			if (shape.GetFill() == null || shape.GetFill().eiam() == null || shape.GetFill().eiam().cezx())
			{
				return;
			}
		}
		
		DrawingShape copy = shape.CloneShape();
		copy.SetStroke(null);
		
		copy.SetFill(new StrokeStyle(color, (float)width));
		copy.GetFill().eiae(LineJoin.Round);
		
		if (mode == MeasureMode.None)
		{
			// In None mode each copy is processed on its own by emm.aznc with the width and
			// colour, because CreateStroke returns early for that mode.
			Current().bwow(emm.aznc(copy, width, color));
		}
		else
		{
			Current().bwow(copy);
		}
	}
	
	public override void DrawLine(ImageNode2 line)
	{
		DrawingShape copy = DrawingShape.ciot(line.zwe());
		copy.SetFill(new StrokeStyle(color, (float)width));
		copy.GetFill().eiae(LineJoin.Round);
		if (mode == MeasureMode.None)
		{
			Current().bwow(emm.aznc(copy, width, color));
		}
		else
		{
			Current().bwow(copy);
		}
	}
	
	private void BeginGroup(GroupShape4 group)
	{
		GroupShape4 copy = CloneGroup(group);
		Current().bwow(copy);
		groups.Push(copy);
	}
	
	private void EndGroup()
	{
		groups.Pop();
	}
	
	private GroupShape4 CloneGroup(GroupShape4 group)
	{
		GroupShape4 copy = (GroupShape4)group.Clone(cloneMap);
		copy.SecondaryPath(null);
		copy.bwow();
		return copy;
	}
	
	private GroupShape4 Current()
	{
		return groups.Peek();
	}
}

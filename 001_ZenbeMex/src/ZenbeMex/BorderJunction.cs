/*
 * Models a grid point where border segments meet, linked to up to four neighboring junctions.
 * Border getters return Border.fcqa whenever the neighbor on that side is missing. The left and
 * right borders come from the neighbors' stored upper and lower borders. ResolveJunction must run
 * once links and borders are set, because it fills the type and edge flags that the Is*, Has*Edge
 * and CountEdgeFlags queries read.
 */
using System.Drawing;

namespace ZenbeMex;

internal sealed class BorderJunction
{
	private ZenbeMex.Border upperBorder;

	private ZenbeMex.Border lowerBorder;

	/// <summary>
	/// Written by SetLeftBorder despite that name, and read only through GetLeftSideBorder.
	/// </summary>
	private ZenbeMex.Border leftSideBorder;

	private ZenbeMex.Border rightSideBorder;

	[XAttr.xzi]
	private BorderJunction upperNeighbor;

	[XAttr.xzi]
	private BorderJunction leftNeighbor;

	[XAttr.xzi]
	private BorderJunction lowerNeighbor;

	[XAttr.xzi]
	private BorderJunction rightNeighbor;

	private JunctionType junctionType;

	private EdgeFlags2 edgeFlags;

	private PointF position = PointF.Empty;

	/// <summary>
	/// Vertical and Both let span searches continue downward; Horizontal and Both let them continue
	/// rightward.
	/// </summary>
	private CellKind kind;

	public BorderJunction()
	{
	}

	internal void ResolveJunction()
	{
		edgeFlags = 0;
		bool isCustomShading = false;
		// Each passing pair test sets two flags and overwrites isCustomShading, so the last
		// passing test decides: upper/lower passing with true and then right/upper passing with
		// false ends as Visible, not Partial.
		if (GetUpperBorder().fcqb(GetLowerBorder(), out var definesShading))
		{
			edgeFlags |= EdgeFlags2.Left;
			edgeFlags |= EdgeFlags2.Top;
			isCustomShading = definesShading;
		}
		if (GetLowerBorder().fcqb(GetLeftBorder(), out definesShading))
		{
			edgeFlags |= EdgeFlags2.Top;
			edgeFlags |= EdgeFlags2.Right;
			isCustomShading = definesShading;
		}
		if (GetLeftBorder().fcqb(GetRightBorder(), out definesShading))
		{
			edgeFlags |= EdgeFlags2.Right;
			edgeFlags |= EdgeFlags2.Bottom;
			isCustomShading = definesShading;
		}
		if (GetRightBorder().fcqb(GetUpperBorder(), out definesShading))
		{
			edgeFlags |= EdgeFlags2.Bottom;
			edgeFlags |= EdgeFlags2.Left;
			isCustomShading = definesShading;
		}
		// Only when no pair test passed does the fallback choose End, Corner or None.
		if (edgeFlags != 0)
		{
			junctionType = (isCustomShading ? JunctionType.Partial : JunctionType.Visible);
		}
		else if (GetUpperBorder().fcqb(GetLeftBorder()))
		{
			junctionType = JunctionType.End;
			// End becomes Corner when lower/right also pass, the lower border shares the upper's
			// LineStyle and the lower fcqe value is greater.
			if (GetLowerBorder().fcqb(GetRightBorder()) && GetLowerBorder().LineStyle == GetUpperBorder().LineStyle && GetLowerBorder().fcqe() > GetUpperBorder().fcqe())
			{
				junctionType = JunctionType.Corner;
			}
		}
		else if (GetLowerBorder().fcqb(GetRightBorder()))
		{
			junctionType = JunctionType.Corner;
		}
		else
		{
			junctionType = JunctionType.None;
		}
	}

	internal PointF GetPosition()
	{
		return position;
	}

	internal void SetPosition(PointF value)
	{
		position = value;
	}

	internal bool HasNoUpperNeighbor()
	{
		return upperNeighbor == null;
	}

	internal bool HasNoLeftNeighbor()
	{
		return leftNeighbor == null;
	}

	internal bool HasNoLowerNeighbor()
	{
		return lowerNeighbor == null;
	}

	internal bool HasNoRightNeighbor()
	{
		return rightNeighbor == null;
	}

	internal ZenbeMex.Border GetUpperBorder()
	{
		if (HasNoUpperNeighbor())
		{
			return ZenbeMex.Border.fcqa;
		}
		return upperBorder;
	}

	internal void SetUpperBorder(ZenbeMex.Border value)
	{
		upperBorder = value;
	}

	/// <summary>
	/// Taken from the left neighbor's upper border, which is itself Border.fcqa when that neighbor
	/// has no upper neighbor.
	/// </summary>
	internal ZenbeMex.Border GetLeftBorder()
	{
		if (this.HasNoLeftNeighbor())
		{
			return ZenbeMex.Border.fcqa;
		}
		return this.leftNeighbor.GetUpperBorder();
	}

	internal ZenbeMex.Border GetLowerBorder()
	{
		if (HasNoLowerNeighbor())
		{
			return ZenbeMex.Border.fcqa;
		}
		return lowerBorder;
	}

	internal void SetLowerBorder(ZenbeMex.Border value)
	{
		lowerBorder = value;
	}

	internal ZenbeMex.Border GetRightBorder()
	{
		if (this.HasNoRightNeighbor())
		{
			return ZenbeMex.Border.fcqa;
		}
		return this.rightNeighbor.GetLowerBorder();
	}

	/// <summary>
	/// Shown only when lower and left neighbors exist and the lower neighbor's kind is neither
	/// Horizontal nor Both.
	/// </summary>
	internal ZenbeMex.Border GetLeftSideBorder()
	{
		if (this.HasNoLowerNeighbor() || this.HasNoLeftNeighbor() || GetLowerNeighbor().GetKind() == CellKind.Horizontal || GetLowerNeighbor().GetKind() == CellKind.Both)
		{
			return ZenbeMex.Border.fcqa;
		}
		return leftSideBorder;
	}

	internal void SetLeftBorder(ZenbeMex.Border value)
	{
		leftSideBorder = value;
	}

	/// <summary>
	/// Unlike the left side, this tests the junction's own kind, hiding the border for Vertical or
	/// Both as well as when a right or left neighbor is missing.
	/// </summary>
	internal ZenbeMex.Border GetRightSideBorder()
	{
		if (this.HasNoRightNeighbor() || this.HasNoLeftNeighbor() || GetKind() == CellKind.Vertical || GetKind() == CellKind.Both)
		{
			return ZenbeMex.Border.fcqa;
		}
		return rightSideBorder;
	}

	internal void SetRightBorder(ZenbeMex.Border value)
	{
		rightSideBorder = value;
	}

	/// <summary>
	/// Descends while each junction is Vertical or Both and has a further lower neighbor, then
	/// anchors the stop point with FindLeftAnchor.
	/// </summary>
	internal BorderJunction FindLowerSpanStart()
	{
		if (this.HasNoLowerNeighbor() || this.HasNoLeftNeighbor())
		{
			return null;
		}
		BorderJunction junction = GetLowerNeighbor();
		while (junction != null && !junction.HasNoLowerNeighbor() && (junction.GetKind() == CellKind.Vertical || junction.GetKind() == CellKind.Both))
		{
			junction = junction.GetLowerNeighbor();
		}
		junction = FindLeftAnchor(junction);
		return junction;
	}

	/// <summary>
	/// Walks right while the kind is Horizontal or Both, anchors there and returns the anchor's
	/// right neighbor, possibly null.
	/// </summary>
	internal BorderJunction FindLowerSpanEnd()
	{
		if (this.HasNoRightNeighbor() || this.HasNoLeftNeighbor())
		{
			return null;
		}
		BorderJunction junction = this;
		while (junction != null && !junction.HasNoRightNeighbor() && (junction.GetKind() == CellKind.Horizontal || junction.GetKind() == CellKind.Both))
		{
			junction = junction.GetRightNeighbor();
		}
		junction = FindLeftAnchor(junction);
		junction = junction?.GetRightNeighbor();
		return junction;
	}

	internal BorderJunction GetUpperNeighbor()
	{
		return upperNeighbor;
	}

	internal void SetUpperNeighbor(BorderJunction value)
	{
		upperNeighbor = value;
	}

	internal BorderJunction GetLeftNeighbor()
	{
		return leftNeighbor;
	}

	internal void SetLeftNeighbor(BorderJunction value)
	{
		leftNeighbor = value;
	}

	internal BorderJunction GetLowerNeighbor()
	{
		return lowerNeighbor;
	}

	internal void SetLowerNeighbor(BorderJunction value)
	{
		lowerNeighbor = value;
	}

	internal BorderJunction GetRightNeighbor()
	{
		return rightNeighbor;
	}

	internal void SetRightNeighbor(BorderJunction value)
	{
		rightNeighbor = value;
	}

	/// <summary>
	/// Returns the first left neighbor found with its own right link, else the last junction of the
	/// left chain; null stays null.
	/// </summary>
	private static BorderJunction FindLeftAnchor(BorderJunction junction)
	{
		if (junction != null)
		{
			while (junction.GetLeftNeighbor() != null)
			{
				if (junction.GetLeftNeighbor().GetRightNeighbor() != null)
				{
					return junction.GetLeftNeighbor();
				}
				junction = junction.GetLeftNeighbor();
			}
		}
		return junction;
	}

	internal bool IsPartialJunction()
	{
		return junctionType == JunctionType.Partial;
	}

	internal bool IsEndJunction()
	{
		return junctionType == JunctionType.End;
	}

	internal bool IsCornerJunction()
	{
		return junctionType == JunctionType.Corner;
	}

	internal bool IsVisibleJunction()
	{
		if (junctionType != JunctionType.Visible)
		{
			return junctionType == JunctionType.Partial;
		}
		return true;
	}

	/// <summary>
	/// Partial counts as visible; e.g. when only upper/lower passed, Left and Top are set and this
	/// returns 2.
	/// </summary>
	internal int CountEdgeFlags()
	{
		if (!IsVisibleJunction())
		{
			return 0;
		}
		int num = 0;
		if (HasLeftEdge())
		{
			num++;
		}
		if (HasRightEdge())
		{
			num++;
		}
		if (HasTopEdge())
		{
			num++;
		}
		if (HasBottomEdge())
		{
			num++;
		}
		return num;
	}

	internal bool HasLeftEdge()
	{
		return (edgeFlags & EdgeFlags2.Left) != 0;
	}

	internal bool HasRightEdge()
	{
		return (edgeFlags & EdgeFlags2.Right) != 0;
	}

	internal bool HasTopEdge()
	{
		return (edgeFlags & EdgeFlags2.Top) != 0;
	}

	internal bool HasBottomEdge()
	{
		return (edgeFlags & EdgeFlags2.Bottom) != 0;
	}

	internal void Translate(float dx, float dy)
	{
		position = new PointF(position.X + dx, position.Y + dy);
	}

	/// <summary>
	/// Splits the link to the left neighbor only when x lies strictly between the two X values: X
	/// 10 and 30 accept 20 but reject 30. The new junction's upper link points back here.
	/// </summary>
	internal BorderJunction InsertAfterX(float x)
	{
		BorderJunction next = GetLeftNeighbor();
		if (!(GetPosition().X < x) || (!HasNoLeftNeighbor() && !(x < next.GetPosition().X)))
		{
			return null;
		}
		BorderJunction junction = new();
		junction.SetPosition(new PointF(x, GetPosition().Y));
		SetLeftNeighbor(junction);
		junction.SetUpperNeighbor(this);
		if (next != null)
		{
			junction.SetLeftNeighbor(next);
			next.SetUpperNeighbor(junction);
		}
		return junction;
	}

	/// <summary>
	/// With an upper neighbor the insert happens between it and this junction; otherwise a new head
	/// is made only when x is below this X.
	/// </summary>
	internal BorderJunction InsertBeforeX(float x)
	{
		if (!HasNoUpperNeighbor())
		{
			return GetUpperNeighbor().InsertAfterX(x);
		}
		float newX = x;
		PointF pointF = GetPosition();
		if (!(newX < pointF.X))
		{
			return null;
		}
		BorderJunction junction = new();
		float junctionX = x;
		pointF = GetPosition();
		junction.SetPosition(new PointF(junctionX, pointF.Y));
		SetUpperNeighbor(junction);
		junction.SetLeftNeighbor(this);
		return junction;
	}

	/// <summary>
	/// Returns this junction when it has no upper neighbor.
	/// </summary>
	internal BorderJunction GetLastUpperNeighbor()
	{
		BorderJunction current = this;
		BorderJunction last;
		do
		{
			last = current;
			current = current.GetUpperNeighbor();
		}
		while (current != null);
		return last;
	}

	internal CellKind GetKind()
	{
		return kind;
	}

	internal void SetKind(CellKind value)
	{
		kind = value;
	}
}

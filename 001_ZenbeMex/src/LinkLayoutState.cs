/*
 * Holds mutable layout state for links between a source and a target Contour2: two origins, a
 * center point, a flip flag, four integer anchor and offset values, and per-type link lists and
 * port lists for each side. The per-type arrays are sized once from dtio() of the matching graph
 * at construction. Each slot is created on its first request, so repeated calls with the same type
 * return the same list. The setters store values without checks.
 */
using System.Collections.Generic;
using System.Drawing;

internal sealed class LinkLayoutState
{
	private readonly Contour2 sourceGraph;

	private readonly Contour2 targetGraph;

	/// <summary>
	/// The slots hold List&lt;PointSegment&gt; instances typed as object; GetSourceLinks and
	/// GetTargetLinks cast them back.
	/// </summary>
	private readonly object[] sourceLinks;

	private readonly object[] targetLinks;

	private readonly IntersectionList[] sourcePorts;

	private readonly IntersectionList[] targetPorts;

	private PointF sourceOrigin;

	private PointF targetOrigin;

	private int anchorX;

	private int anchorY;

	private int offsetX;

	private int offsetY;

	private PointF centerPoint;

	private bool isFlipped;

	internal LinkLayoutState(Contour2 source, Contour2 target)
	{
		this.sourceGraph = source;
		this.targetGraph = target;
		// dtio() is read only here, so the array lengths fix the valid type range for each side. A
		// type outside 0 to dtio() - 1 makes the getters throw IndexOutOfRangeException.
		this.sourceLinks = new object[source.dtio()];
		this.targetLinks = new object[target.dtio()];
		this.sourcePorts = new IntersectionList[source.dtio()];
		this.targetPorts = new IntersectionList[target.dtio()];
	}

	internal Contour2 GetSourceGraph()
	{
		return sourceGraph;
	}

	internal Contour2 GetTargetGraph()
	{
		return targetGraph;
	}

	internal PointF GetSourceOrigin()
	{
		return sourceOrigin;
	}

	internal void SetSourceOrigin(PointF pos)
	{
		sourceOrigin = pos;
	}

	internal PointF GetTargetOrigin()
	{
		return targetOrigin;
	}

	internal void SetTargetOrigin(PointF pos)
	{
		targetOrigin = pos;
	}

	internal PointF GetCenterPoint()
	{
		return centerPoint;
	}

	internal void SetCenterPoint(PointF pos)
	{
		centerPoint = pos;
	}

	internal bool GetIsFlipped()
	{
		return isFlipped;
	}

	internal void SetIsFlipped(bool b)
	{
		isFlipped = b;
	}

	internal int GetAnchorX()
	{
		return anchorX;
	}

	internal void SetAnchorX(int top)
	{
		anchorX = top;
	}

	internal int GetAnchorY()
	{
		return anchorY;
	}

	internal void SetAnchorY(int bottom)
	{
		anchorY = bottom;
	}

	internal int GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(int left)
	{
		offsetX = left;
	}

	internal int GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(int right)
	{
		offsetY = right;
	}

	internal IList<PointSegment> GetSourceLinks(int type)
	{
		// The first call for a type creates an empty list; later calls return that same instance,
		// so items added through it persist.
		if (sourceLinks[type] == null)
		{
			sourceLinks[type] = new List<PointSegment>();
		}
		return (IList<PointSegment>)sourceLinks[type];
	}

	internal IList<PointSegment> GetTargetLinks(int type)
	{
		if (targetLinks[type] == null)
		{
			targetLinks[type] = new List<PointSegment>();
		}
		return (IList<PointSegment>)targetLinks[type];
	}

	internal IntersectionList GetSourcePort(int type)
	{
		// Like the link lists, each port list is created once per type and then reused.
		if (sourcePorts[type] == null)
		{
			sourcePorts[type] = new IntersectionList();
		}
		return sourcePorts[type];
	}

	internal IntersectionList GetTargetPort(int type)
	{
		if (targetPorts[type] == null)
		{
			targetPorts[type] = new IntersectionList();
		}
		return targetPorts[type];
	}
}

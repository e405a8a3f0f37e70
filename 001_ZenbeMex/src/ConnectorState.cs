/*
 * Holds the mutable state of one connector: the TriangleList at each end, whether each end carries
 * a marker, an anchor point and a selection flag. Setters store values as given without checks.
 * Until a setter runs, the ends are null, the flags false and the anchor (0,0).
 */
using System.Drawing;

internal sealed class ConnectorState
{
	private TriangleList startNode;
	private TriangleList endNode;
	private bool startMarker;
	private bool endMarker;
	private PointF anchorPoint;
	private bool selected;

	internal TriangleList GetStartNode()
	{
		return startNode;
	}

	internal void SetStartNode(TriangleList value)
	{
		startNode = value;
	}

	internal TriangleList GetEndNode()
	{
		return endNode;
	}

	internal void SetEndNode(TriangleList value)
	{
		endNode = value;
	}

	internal bool HasStartMarker()
	{
		return startMarker;
	}

	internal void SetStartMarker(bool value)
	{
		startMarker = value;
	}

	internal bool HasEndMarker()
	{
		return endMarker;
	}

	internal void SetEndMarker(bool value)
	{
		endMarker = value;
	}

	internal PointF GetAnchorPoint()
	{
		return anchorPoint;
	}

	internal void SetAnchorPoint(PointF value)
	{
		anchorPoint = value;
	}

	internal bool IsSelected()
	{
		return selected;
	}

	internal void SetSelected(bool value)
	{
		selected = value;
	}
}

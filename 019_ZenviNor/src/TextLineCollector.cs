/*
 * Gathers text lines from a shape group by visiting it. CollectLines stores the transform and clip
 * mode, resets, calls Visit, then returns each accumulated builder as a trimmed string. Add3 marks
 * the start of each path, and SetSource starts a line at the first segment's start point,
 * continues at later ones, and passes the segment's two handles and end point on as one cubic.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed partial class TextLineCollector : VisualNode
{
	public override void Add3(PathGeometry3 path)
	{
		// The flag makes the next segment begin a new line instead of continuing the current one.
		this.isFirstSegment = true;
		this.isClosed = path.IsClosed();
	}

	public override void SetSource(BezierSegment segment)
	{
		CubicCurve curve;
		bool flag = this.isFirstSegment;
		if (flag)
		{
			curve = segment.GetCurve();
			this.BeginLine(curve.GetStartPoint());
			this.isFirstSegment = false;
		}
		else
		{
			curve = segment.GetCurve();
			this.ContinueLine(curve.GetStartPoint());
		}
		// The start point is not repeated here, since BeginLine or ContinueLine already received
		// it; the order is start handle, end handle, end point.
		Vector3D2[] array = new Vector3D2[3];
		Vector3D2[] array2 = array;
		int num = 0;
		curve = segment.GetCurve();
		array2[num] = curve.GetStartHandle();
		Vector3D2[] array3 = array;
		int num2 = 1;
		curve = segment.GetCurve();
		array3[num2] = curve.GetEndHandle();
		Vector3D2[] array4 = array;
		int num3 = 2;
		curve = segment.GetCurve();
		array4[num3] = curve.GetEndPoint();
		this.AddBezier(array);
	}

	[Portable(true)]
	internal string[] CollectLines(ShapeGroup group, Transform2 transform)
	{
		this.transform = transform;
		this.clipMode = group.GetClip();
		this.Reset();
		group.Visit(this);
		string[] array = new string[this.lines.Count];
		for (int i = 0; i < this.lines.Count; i++)
		{
			// Each builder becomes one string with leading and trailing white space removed.
			array[i] = this.lines[i].ToString().Trim();
		}
		return array;
	}

	private List<StringBuilder> lines = new List<StringBuilder>();

	private Transform2 transform;

	private PolygonFillMode clipMode;

	private bool isFirstSegment;

	private bool isClosed;
}

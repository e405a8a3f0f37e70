/*
 * Holds one vector path: a closed flag, path operations, a shape index and its segments. It starts
 * empty with CombineShapes and no segments, or is built from a LengthRecord and its knot records,
 * each knot turned into a PathSegment against the image size. BuildRecords goes the other way,
 * emitting a LengthRecord header and then one record per segment.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;

internal sealed class VectorPathData2
{
	public VectorPathData2()
	{
		this.SetSegments(new List<PathSegment>());
		this.SetPathOperations(PathOperations.CombineShapes);
	}

	public VectorPathData2(LengthRecord lenghtRecord, List<BezierKnotRecord> bezierKnots, Size imageSize) : this()
	{
		this.SetClosed(lenghtRecord.IsClosed);
		this.SetPathOperations(lenghtRecord.PathOperations);
		this.SetShapeIndex(lenghtRecord.ShapeIndex);
		this.LoadSegments(bezierKnots, imageSize);
	}

	public bool IsClosed()
	{
		return this.isClosed;
	}

	public void SetClosed(bool isPathClosed)
	{
		this.isClosed = isPathClosed;
	}

	public PathOperations GetPathOperations()
	{
		return this.pathOperations;
	}

	public void SetPathOperations(PathOperations pathOperations)
	{
		this.pathOperations = pathOperations;
	}

	public ushort GetShapeIndex()
	{
		return this.shapeIndex;
	}

	public void SetShapeIndex(ushort shapeIndex)
	{
		this.shapeIndex = shapeIndex;
	}

	public List<PathSegment> GetSegments()
	{
		return this.segments;
	}

	private void SetSegments(List<PathSegment> knots)
	{
		this.segments = knots;
	}

	public IEnumerable<VectorPathRecord> BuildRecords(Size imageSize)
	{
		List<VectorPathRecord> list = new List<VectorPathRecord>();
		LengthRecord lengthRecord = new LengthRecord();
		lengthRecord.IsClosed = this.IsClosed();
		// The header count is taken from the current segments, so it matches the records appended
		// after it.
		lengthRecord.BezierKnotRecordsCount = this.GetSegments().Count;
		lengthRecord.PathOperations = this.GetPathOperations();
		lengthRecord.ShapeIndex = this.GetShapeIndex();
		list.Add(lengthRecord);
		foreach (PathSegment segment in this.GetSegments())
		{
			// Every segment is converted with the path's own closed flag and the given image size.
			list.Add(segment.azlb(this.IsClosed(), imageSize));
		}
		return list;
	}

	private void LoadSegments(IEnumerable<BezierKnotRecord> knotRecords, Size imageSize)
	{
		BezierKnotRecord bezierKnotRecord = default(BezierKnotRecord);
		List<PathSegment> knots = new List<PathSegment>();
		foreach (BezierKnotRecord bezierKnotRecord2 in knotRecords)
		{
			bezierKnotRecord = bezierKnotRecord2;
			knots.Add(new PathSegment(bezierKnotRecord, imageSize));
		}
		// The segment list is replaced, not appended to.
		this.SetSegments(knots);
	}

	private bool isClosed;

	private PathOperations pathOperations;

	private ushort shapeIndex;

	private List<PathSegment> segments;
}

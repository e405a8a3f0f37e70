/*
 * Holds a start and end CurveParams that must share an equal key, and at construction derives a
 * TreeNode4 for each by mapping that key's font family together with the segment's eriy() value
 * through an ErrorCorrectionEncoder and calling bknj() on the result. Nothing changes after
 * construction, and the getters return the stored and precomputed values.
 */
using System;

internal sealed class EndpointPair3 : ICipherParameters2
{
	private readonly bool isClosed;

	private readonly CurveParams startSegment;

	private readonly TreeNode4 startSpline;

	private readonly CurveParams endSegment;

	private readonly TreeNode4 endSpline;

	public EndpointPair3(bool closed, CurveParams start, CurveParams end)
	{
		if (start == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246145502));
		}
		if (end == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1246145483));
		}
		FontSpecKey key = start.dyaw();
		// Equal keys are required because the start key's font family is then used to map both
		// segments.
		if (!key.Equals(end.dyaw()))
		{
			throw new ArgumentException(StringTable.cgza(1246146800));
		}
		IPointMapper2 mapper = new ErrorCorrectionEncoder();
		isClosed = closed;
		startSegment = start;
		startSpline = mapper.MapPoint(key.GetFontFamily(), start.eriy()).bknj();
		endSegment = end;
		endSpline = mapper.MapPoint(key.GetFontFamily(), end.eriy()).bknj();
	}

	public bool IsClosed()
	{
		return isClosed;
	}

	public CurveParams GetStartSegment()
	{
		return startSegment;
	}

	public TreeNode4 GetStartSpline()
	{
		return startSpline;
	}

	public CurveParams GetEndSegment()
	{
		return endSegment;
	}

	public TreeNode4 GetEndSpline()
	{
		return endSpline;
	}
}

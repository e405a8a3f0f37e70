/// <summary>
/// Checks that the points of curves lie on their dimension geometry
/// </summary>
internal sealed class ClearanceValidator
{
	private readonly DrawingModel2 model;
	/// <summary>
	/// Reset by every Validate call; CheckPoint adds one for each point lying farther than the
	/// tolerance from the dimension.
	/// </summary>
	private int violationCount;

	internal ClearanceValidator(DrawingModel2 model)
	{
		this.model = model;
		violationCount = 0;
	}

	internal bool Validate()
	{
		// Resetting first keeps earlier runs out of the result, so true means no checked point in
		// any sampler exceeded the tolerance in this run.
		violationCount = 0;
		int i = 0;
		while (i < model.GetColors().Count)
		{
			CheckSampler(model.GetColors()[i]);
			i++;
		}
		if (violationCount == 0)
		{
			return true;
		}
		return false;
	}

	private void CheckSampler(RegionSampler sampler)
	{
		// Samplers whose shape is not a DimensionBase are skipped entirely and add no violations.
		DimensionBase dimension = sampler.GetShape(model) as DimensionBase;
		if (dimension == null)
		{
			return;
		}
		foreach (ValuePair7<IndexedPath> pair in sampler.GetPaths(model))
		{
			IndexedPath path = pair.GetFirst();
			CheckPath(path, dimension, sampler.GetId());
		}
	}

	private void CheckPath(IndexedPath path, DimensionBase dimension, int id)
	{
		int i = 0;
		while (i < path.GetIndices().Length)
		{
			int index = path.GetIndices()[i];
			// Each path index picks a loop from the model, so a loop listed twice in a path is
			// checked twice.
			AxisRangeOptions range = model.GetLoops()[index];
			CheckRange(range, dimension, id);
			i++;
		}
	}

	private void CheckRange(AxisRangeOptions range, DimensionBase dimension, int id)
	{
		ShapeFactoryBase shape = range.ResolveSeries(model);
		Vector3D2 start = range.InterpolateFraction(0d, model);
		Vector3D2 end = range.InterpolateFraction(1d, model);
		int? reference = range.GetStartRef();
		// Endpoints at fractions 0 and 1 are checked only when the range has a reference for them.
		// Control points are checked whenever the resolved shape is a NurbsCurve.
		if (reference.HasValue)
		{
			CheckPoint(start, dimension, range.GetStartRef().Value, id, range.GetStartIndex(), ResourceStrings2.GetString(-923331340), 0.1);
		}
		reference = range.GetEndRef();
		if (reference.HasValue)
		{
			CheckPoint(end, dimension, range.GetEndRef().Value, id, range.GetStartIndex(), ResourceStrings2.GetString(-923331336), 0.1);
		}
		NurbsCurve curve = shape as NurbsCurve;
		if (curve != null)
		{
			for (int i = 0; i < curve.GetControlPoints().Length; i++)
			{
				Vector3D2 point = curve.GetControlPoints()[i];
				CheckPoint(point, dimension, i, id, range.GetStartIndex(), string.Format(ResourceStrings2.GetString(-923331378), i), 0.1);
			}
		}
	}

	private void CheckPoint(Vector3D2 point, DimensionBase dimension, int pointIndex, int id, int startIndex, string label, double tolerance)
	{
		double distance = dimension.DistanceTo(point);
		// Ellipse dimensions never add violations, whatever the distance.
		if (dimension is EllipseCurve2)
		{
			return;
		}
		// Every caller passes 0.1, so a distance of 0.1 passes and 0.1001 counts one violation.
		if (distance > tolerance)
		{
			violationCount++;
		}
	}
}

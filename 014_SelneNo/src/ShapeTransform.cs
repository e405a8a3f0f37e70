/// <summary>
/// Runs a colour value through the curve, matrix and lookup-table stages of a channel set, in an
/// order chosen by IsFirstPrimary. Prepare must run first: it initializes the three curve sets and
/// the LUT offsets. Until then the curve fields are null, so every curve stage is skipped.
/// ApplyTransform places the stages between the post- and pre-adaptation calls and an optional
/// filter. It picks the fullest stage combination the channel set supplies.
/// </summary>
internal sealed class ShapeTransform : ProfileColorTransform
{
	private readonly ChannelSetBase channels;

	private readonly FilterPipeline filter;

	private InvertibleCurve[] firstCurves;

	private InvertibleCurve[] thirdCurves;

	private InvertibleCurve[] secondCurves;

	private readonly AffineMatrix2 matrix;

	public ShapeTransform(BlockCodec source, BlockCodec filterSource)
	{
		// This is null when source is not a ChannelSetBase, and Prepare then throws
		// DecodingException.
		channels = source as ChannelSetBase;
		firstCurves = null;
		thirdCurves = null;
		secondCurves = null;
		matrix = null;
		if (filterSource != null)
		{
			// The filter exists only when a filter source is given; otherwise ApplyTransform skips
			// it.
			filter = new FilterPipeline();
		}
	}

	public override void Prepare()
	{
		base.Prepare();
		if (channels == null)
		{
			throw new DecodingException();
		}
		firstCurves = PrepareCurves(channels.FirstChannels());
		thirdCurves = PrepareCurves(channels.ThirdChannels());
		secondCurves = PrepareCurves(channels.SecondChannels());
		if (channels.PrimaryTable() != null)
		{
			channels.PrimaryTable().ComputeOffsets();
		}
	}

	public override void ApplyTransform(float[] point)
	{
		ApplyPostAdaptation(point);
		if (filter != null)
		{
			filter.ApplyFilter(point);
		}
		ChannelSetBase set = channels;
		int firstSize = set.GetFirstSize();
		int secondSize = set.GetSecondSize();
		AffineMatrix2 curveMatrix = set.CurveData();
		Lut table = set.PrimaryTable();
		// These two block types always use the fixed order matrix, curves, LUT, curves, whatever
		// stages are present. The helpers simply skip any stage that is null.
		bool isSpecialBlock = set is HeaderReader || set is ColorMatrixBlock;
		bool hasAll = thirdCurves != null && curveMatrix != null && secondCurves != null && table != null && firstCurves != null;
		bool hasTable = thirdCurves != null && table != null && firstCurves != null;
		bool hasMatrix = thirdCurves != null && curveMatrix != null && secondCurves != null;
		if (set.IsFirstPrimary())
		{
			if (isSpecialBlock)
			{
				ApplyMatrix(point, curveMatrix);
				ApplyCurves(point, thirdCurves, firstSize);
				ApplyLut(point, table);
				ApplyCurves(point, firstCurves, secondSize);
			}
			else if (hasAll)
			{
				ApplyCurves(point, thirdCurves, firstSize);
				// The matrix runs only for three channels, judged by secondSize or by the curve
				// count. For example, secondSize 4 with 3 curves still applies it.
				if (secondSize == 3 || secondCurves.Length == 3)
				{
					ApplyMatrix(point, curveMatrix);
				}
				ApplyCurves(point, secondCurves, firstSize);
				ApplyLut(point, table);
				ApplyCurves(point, firstCurves, secondSize);
			}
			else if (hasTable)
			{
				ApplyCurves(point, thirdCurves, firstSize);
				ApplyLut(point, table);
				ApplyCurves(point, firstCurves, secondSize);
			}
			else if (secondSize <= 3)
			{
				if (hasMatrix)
				{
					ApplyCurves(point, thirdCurves, firstSize);
					if (secondSize == 3 || secondCurves.Length == 3)
					{
						ApplyMatrix(point, curveMatrix);
					}
					ApplyCurves(point, secondCurves, secondSize);
				}
				else if (thirdCurves != null)
				{
					ApplyCurves(point, thirdCurves, secondSize);
				}
			}
		}
		else if (isSpecialBlock)
		{
			// In this direction the special blocks keep the matrix first but swap the first and
			// third curve sets. The branches below run the primary stages in reverse order.
			ApplyMatrix(point, curveMatrix);
			ApplyCurves(point, firstCurves, firstSize);
			ApplyLut(point, table);
			ApplyCurves(point, thirdCurves, secondSize);
		}
		else if (hasAll)
		{
			ApplyCurves(point, firstCurves, firstSize);
			ApplyLut(point, table);
			ApplyCurves(point, secondCurves, firstSize);
			if (secondSize == 3 || secondCurves.Length == 3)
			{
				ApplyMatrix(point, curveMatrix);
			}
			ApplyCurves(point, thirdCurves, secondSize);
		}
		else if (hasTable)
		{
			ApplyCurves(point, firstCurves, firstSize);
			ApplyLut(point, table);
			ApplyCurves(point, thirdCurves, secondSize);
		}
		else if (firstSize <= 3)
		{
			if (hasMatrix)
			{
				ApplyCurves(point, secondCurves, firstSize);
				if (secondSize == 3 || secondCurves.Length == 3)
				{
					ApplyMatrix(point, curveMatrix);
				}
				ApplyCurves(point, thirdCurves, secondSize);
			}
			else if (thirdCurves != null)
			{
				ApplyCurves(point, thirdCurves, secondSize);
			}
		}
		ApplyPreAdaptation(point);
	}

	/// <summary>
	/// Initializes each curve in place and returns the same array, and a null set stays null.
	/// </summary>
	private static InvertibleCurve[] PrepareCurves(InvertibleCurve[] curves)
	{
		InvertibleCurve[] array = curves;
		if (curves != null)
		{
			for (int i = 0; i < curves.Length; i++)
			{
				array[i].Initialize();
			}
		}
		return array;
	}

	private static void ApplyCurves(float[] point, InvertibleCurve[] curves, int count)
	{
		if (curves != null)
		{
			for (int i = 0; i < count; i++)
			{
				// Only the first count channels are mapped, and each result goes through
				// ColorMath.Clamp.
				point[i] = ColorMath.Clamp(curves[i].EvaluateCurve(point[i]));
			}
		}
	}

	private static void ApplyMatrix(float[] point, AffineMatrix2 transform)
	{
		if (transform != null)
		{
			transform.TransformPoint(point);
		}
	}

	private static void ApplyLut(float[] point, Lut table)
	{
		if (table != null)
		{
			table.Interpolate(point);
		}
	}

	public override bool IsMatrixBased()
	{
		return channels.HasExtraData();
	}
}

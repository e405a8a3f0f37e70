/// <summary>
/// Runs a float color vector through stages supplied by the source reader: three per-channel curve
/// arrays and the ashp() and asho() stages, each applied through whichever Apply overload matches
/// its type. A forward adjustment comes first, then the optional sample pipeline, and a reverse
/// adjustment comes last. PrepareAdaptation must run before Transform, because it fetches and
/// primes the curve arrays that Transform reads. The source's ashm() chooses the stage order, and
/// the other branch runs the same stages roughly reversed. Within each branch, the chain used
/// depends on the reader's kind and on which stages are non-null.
/// </summary>
internal sealed class ChannelCurveApplier : IccColorTransform
{
	private ResourceReaderBase source;

	private FloatSamplePipeline samplePipeline;

	private BlockEntry[] outputCurves;

	private BlockEntry[] inputCurves;

	private BlockEntry[] middleCurves;

	private ColorTransformMatrix matrix;

	/// <summary>
	/// The source must be a ResourceReaderBase for the transform to work. The target reader only
	/// decides whether a FloatSamplePipeline is created.
	/// </summary>
	public ChannelCurveApplier(FontTableReader2 sourceReader, FontTableReader2 targetReader)
	{
		this.source = (sourceReader as ResourceReaderBase);
		this.outputCurves = null;
		this.inputCurves = null;
		this.middleCurves = null;
		this.matrix = null;
		if (targetReader != null)
		{
			this.samplePipeline = new FloatSamplePipeline();
		}
	}

	public override void PrepareAdaptation()
	{
		base.PrepareAdaptation();
		if (this.source == null)
		{
			throw new ImageProcessingException();
		}
		// The curve arrays are looked up once here. Any of them may come back null, which
		// Transform checks before it picks a chain.
		this.outputCurves = ChannelCurveApplier.PrepareCurves(this.source.yfj());
		this.inputCurves = ChannelCurveApplier.PrepareCurves(this.source.yfl());
		this.middleCurves = ChannelCurveApplier.PrepareCurves(this.source.yfk());
		// asho() gets ComputeOffsets here when present, before any Transform applies it.
		if (this.source.asho() != null)
		{
			this.source.asho().ComputeOffsets();
		}
	}

	public override void Transform(float[] values)
	{
		this.ApplyAdjustmentForward(values);
		if (this.samplePipeline != null)
		{
			this.samplePipeline.Process(values);
		}
		// When ashm() is true, the chain goes input curves, middle curves, output curves, reading
		// ashn() channels and writing ashq() channels. The other branch runs these stages in
		// reverse.
		if (this.source.ashm())
		{
			// Slice and version readers get a fixed four-stage chain with ashp() first. Null
			// stages are skipped inside Apply.
			if (this.source is SliceHandler || this.source is VersionHandler)
			{
				ChannelCurveApplier.Apply(values, this.source.ashp());
				ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashn());
				ChannelCurveApplier.Apply(values, this.source.asho());
				ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashq());
			}
			else if (this.source.ashq() > 3)
			{
				if (this.inputCurves != null && this.source.ashp() != null && this.middleCurves != null && this.source.asho() != null && this.outputCurves != null)
				{
					ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashn());
					if (this.source.ashq() == 3 || this.middleCurves.Length == 3)
					{
						ChannelCurveApplier.Apply(values, this.source.ashp());
					}
					ChannelCurveApplier.Apply(values, this.middleCurves, (int)this.source.ashn());
					ChannelCurveApplier.Apply(values, this.source.asho());
					ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashq());
				}
				else if (this.inputCurves != null && this.source.asho() != null && this.outputCurves != null)
				{
					ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashn());
					ChannelCurveApplier.Apply(values, this.source.asho());
					ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashq());
				}
			}
			else if (this.inputCurves != null && this.source.ashp() != null && this.middleCurves != null && this.source.asho() != null && this.outputCurves != null)
			{
				ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashn());
				if (this.source.ashq() == 3 || this.middleCurves.Length == 3)
				{
					ChannelCurveApplier.Apply(values, this.source.ashp());
				}
				ChannelCurveApplier.Apply(values, this.middleCurves, (int)this.source.ashn());
				ChannelCurveApplier.Apply(values, this.source.asho());
				ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashq());
			}
			else if (this.inputCurves != null && this.source.asho() != null && this.outputCurves != null)
			{
				ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashn());
				ChannelCurveApplier.Apply(values, this.source.asho());
				ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashq());
			}
			else if (this.inputCurves != null && this.source.ashp() != null && this.middleCurves != null)
			{
				ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashn());
				if (this.source.ashq() == 3 || this.middleCurves.Length == 3)
				{
					ChannelCurveApplier.Apply(values, this.source.ashp());
				}
				ChannelCurveApplier.Apply(values, this.middleCurves, (int)this.source.ashq());
			}
			else if (this.inputCurves != null)
			{
				ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
			}
		}
		else if (this.source is SliceHandler || this.source is VersionHandler)
		{
			ChannelCurveApplier.Apply(values, this.source.ashp());
			ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashn());
			ChannelCurveApplier.Apply(values, this.source.asho());
			ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
		}
		else if (this.source.ashn() > 3)
		{
			if (this.inputCurves != null && this.source.ashp() != null && this.middleCurves != null && this.source.asho() != null && this.outputCurves != null)
			{
				ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashn());
				ChannelCurveApplier.Apply(values, this.source.asho());
				ChannelCurveApplier.Apply(values, this.middleCurves, (int)this.source.ashn());
				if (this.source.ashq() == 3 || this.middleCurves.Length == 3)
				{
					ChannelCurveApplier.Apply(values, this.source.ashp());
				}
				ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
			}
			else if (this.inputCurves != null && this.source.asho() != null && this.outputCurves != null)
			{
				ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashn());
				ChannelCurveApplier.Apply(values, this.source.asho());
				ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
			}
		}
		else if (this.inputCurves != null && this.source.ashp() != null && this.middleCurves != null && this.source.asho() != null && this.outputCurves != null)
		{
			ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashn());
			ChannelCurveApplier.Apply(values, this.source.asho());
			ChannelCurveApplier.Apply(values, this.middleCurves, (int)this.source.ashn());
			if (this.source.ashq() == 3 || this.middleCurves.Length == 3)
			{
				ChannelCurveApplier.Apply(values, this.source.ashp());
			}
			ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
		}
		else if (this.inputCurves != null && this.source.asho() != null && this.outputCurves != null)
		{
			ChannelCurveApplier.Apply(values, this.outputCurves, (int)this.source.ashn());
			ChannelCurveApplier.Apply(values, this.source.asho());
			ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
		}
		else if (this.inputCurves != null && this.source.ashp() != null && this.middleCurves != null)
		{
			ChannelCurveApplier.Apply(values, this.middleCurves, (int)this.source.ashn());
			if (this.source.ashq() == 3 || this.middleCurves.Length == 3)
			{
				ChannelCurveApplier.Apply(values, this.source.ashp());
			}
			ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
		}
		else if (this.inputCurves != null)
		{
			ChannelCurveApplier.Apply(values, this.inputCurves, (int)this.source.ashq());
		}
		// The reverse adjustment closes every transform, whichever chain ran.
		this.ApplyAdjustmentReverse(values);
	}

	/// <summary>
	/// Calls the parameterless ovl() on each curve and returns the same array, or null, unchanged.
	/// </summary>
	private static BlockEntry[] PrepareCurves(BlockEntry[] curves)
	{
		BlockEntry[] result = curves;
		if (curves != null)
		{
			for (int i = 0; i < curves.Length; i++)
			{
				curves[i].ovl();
			}
		}
		return result;
	}

	/// <summary>
	/// Maps value i through curve i for the first count values and passes each result through
	/// ColorMath3.inr. count must not exceed either array's length, and null curves leave the
	/// values as they are.
	/// </summary>
	private static void Apply(float[] values, BlockEntry[] curves, int count)
	{
		if (curves != null)
		{
			for (int i = 0; i < count; i++)
			{
				values[i] = ColorMath3.inr(curves[i].ovl(values[i]));
			}
		}
	}

	/// <summary>
	/// A null stage is skipped, which lets the chains pass optional matrix and table stages without
	/// checking them.
	/// </summary>
	private static void Apply(float[] values, ColorTransformMatrix transformMatrix)
	{
		if (transformMatrix != null)
		{
			transformMatrix.TransformPoint(values);
		}
	}

	private static void Apply(float[] values, ColorLookupTable table)
	{
		if (table != null)
		{
			table.Interpolate(values);
		}
	}

	/// <summary>
	/// Reports the source reader's own enabled state.
	/// </summary>
	public override bool IsEnabled()
	{
		return this.source.yfm();
	}
}

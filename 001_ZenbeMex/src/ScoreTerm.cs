/// <summary>
/// Holds per-axis start, peak and end values for one region, built from file input or from peak
/// values alone, and evaluates them against a set of coordinates into a scale factor. Evaluate
/// multiplies one factor per axis. The factor is 1 for axes whose triple is out of order, straddles
/// zero or has a zero peak. Any coordinate outside its range makes the whole term 0; otherwise the
/// factor ramps linearly up to 1 at the peak and back down.
/// </summary>
internal sealed class ScoreTerm
{
	private readonly TableOptions start;

	private readonly TableOptions peak;

	private readonly TableOptions end;

	private ScoreTerm(int ilvlMax)
	{
		start = new TableOptions(ilvlMax);
		peak = new TableOptions(ilvlMax);
		end = new TableOptions(ilvlMax);
	}

	public ScoreTerm(TableOptions start, TableOptions peak, TableOptions end)
	{
		this.start = start;
		this.peak = peak;
		this.end = end;
	}

	public static ScoreTerm FromPeak(TableOptions peakValues)
	{
		ScoreTerm term = new ScoreTerm(peakValues.GetValues().Length);
		for (int i = 0; i < peakValues.GetValues().Length; i++)
		{
			Fixed2Dot14 value = peakValues.GetValues()[i];
			term.GetPeak().GetValues()[i] = value;
			// Positive peaks get a range from zero up to the peak, all others from the peak up to
			// zero; a peak of 0.5 gives (0, 0.5, 0.5).
			if (value.GetRawValue() > 0)
			{
				term.GetStart().GetValues()[i] = new Fixed2Dot14(0);
				term.GetEnd().GetValues()[i] = value;
			}
			else
			{
				term.GetStart().GetValues()[i] = value;
				term.GetEnd().GetValues()[i] = new Fixed2Dot14(0);
			}
		}
		return term;
	}

	public static ScoreTerm Read(BinaryInput input, ushort axisCount)
	{
		ScoreTerm term = new ScoreTerm(axisCount);
		for (int i = 0; i < axisCount; i++)
		{
			// Values are read interleaved per axis: start, peak and end for axis 0 come before
			// those for axis 1.
			term.GetStart().GetValues()[i] = new Fixed2Dot14(input.ReadInt16());
			term.GetPeak().GetValues()[i] = new Fixed2Dot14(input.ReadInt16());
			term.GetEnd().GetValues()[i] = new Fixed2Dot14(input.ReadInt16());
		}
		return term;
	}

	public double Evaluate(EvalContext context)
	{
		if (GetStart() == null || GetPeak() == null || GetEnd() == null)
		{
			return 0d;
		}
		double scalar = 1d;
		// The peak count sets the axis count, so the context must supply at least that many
		// coordinates.
		for (int i = 0; i < GetPeak().GetValues().Length; i++)
		{
			double coordinate = context.GetCoordinates()[i].ToDouble();
			double startValue = this.GetStart().GetValues()[i].ToDouble();
			double peakValue = GetPeak().GetValues()[i].ToDouble();
			double endValue = GetEnd().GetValues()[i].ToDouble();
			double factor;
			if (peakValue < startValue || peakValue > endValue)
			{
				factor = 1d;
			}
			else if (startValue < 0d && endValue > 0d && !MathUtil.IsZero(peakValue))
			{
				factor = 1d;
			}
			else if (MathUtil.IsZero(peakValue))
			{
				factor = 1d;
			}
			else
			{
				if (coordinate < startValue || coordinate > endValue)
				{
					return 0d;
				}
				if (MathUtil.AreEqual(coordinate, peakValue))
				{
					factor = 1d;
				}
				else if (coordinate < peakValue)
				{
					// With start 0, peak 0.5 and end 1, coordinate 0.25 gives 0.25 / 0.5 = 0.5,
					// and coordinate 0.75 takes the branch below, giving 0.25 / 0.5 = 0.5.
					factor = (coordinate - startValue) / (peakValue - startValue);
				}
				else
				{
					factor = (endValue - coordinate) / (endValue - peakValue);
				}
			}
			scalar *= factor;
		}
		return scalar;
	}

	public TableOptions GetStart()
	{
		return start;
	}

	public TableOptions GetPeak()
	{
		return peak;
	}

	public TableOptions GetEnd()
	{
		return end;
	}
}

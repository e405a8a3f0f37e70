/// <summary>
/// Keeps a phase that alternates 0, 1, 0, and pairs each phase with a white or black ARGB value and
/// a maximum. The constructor's flag sets the order of the pairs.
/// </summary>
internal class AlternatingCounter
{
	protected readonly int[] primaryLimits;
	protected int[] sampleCounts;
	protected int stepCount = 0;
	protected int phase = 0;
	private readonly int[] maxValues = null;

	public AlternatingCounter(int capacity, bool whiteFirst)
	{
		if (whiteFirst)
		{
			primaryLimits = new int[2]
			{
				ColorConversionHelper.WhiteArgb(),
				ColorConversionHelper.BlackArgb()
			};
			// The maximum 25500 belongs to the white phase; with this flag that is phase 0.
			maxValues = new int[2] { 25500, 0 };
		}
		else
		{
			primaryLimits = new int[2]
			{
				ColorConversionHelper.BlackArgb(),
				ColorConversionHelper.WhiteArgb()
			};
			maxValues = new int[2] { 0, 25500 };
		}
		sampleCounts = new int[capacity + 1];
	}

	public int GetMaxValue()
	{
		return maxValues[phase];
	}

	public int PeekNextPhase()
	{
		int next = phase;
		// Steps a copy, so the stored phase is left unchanged.
		StepPhase(ref next);
		return next;
	}

	public int Phase()
	{
		return phase;
	}

	public int[] SampleCounts()
	{
		return sampleCounts;
	}

	public void ResetPhase()
	{
		phase = 0;
	}

	public void Advance()
	{
		stepCount++;
		StepPhase(ref phase);
	}

	protected void StepPhase(ref int pointer)
	{
		pointer++;
		if (pointer == 2)
		{
			pointer = 0;
		}
	}
}

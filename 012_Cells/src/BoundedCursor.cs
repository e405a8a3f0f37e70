/// <summary>
/// Walks a cursor over cells once for each entry of aivj, tracking the current row and a column
/// position relative to minOffset. It stops early with aivs whenever a helper check such as aivw,
/// aivx, aivy, NextStart or AdvanceWindow reports true. Within one pass, the flags aivm and aivn
/// pick one of three branches: reading cells until rightBound is reached, a follow-on branch once
/// it has been reached, and a branch that compares the row with rowLimit. ResetState runs before
/// each pass so that the row and atjs start from zero. If every pass finishes without an early
/// return, the result is the sum of accumulator from leftBound, with rightBound + 1 as the end
/// argument.
/// </summary>
internal sealed class BoundedCursor : BoundedSolver
{
	private readonly int rowLimit;

	private readonly int columnLimit;

	private int currentRow;

	public BoundedCursor(ICursor[] cursors, EvalContext context, int start, int end, int rowLimit, int columnLimit, int mode)
		: base(cursors, context, start, end, mode)
	{
		this.rowLimit = rowLimit;
		this.columnLimit = columnLimit;
	}

	protected override void ResetState()
	{
		base.ResetState();
		// Clears the per-pass row and column counters after the base state is reset, so each entry
		// of aivj starts from row 0 and column position 0.
		currentRow = 0;
		base.atjs = 0;
	}

	public override Cell2 Compute()
	{
		aivk = 0;
		aivl = true;
		while (aivk < aivj.Length)
		{
			ResetState();
			while (aivr.MoveNext())
			{
				if (aivm)
				{
					currentRow = aivr.CurrentRow();
					if (currentRow > rowLimit)
					{
						if (aivo && aivw())
						{
							return aivs;
						}
						if (aivy() || AdvanceWindow())
						{
							return aivs;
						}
					}
					else
					{
						// The column is taken relative to minOffset before it is checked against
						// atjs and rightBound; for example, column 7 with minOffset 5 gives 2.
						atjr = aivr.CurrentColumn() - minOffset;
						if (atjr > atjs)
						{
							if (aivo && aivw())
							{
								return aivs;
							}
							if (atjr > rightBound)
							{
								if (aivy() || AdvanceWindow())
								{
									return aivs;
								}
								continue;
							}
							CommitRun();
						}
						if (aivx())
						{
							return aivs;
						}
						RecordValue();
						if (atjr == rightBound)
						{
							aivm = false;
							aivn = true;
							if (aivo)
							{
								// Moves atjs past the shifted offset; once it reaches maxOffset,
								// it wraps to 0 and the row count advances by one.
								atjs += minOffset + 1;
								if (atjs == base.maxOffset)
								{
									currentRow++;
									atjs = 0;
								}
							}
						}
						else
						{
							atjs++;
						}
					}
				}
				else if (aivn)
				{
					if (aivo)
					{
						if (aivr.CurrentRow() > currentRow)
						{
							if (aivw())
							{
								return aivs;
							}
						}
						else if (atjs < aivr.CurrentColumn())
						{
							if (aivw())
							{
								return aivs;
							}
						}
						else
						{
							atjs++;
							if (atjs == base.maxOffset)
							{
								currentRow++;
								atjs = 0;
							}
						}
					}
					if (aivy())
					{
						return aivs;
					}
				}
				else
				{
					if (aivo)
					{
						if (aivr.CurrentRow() > currentRow)
						{
							if (aivw())
							{
								return aivs;
							}
							currentRow = aivr.CurrentRow();
						}
						else if (atjs < aivr.CurrentColumn())
						{
							if (aivw())
							{
								return aivs;
							}
							atjr = aivr.CurrentColumn();
						}
						else
						{
							atjr = atjs;
						}
					}
					else
					{
						currentRow = aivr.CurrentRow();
						atjr = aivr.CurrentColumn();
					}
					// Only the row equal to rowLimit is compared with atjo; earlier rows go to
					// aivy, and rows past the limit end the window.
					if (currentRow == rowLimit)
					{
						if (atjr > atjo)
						{
							atjr -= minOffset;
							if (atjr > rightBound)
							{
								if (aivp)
								{
									aivu();
									return aivs;
								}
								atjs = leftBound;
								AdvanceWindow();
							}
							else
							{
								atjs = leftBound;
								CommitRun();
								if (aivx())
								{
									return aivs;
								}
								RecordValue();
							}
						}
						else if (atjr == atjo)
						{
							if (aivx())
							{
								return aivs;
							}
							// A single-column window, where leftBound equals rightBound, goes to
							// HandleZeroCell instead of recording a value.
							if (leftBound == rightBound)
							{
								if (HandleZeroCell())
								{
									return aivs;
								}
							}
							else
							{
								atjr -= minOffset;
								RecordValue();
								if (aivo)
								{
									atjs = atjr + 1;
								}
							}
						}
						else if (aivy())
						{
							return aivs;
						}
					}
					else if (currentRow > rowLimit)
					{
						if (aivo && aivw())
						{
							return aivs;
						}
						if (aivp)
						{
							aivu();
							return aivs;
						}
						AdvanceWindow();
					}
					else if (aivy())
					{
						return aivs;
					}
				}
			}
			if (NextStart())
			{
				return aivs;
			}
			aivk++;
		}
		return new NumberValue(StatisticsHelper.Sum(accumulator, leftBound, rightBound + 1));
	}
}

/*
 * Combines the values from several cursor passes into an accumulator with one slot per index from
 * first to last. The first pass assigns values and later passes multiply into the slots, while
 * aivq fills or scales the skipped slots. Three modes, selected by the aivm and aivn flags, steer
 * how each index is handled. Between passes, NextStart trims zero slots from both ends of the
 * window. The result is the sum of the slots from leftBound to rightBound.
 */
using System.Linq;
using System.Web;

internal class BoundedSolver : SolverBase
{
	/// <summary>
	/// Holds one slot per index, so first = 3 and last = 7 give 5 slots numbered 0 to 4.
	/// </summary>
	protected readonly double[] accumulator;
	protected readonly int minOffset;
	protected readonly int maxOffset;
	protected int startIndex;
	protected int leftBound;
	protected int rightBound;
	protected int currentIndex;
	protected int fillIndex;

	public BoundedSolver(ICursor[] cursors, EvalContext context, int first, int last, int limit) : base(cursors, context)
	{
		minOffset = first;
		maxOffset = limit;
		startIndex = first;
		leftBound = 0;
		rightBound = last - first;
		accumulator = new double[(rightBound + 1)];
	}

	protected override void ResetState()
	{
		base.ResetState();
		fillIndex = 0;
		// In-window mode starts immediately only when the window begins at index 0.
		if (startIndex == 0)
		{
			aivm = true;
		}
		else
		{
			aivm = false;
		}
	}

	protected bool AdvanceWindow()
	{
		// When aivp is set, the window shrinks to the slots already filled, or the method stops
		// through aivu if none were filled. Otherwise, the remaining slots from fillIndex to
		// rightBound are either filled with aivq (first pass) or multiplied by it.
		if (aivp)
		{
			if (fillIndex > leftBound)
			{
				rightBound = fillIndex - 1;
			}
			else
			{
				aivu();
				return true;
			}
		}
		else if (aivl)
		{
			ArrayHelper.Fill(accumulator, fillIndex, rightBound + 1, aivq);
		}
		else
		{
			// After this loop, fillIndex equals rightBound.
			accumulator[fillIndex] *= aivq;
			//multiply
			if (fillIndex < rightBound)
			{
				do
				{
					fillIndex = fillIndex + 1;
					accumulator[fillIndex] *= aivq;
				} while (fillIndex != rightBound);
			}
		}
		aivm = false;
		aivn = true;
		return false;
	}

	protected void CommitRun()
	{
		// Covers the gap of slots from fillIndex up to but not including currentIndex. For
		// example, fillIndex 2 and currentIndex 5 touch slots 2, 3 and 4. Afterwards fillIndex
		// equals currentIndex.
		if (aivp || aivl)
		{
			ArrayHelper.Fill(accumulator, fillIndex, currentIndex, aivq);
			fillIndex = currentIndex;
		}
		else
		{
			accumulator[fillIndex] *= aivq;
			//multiply
			fillIndex += 1;
			if (fillIndex < currentIndex)
			{
				do
				{
					accumulator[fillIndex] *= aivq;
					fillIndex += 1;
				} while (fillIndex != currentIndex);
			}
		}
	}

	protected void RecordValue()
	{
		// Assigning on the first pass and multiplying on later passes leaves each slot as the
		// product across all passes.
		if (aivl)
		{
			accumulator[currentIndex] = aivt;
		}
		else
		{
			accumulator[currentIndex] *= aivt;
			//multiply
		}
	}

	protected bool HandleZeroCell()
	{
		// A zero value ends the computation through aivu.
		if (aivt == 0)
		{
			aivu();
			return true;
		}
		// Callers reach this point with currentIndex still carrying the offset, so minOffset is
		// subtracted here.
		if (aivl)
		{
			accumulator[currentIndex - minOffset] = aivt;
			//remove offset and assign
		}
		else
		{
			accumulator[currentIndex - minOffset] *= aivt;
			//remove offset and multiply
		}
		if (aivo)
		{
			fillIndex = currentIndex + 1;
		}
		aivn = true;
		return false;
	}

	protected bool NextStart()
	{
		// Every pass after the first multiplies instead of assigning.
		aivl = false;
		if (aivm)
		{
			if (aivo && aivw())
			{
				return true;
			}
			AdvanceWindow();
		}
		else if (!(aivn))
		{
			if (aivo && aivw())
			{
				return true;
			}
			else if (aivp)
			{
				aivu();
				return true;
			}
			fillIndex = leftBound;
			AdvanceWindow();
		}
		else if (aivo && fillIndex < maxOffset && aivw())
		{
			return true;
		}
		// On the last cursor the window is not trimmed.
		if (aivk == (aivj.Length - 1))
		{
			return false;
		}
		// Leading zero slots advance leftBound, and startIndex is moved to match in raw index
		// terms. For example, slots [0, 0, 4] with minOffset 3 give leftBound 2 and startIndex 5.
		// If every slot is zero, the computation stops.
		if (accumulator[leftBound] == 0)
		{
			if (leftBound == rightBound)
			{
				//all values are zero
				aivu();
				return true;
			}
			do
			{
				leftBound = leftBound + 1;
				if (accumulator[leftBound] == 0)
				{
					if (leftBound == rightBound)
					{
						//all values are zero
						aivu();
						return true;
					}
				}
				else
				{
					break;
				}
			} while (true);
			startIndex = leftBound + minOffset;
		}
		// This loop stops because the slot at leftBound is known to be non-zero, so rightBound
		// never drops below leftBound.
		if (accumulator[rightBound] == 0)
		{
			do
			{
				rightBound -= 1;
			} while ((accumulator[rightBound] == 0));
		}
		return false;
	}

	public override Cell2 Compute()
	{
		// Starts with the first cursor in assign mode.
		aivk = 0;
		aivl = true;

		while ((aivk < aivj.Length))
		{
			ResetState();
			while (aivr.MoveNext())
			{
				if ((aivm))
				{
					// In in-window mode, raw indexes are converted to slot numbers before they are
					// compared with fillIndex.
					currentIndex = aivr.CurrentIndex() - minOffset;
					//remove offset
					if (currentIndex > fillIndex)
					{
						if (aivo && aivw())
						{
							return aivs;
						}
						if (currentIndex > rightBound)
						{
							// For an index beyond the window, reading continues only when both
							// aivy and AdvanceWindow return false; otherwise aivs is returned.
							if ((!aivy() && !AdvanceWindow()))
							{
								continue;
							}
							return aivs;
						}

						if ((aivx()))
						{
							return aivs;
						}

						CommitRun();
					}
					else if ((aivx()))
					{
						return aivs;
					}

					RecordValue();
					// Filling the last slot completes the window and switches to aivn mode. With
					// aivo set, fillIndex is turned back into a raw index one past the window.
					if (fillIndex == rightBound)
					{
						aivm = false;
						aivn = true;
						if (aivo)
						{
							fillIndex = fillIndex + minOffset + 1;
						}
					}
					else
					{
						fillIndex += 1;
					}
				}
				else if (aivn)
				{
					if (aivo)
					{
						if (fillIndex < aivr.CurrentIndex())
						{
							if (aivw())
							{
								return aivs;
							}
						}
						else
						{
							fillIndex += 1;
						}
					}

					if ((aivy()))
					{
						return aivs;
					}

				}
				else
				{
					// In this mode the raw index is compared with startIndex before the offset is
					// removed.
					currentIndex = aivr.CurrentIndex();
					if (currentIndex > fillIndex)
					{
						if (aivo && aivw())
						{
							return aivs;
						}
						if (currentIndex > startIndex)
						{
							currentIndex -= minOffset;
							//remove offset
							if (currentIndex > rightBound)
							{
								if (aivy())
								{
									return aivs;
								}
								else if (aivp)
								{
									aivu();
									return aivs;
								}
								fillIndex = leftBound;
								AdvanceWindow();
								continue;
							}
							else if (aivx())
							{
								return aivs;
							}
							else if (currentIndex == rightBound)
							{
								if (aivp && aivt == 0)
								{
									aivu();
									return aivs;
								}
								aivn = true;
								fillIndex = leftBound;
								CommitRun();
								RecordValue();
								continue;
							}
							else
							{
								aivm = true;
								fillIndex = leftBound;
								CommitRun();
								RecordValue();
								fillIndex += 1;
								continue;
							}
						}
					}

					if (currentIndex == startIndex)
					{
						if ((aivx()))
						{
							return aivs;
						}

						if (rightBound > leftBound)
						{
							aivm = true;
							currentIndex -= minOffset;
							RecordValue();
							fillIndex = currentIndex + 1;
						}
						else if ((HandleZeroCell()))
						{
							return aivs;
						}

					}
					else
					{
						if (aivy())
						{
							return aivs;
						}

						fillIndex += 1;
					}
				}
			}
			if ((NextStart()))
			{
				return aivs;
			}

			aivk += 1;
		}

		// The end passed here is exclusive, so the sum covers slots leftBound through rightBound
		// inclusive.
		return new NumberValue(StatisticsHelper.Sum(accumulator, leftBound, rightBound + 1));
	}
}

/// <summary>
/// Collects, for each line, the best character position at which the line may be stretched, then
/// hands out a requested size across those positions. Per-character calls to the six-argument asud
/// classify a character with GetBreakType and keep at most one candidate per line in bosg(). asue
/// then sorts every kept candidate by break type and feeds them height in round-robin order. asuc
/// clears the stored state between passes.
/// </summary>
internal sealed class LineBreakLayout : KashidaProcessor
{
	internal LineBreakLayout(System.Collections.Generic.IEnumerable<ValueProvider> lines, KashidaScope controller) : base(lines, controller)
	{
	}

	protected override void asub(int pageIndex)
	{
	}

	/// <summary>
	/// Places the circle at the page index on the x axis and zero on the y axis.
	/// </summary>
	protected override void asud(int pageIndex, out int circleLeft, out int circleTop)
	{
		circleLeft = pageIndex;
		circleTop = 0;
	}

	protected override void asuc()
	{
		this.bosg().Clear();
		this.bosh().Clear();
	}

	protected override void asue(int size)
	{
		// An empty map means no candidates; returning here also keeps the modulo in the loop below
		// from dividing by zero.
		if (this.bosg().Count == 0)
			return;

		BoundContext semaphoreLineBreakPair;
		System.Collections.Generic.List<BoundContext> LineBreakPairs = new System.Collections.Generic.List<BoundContext>();
		int sizeRenderedByLines;
		int index;
		var sizeByElements = new System.Collections.Generic.Dictionary<BoundContext, int>();

		// Flattens the per-line lists into one list and records each candidate's line height, so
		// the loop can add the height of the line a candidate came from.
		foreach (ProviderBase lineKey in this.bosg().Keys)
		{
			foreach (KashidaSpan lineBreakPair in this.bosg()[lineKey])
			{
				LineBreakPairs.Add((BoundContext)lineBreakPair);
				sizeByElements[(BoundContext)lineBreakPair] = lineKey.ComputeHeight();
			}
		}

		// Lower break-type values come first, so they are served first in each round.
		LineBreakPairs.Sort(new ScoreComparer());

		// Round-robin over the sorted candidates, bumping each one's counter and adding its line
		// height until the total reaches size. Example: size 10 with heights 4 and 3 gives 4, 7,
		// then 11, leaving counters of 2 and 1 and the first candidate as the last one touched. A
		// size of zero or less skips the loop.
		for (sizeRenderedByLines = 0, semaphoreLineBreakPair = null, index = 0; sizeRenderedByLines < size; index = (index + 1) % LineBreakPairs.Count)
		{
			semaphoreLineBreakPair = LineBreakPairs[index];
			BoundContext lbp = semaphoreLineBreakPair;
			int i = lbp.dtkf();
			lbp.dtke(i + 1);
			sizeRenderedByLines += sizeByElements[semaphoreLineBreakPair];
		}

		// The last candidate touched receives the overshoot, 11 - 10 = 1 in the example above.
		if (semaphoreLineBreakPair != null)
			semaphoreLineBreakPair.dtkd(sizeRenderedByLines - size);

		return;
	}

	protected override void asud(ValueProvider triplet)
	{
	}

	private static ghh GetBreakType(int documentLastIndex, int index, bool isCharactersEnded, char invalidCharacter, char previousChar, char nextChar, out int transferIndex)
	{
		// True only when index is the last position (documentLastIndex - 1) and the caller has not
		// marked the characters as ended.
		bool isCharactersEnded2 = index == documentLastIndex - 1 && !isCharactersEnded;

		// Tests run in fixed priority order and the first match wins, so reordering branches
		// changes which break type a character gets. Most branches point transferIndex at the
		// preceding character (index - 1).
		if (index > 0 && invalidCharacter == (char)0x640)
		{
			transferIndex = index - 1;
			return ghh.bosk;
		}
		else if (index < documentLastIndex - 1
			&& bey.aiaz((int)invalidCharacter)
			&& KashidaProcessor.bosg(nextChar, invalidCharacter))
		{
			transferIndex = index;
			return ghh.bosl;
		}
		else if (KashidaProcessor.bosi(index, isCharactersEnded2, invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosn;
		}
		else if (KashidaProcessor.bosh(index, isCharactersEnded2, invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosp;
		}
		else if (KashidaProcessor.bosg(index, invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosm;
		}
		else if (KashidaProcessor.bosl(index, isCharactersEnded2, invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosq;
		}
		else if (KashidaProcessor.bosj(index, isCharactersEnded2, invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosr;
		}
		else if (KashidaProcessor.bosg(index, isCharactersEnded2, invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.boso;
		}
		else if (index > 0 && (bey.aibk(invalidCharacter) || invalidCharacter == (char)0x649)
							  && KashidaProcessor.bosg(invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.boss;
		}
		else if (index > 0 && !isCharactersEnded2 && bey.aiba((int)invalidCharacter) && KashidaProcessor.bosg(invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosw;
		}
		else if (index == 0 && invalidCharacter == (char)0x640)
		{
			transferIndex = index;
			return ghh.bost;
		}
		else if (isCharactersEnded2 && bey.aiba((int)invalidCharacter) && KashidaProcessor.bosg(invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosu;
		}
		else if (index > 0 && bey.aibb((int)invalidCharacter) && KashidaProcessor.bosg(invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosv;
		}
		else if (index > 0 && bey.aiba(invalidCharacter) && KashidaProcessor.bosg(invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosy;
		}
		else if (index > 0 && KashidaProcessor.bosg(invalidCharacter, previousChar))
		{
			transferIndex = index - 1;
			return ghh.bosx;
		}
		else
		{
			// No rule matched: both outputs are -1, which the caller treats as "no candidate".
			transferIndex = -1;
			return (ghh)(-1);
		}

	}

	protected override void asud(ProviderBase lineKey, int charLength, bool isCharactersEnded, char invalidCharacter, char previousChar, char nextChar)
	{
		int transferIndex;

		ghh invalidCharType =
			GetBreakType(
				lineKey.ComputeWidth(),
				charLength, isCharactersEnded, invalidCharacter, previousChar, nextChar, out transferIndex);

		if (invalidCharType == (ghh)(-1))
		{
		}
		else
		{
			if (!this.bosg().ContainsKey(lineKey))
				this.bosg().Add(lineKey, new System.Collections.Generic.List<KashidaSpan>());

			System.Collections.Generic.IList<KashidaSpan> charsTransferPair = this.bosg()[lineKey];

			// At most one candidate is kept per line, so more than one here breaks that rule and
			// throws.
			if (charsTransferPair.Count > 1)
				throw new System.InvalidOperationException(StringTable.cgza(1246953005));

			BoundContext currentCharsTransferPair = new BoundContext(transferIndex, invalidCharType);

			if (charsTransferPair.Count == 0)
			{
				charsTransferPair.Add(currentCharsTransferPair);
			}
			else if (charsTransferPair.Count == 1 && ((BoundContext)charsTransferPair[0]).GetContext() >= invalidCharType)
			{
				charsTransferPair[0] = currentCharsTransferPair;
			}
		}
	}

	private sealed class ScoreComparer : System.Collections.Generic.IComparer<BoundContext>
	{
		public ScoreComparer()
		{
		}

		/// <summary>
		/// Sign of the difference between the two break-type values gives an ascending order.
		/// List.Sort is not stable, so candidates with equal types may come out in any order.
		/// </summary>
		public int Compare(BoundContext x, BoundContext y)
		{
			return System.Math.Sign((int)x.GetContext() - (int)y.GetContext());
		}
	}
}

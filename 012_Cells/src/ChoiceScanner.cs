/*
 * Decides whether the reader's current item matches and caches each verdict in one of two bit
 * vectors. One is keyed by the definition index found through workbook.bcwl(), the other by the
 * entry index from awes.btyh(). A cached verdict is reused through Contains and Test; otherwise it
 * is computed from the workbook's definition or entry. Any success sets matched, which stays set
 * until ResetMatched.
 */
using System;

#pragma warning disable 1591

internal sealed class ChoiceScanner : StatusReaderBase
{
	[TrackedAttribute]
	private readonly Workbook3 workbook;
	private readonly BitVectorBase definitionStates;
	private readonly BitVectorBase entryStates;
	private bool matched;

	internal ChoiceScanner(Workbook3 workbook, BinaryReader2 reader) : base(reader)
	{
		this.workbook = workbook;
		definitionStates = BitVectorBase.Create(this.workbook.bcwu().Count);
		entryStates = BitVectorBase.Create(workbook.bcvx().Count);
	}

	/// <summary>
	/// Passing existing vectors lets several scanners share one cache.
	/// </summary>
	internal ChoiceScanner(Workbook3 workbook, BinaryReader2 reader, BitVectorBase definitionStates, BitVectorBase entryStates) : base(reader)
	{
		this.workbook = workbook;
		this.definitionStates = definitionStates;
		this.entryStates = entryStates;
	}

	/// <summary>
	/// The copy shares its parent's vectors but reads through its own reader from
	/// workbook.bcwg().apot().
	/// </summary>
	private ChoiceScanner(ChoiceScanner other) : base(other.workbook.bcwg().apot())
	{
		workbook = other.workbook;
		definitionStates = other.definitionStates;
		entryStates = other.entryStates;
	}

	public void ResetMatched()
	{
		matched = false;
	}

	public bool IsMatched()
	{
		return matched;
	}

	public override bool TryMatchNext()
	{
		awes.btxt();
		return MatchEntry();
	}

	/// <summary>
	/// A definition already known not to match can still succeed through MatchEntry when aofx
	/// allows it. Otherwise btxu(4) runs and false is returned.
	/// </summary>
	public override bool TryMatchChoice()
	{
		awes.btxt();
		int index = workbook.bcwl()[awes.btyg()].bpbc;
		if (definitionStates.Contains(index))
		{
			if (definitionStates.Test(index))
			{
				matched = true;
				return true;
			}
			if (workbook.bcwu()[index].aofx())
			{
				return MatchEntry();
			}
		}
		else
		{
			NameDefinition definition = workbook.bcwu()[index];
			if (definition.aoga())
			{
				definitionStates.SetBit(index, true);
				matched = true;
				return true;
			}
			definitionStates.SetBit(index, false);
			if (definition.aofx())
			{
				return MatchEntry();
			}
		}
		awes.btxu(4);
		return false;
	}

	public override bool TryScanForward()
	{
		if (MatchDefinition())
		{
			return true;
		}
		awes.lwt();
		return false;
	}

	public override bool TryScanBackward()
	{
		if (MatchDefinition())
		{
			return true;
		}
		awes.lwu();
		return false;
	}

	public override bool TrySkip()
	{
		if (MatchDefinition())
		{
			return true;
		}
		awes.qpr();
		return false;
	}

	public override bool TryRepeat()
	{
		if (MatchDefinition())
		{
			return true;
		}
		awes.qps();
		return false;
	}

	public override bool TryMatchClose()
	{
		awes.btxt();
		// The definition is tried only when btya returns 25. Otherwise, or on no match, btxu(-1)
		// runs and qpb gives the result.
		if (awes.btya() == 25 && MatchDefinition())
		{
			return true;
		}
		awes.btxu(-1);
		return awes.qpb();
	}

	private bool MatchDefinition()
	{
		awes.btxt();
		int index = workbook.bcwl()[awes.btyg()].bpbc;
		if (definitionStates.Contains(index))
		{
			if (definitionStates.Test(index))
			{
				matched = true;
				return true;
			}
			awes.btxu(-3);
			return false;
		}
		if (workbook.bcwu()[index].aoga())
		{
			definitionStates.SetBit(index, true);
			matched = true;
			return true;
		}
		definitionStates.SetBit(index, false);
		awes.btxu(-3);
		return false;
	}

	private bool MatchEntry()
	{
		int index = awes.btyh();
		if (entryStates.Contains(index))
		{
			if (entryStates.Test(index))
			{
				matched = true;
				return true;
			}
			return false;
		}
		NameEntry entry = workbook.bcvx()[index];
		// The entry is marked false before the nested scan. If that scan reaches the same entry
		// again, it reads false instead of recursing without end.
		entryStates.SetBit(index, false);
		if (entry.bjdg.rri != null)
		{
			ChoiceScanner scanner = new ChoiceScanner(this);
			scanner.awes.rqh(entry.bjdg.rri, 0, -1);
			// Success needs btxj to return false and the nested scanner to have set matched. Only
			// then is the cached bit rewritten as true.
			if (!scanner.awes.btxj((IFeatureFlags)scanner) && scanner.matched)
			{
				entryStates.SetBit(index, true);
				matched = true;
				return true;
			}
		}
		return false;
	}
}

/// <summary>
/// Totals counts from a visitor: CountWords passes a fresh instance to Accept and returns what the
/// Emit calls added. A styled emit adds 1, a range emit adds the number of end counts for the name,
/// and plain or literal emits add the number of separate digit runs, with a plain name looked up in
/// the name tree first. For example, "a12b3" adds 2.
/// </summary>
internal sealed class WordCounter : Emitter
{
	private readonly ScopeCounterSet counters;
	private readonly IEditableNameTree names;
	private int count;

	private WordCounter(ScopeCounterSet srcData, IEditableNameTree names)
	{
		counters = srcData;
		this.names = names;
		count = 0;
	}

	internal static int CountWords(IRenderHost visitor, ScopeCounterSet srcData, IEditableNameTree names)
	{
		WordCounter calculator = new WordCounter(srcData, names);
		visitor.Accept(calculator);
		return calculator.count;
	}

	void Emitter.Emit(string name)
	{
		string fieldName = ((INameTree)names).Lookup(name, string.Empty);
		CountNumberGroups(fieldName);
	}

	void Emitter.Emit(string name, ZenbeMex.NumberStyle index)
	{
		++count;
	}

	void Emitter.Emit(string name, string range, ZenbeMex.NumberStyle index)
	{
		int[] indexes = counters.GetEndCounts(name);
		count += indexes.Length;
	}

	void Emitter.EmitLiteral(string name)
	{
		CountNumberGroups(name);
	}

	private void CountNumberGroups(string name)
	{
		int value = 0;

		int i = 0;
		while (i < name.Length)
		{
			// Skip a run of digits.
			int end = i;
			while ((i < name.Length) && StringHelper.IsDigit(name[i]))
				++i;

			if (i - end > 0)
				++value;

			// Skip non-digits.
			for (; (i < name.Length) && !StringHelper.IsDigit(name[i]); ++i)
				;
		}
		count += value;
	}
}

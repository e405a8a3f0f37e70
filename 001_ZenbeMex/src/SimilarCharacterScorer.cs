/// <summary>
/// Scores how well one character matches another at the given indexes. Identical characters,
/// compared case-sensitively, score 5. Characters whose lowercase forms both appear in one of the
/// seven groups score 3. Anything else scores -3, including a null string or an index out of range.
/// Because each character is lowercased into a one-character string before the group lookup, only
/// single-character group entries can match. For example, 'A' against 'a' is not an exact match,
/// but it scores 3 when "a" appears in any group. GetTotal returns the top score and GetAverage the
/// penalty.
/// </summary>
internal sealed class SimilarCharacterScorer : Measurement
{
	private readonly System.Collections.ObjectModel.Collection<string>[] similarGroups = new System.Collections.ObjectModel.Collection<string>[7];

	public SimilarCharacterScorer()
	{
		this.similarGroups[0] = new System.Collections.ObjectModel.Collection<string>();
		this.similarGroups[0].Add(StringTable.Get(1247024257));
		this.similarGroups[0].Add(StringTable.Get(1247024145));
		this.similarGroups[1] = new System.Collections.ObjectModel.Collection<string>();
		this.similarGroups[1].Add(StringTable.Get(1247080718));
		this.similarGroups[1].Add(StringTable.Get(1247024225));
		this.similarGroups[2] = new System.Collections.ObjectModel.Collection<string>();
		this.similarGroups[2].Add(StringTable.Get(1247024209));
		this.similarGroups[2].Add(StringTable.Get(1247024161));
		this.similarGroups[3] = new System.Collections.ObjectModel.Collection<string>();
		this.similarGroups[3].Add(StringTable.Get(1247024201));
		this.similarGroups[3].Add(StringTable.Get(1247024193));
		this.similarGroups[4] = new System.Collections.ObjectModel.Collection<string>();
		this.similarGroups[4].Add(StringTable.Get(1247037710));
		this.similarGroups[4].Add(StringTable.Get(1247024177));
		this.similarGroups[4].Add(StringTable.Get(1247024129));
		this.similarGroups[5] = new System.Collections.ObjectModel.Collection<string>();
		this.similarGroups[5].Add(StringTable.Get(1247024265));
		this.similarGroups[5].Add(StringTable.Get(1247024249));
		this.similarGroups[5].Add(StringTable.Get(1247037702));
		this.similarGroups[5].Add(StringTable.Get(1247024185));
		this.similarGroups[5].Add(StringTable.Get(1247024137));
		this.similarGroups[6] = new System.Collections.ObjectModel.Collection<string>();
		this.similarGroups[6].Add(StringTable.Get(1247030383));
		this.similarGroups[6].Add(StringTable.Get(1247084107));
	}

	public override double Calculate(string first, int firstIndex, string second, int secondIndex)
	{
		if (first != null && second != null)
		{
			if (first.Length <= firstIndex || firstIndex < 0)
			{
				return -3.0;
			}
			if (second.Length <= secondIndex || secondIndex < 0)
			{
				return -3.0;
			}
			if (first[firstIndex] == second[secondIndex])
			{
				return 5.0;
			}
			string item = first[firstIndex].ToString().ToLowerInvariant();
			string item2 = second[secondIndex].ToString().ToLowerInvariant();
			for (int i = 0; i < this.similarGroups.Length; i++)
			{
				if (this.similarGroups[i].Contains(item) && this.similarGroups[i].Contains(item2))
				{
					return 3.0;
				}
			}
		}
		return -3.0;
	}

	public override double GetTotal()
	{
		return 5.0;
	}

	public override double GetAverage()
	{
		return -3.0;
	}

	public override string GetSummary()
	{
		return StringTable.Get(1246198324);
	}
}

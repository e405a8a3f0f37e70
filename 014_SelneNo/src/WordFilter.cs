/*
 * Matches a project when its resolved qualified name contains the filter's value as a whole word.
 * Case sensitivity comes from the owning document's search settings. The constructor checks once
 * whether the value contains a certain table string, and if it does, matching is switched off.
 */
using System;

internal sealed class WordFilter : XmlNamedValue
{
	public WordFilter(string myParamsTypeName, string cancellationTokenName) : base(myParamsTypeName, StringTable.GetString(1522945164), cancellationTokenName)
	{
		this.canMatch = (this.Value().IndexOf(StringTable.GetString(1522931482)) == -1);
	}

	public override bool Matches(IScopedConfig project, string fileName)
	{
		if (!this.canMatch)
		{
			return false;
		}
		if (!base.HasQualifiedName(project))
		{
			return false;
		}
		string text = base.ResolveQualifiedName(project);
		string text2 = this.Value();
		System.StringComparison comparisonType = this.Owner().Document().Options().Search().Settings().IsCaseSensitive() ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
		int length = text.Length;
		int length2 = text2.Length;
		int num = text.IndexOf(text2, comparisonType);
		// A hit counts only if it is bounded by the string ends or by separator characters. For
		// example, value "ab" in "xab ab" fails at index 1 because 'x' comes before it, then
		// succeeds at index 4, where a space precedes it and the string ends after it.
		while (num != -1)
		{
			if (num == 0 || char.IsSeparator(text[num - 1]))
			{
				if (num + length2 == length || char.IsSeparator(text[num + length2]))
				{
					return true;
				}
			}
			num = text.IndexOf(text2, num + 1, comparisonType);
		}
		return false;
	}

	public override string GetName()
	{
		return StringTable.GetString(1522932884) + this.Value();
	}

	public override short GetId()
	{
		return 9;
	}

	private readonly bool canMatch;
}

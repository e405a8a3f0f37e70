/*
 * Sets up an n-gram tokenizer with a no-op text writer, a string multiset for results and gram
 * lengths from 0 to 2. GetOptions returns the grams of the content it is given.
 */
using System;
using System.Collections.ObjectModel;

internal class StatusReport : NGramTokenizer
{
	public StatusReport()
	{
		SetOptions((ITextBuffer2)new NoOpTextWriter());
		SetResults(new Multiset<string>());
		SetMinimumLength(0);
		SetMaximumLength(2);
	}

	public override Collection<string> GetOptions(string content)
	{
		// GenerateGrams receives the maximum length before the minimum, with false as the flag.
		return GenerateGrams(content, false, GetMaximumLength(), GetMinimumLength());
	}

	public override string ToString()
	{
		// Without a name the text carries only the default choice. With a name it also holds the
		// name, a line break and the maximum length as an integer.
		if (string.IsNullOrEmpty(GetName()))
		{
			return string.Format(StringTable.Get(1246198288), GetDefaultChoice());
		}
		return string.Format(StringTable.Get(1246198240), new object[4]
		{
			GetDefaultChoice(),
			GetName(),
			Environment.NewLine,
			Convert.ToInt32(GetMaximumLength())
		});
	}

	public override string GetDefaultChoice()
	{
		return StringTable.Get(1246198165);
	}
}

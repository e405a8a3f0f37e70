using System.Text;

/// <summary>
/// Collects the text emitted by a render host into a string.
/// </summary>
internal sealed class StringOutputWriter : Emitter
{
	/// <summary>
	/// Private, so instances exist only inside Render, which reads the output after the host has
	/// finished emitting.
	/// </summary>
	StringOutputWriter(ScopeCounterSet counterSet, IEditableNameTree names)
	{
		counters = counterSet;
		nameTree = names;
		output = new StringBuilder();
	}

	internal static string Render(IRenderHost host, ScopeCounterSet counterSet, IEditableNameTree names)
	{
		StringOutputWriter writer = new StringOutputWriter(counterSet, names);
		// The host writes through the Emitter callbacks below, and the text is taken only after
		// this call returns.
		host.emoz(writer);
		return writer.output.ToString();
	}

	/// <summary>
	/// Appends the text that the name tree holds for the specified name.
	/// </summary>
	void Emitter.anmk(string name)
	{
		string text = ((INameTree)nameTree).agtp(name, string.Empty);
		output.Append(text);
	}

	/// <summary>
	/// Appends the start count of the specified name formatted with the specified style.
	/// </summary>
	void Emitter.anmk(string name, ZenbeMex.NumberStyle style)
	{
		string text = NumberFormatter2.apgm(counters.GetStartCount(name), style, true);
		output.Append(text);
	}

	/// <summary>
	/// Appends the end counts of the specified name formatted with the specified style and joined by the separator.
	/// </summary>
	void Emitter.anmk(string name, string separator, ZenbeMex.NumberStyle style)
	{
		int[] counts = counters.GetEndCounts(name);
		for (int index = 0; index < counts.Length; index++)
		{
			string text = NumberFormatter2.apgm(counts[index], style, true);
			output.Append(text);
			// The separator goes only between counts, never after the last one. Three counts give
			// text, separator, text, separator, text, and an empty array appends nothing.
			if (index != counts.Length - 1)
				output.Append(separator);
		}
	}

	/// <summary>
	/// Appends the specified text as it is.
	/// </summary>
	void Emitter.anml(string text)
	{
		output.Append(text);
	}

	/// <summary>
	/// Gets the counters that were specified in the constructor.
	/// </summary>
	readonly ScopeCounterSet counters;

	/// <summary>
	/// Gets the name tree that was specified in the constructor.
	/// </summary>
	readonly IEditableNameTree nameTree;

	/// <summary>
	/// Holds the rendered text.
	/// </summary>
	readonly StringBuilder output;
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Formats list items as plain text with a bullet or a number
/// </summary>
internal sealed class NumberedListFormatter : FormatterBase
{
	/// <summary>
	/// Holds one counter per nesting level; index 0 is the outermost list.
	/// </summary>
	private readonly List<int> counters;

	public NumberedListFormatter()
	{
		counters = new List<int>();
	}

	public override void Reset()
	{
		base.Reset();
		counters.Clear();
	}

	public override string Finish()
	{
		// Clearing the counters makes the next list number from 1 again.
		Reset();
		return Environment.NewLine;
	}

	public override int? GetAvailableWidth(StyleKey listItemOptions, TextLayoutOptions options)
	{
		if (listItemOptions == null)
			throw new ArgumentNullException("listItemOptions");
		if (options == null || !options.GetLimit().HasValue)
			return null;
		int limit = options.GetLimit().Value;
		// Example: level 2, padding 4, a bullet item and limit 80 give 80 - (8 + 1 + 1) = 70.
		int length = listItemOptions.Level() * options.GetPadding() + 1;
		if (listItemOptions.Category() == 0)
		{
			length++;
		}
		else
		{
			length += GetCounter(listItemOptions.Level()).ToString(CultureInfo.CurrentCulture).Length;
			length += listItemOptions.Label().Length;
			length += listItemOptions.Description().Length;
		}
		return limit - length;
	}

	protected override string Serialize(SourceDescriptor source, TextLayoutOptions options)
	{
		StringBuilder builder = new StringBuilder();
		if (source.GetSettings().Level() > 0)
			builder.Append(new string(' ', source.GetSettings().Level() * options.GetPadding()));
		if (source.GetSettings().Category() == 0)
		{
			builder.Append(source.GetSettings().Marker());
			builder.Append(' ');
		}
		else
		{
			int number = IncrementCounter(source.GetSettings().Level());
			builder.Append(source.GetSettings().Label());
			builder.Append(number);
			builder.Append(source.GetSettings().Description());
			builder.Append(' ');
		}
		// Continuation lines are indented by the full prefix width, so they line up under the
		// first line's text.
		int indent = builder.Length;
		string indentText = new string(' ', indent);
		using (StringReader reader = new StringReader(source.GetSourcePath()))
		{
			string line = reader.ReadLine();
			int lineIndex = 0;
			while (line != null)
			{
				if (lineIndex > 0)
					builder.Append(indentText);
				if (options.GetLimit().HasValue)
				{
					int limit = options.GetLimit().Value;
					// Each line is cut to the width left after the prefix.
					builder.Append(line, 0, Math.Max(0, Math.Min(line.Length, limit - indent))).AppendLine();
				}
				else
				{
					builder.AppendLine(line);
				}
				line = reader.ReadLine();
				lineIndex++;
			}
		}
		return builder.ToString();
	}

	private int IncrementCounter(int level)
	{
		EnsureLevel(level);
		counters[level] += 1;
		return counters[level];
	}

	private int GetCounter(int level)
	{
		EnsureLevel(level);
		return counters[level];
	}

	private void EnsureLevel(int level)
	{
		// Deeper counters are dropped, so a nested list that follows a shallower item restarts at
		// 1. Levels 0, 1, 1, 0, 1 are numbered 1, 1, 2, 2, 1.
		while (counters.Count <= level)
			counters.Add(0);
		while (counters.Count - 1 > level)
			counters.RemoveAt(counters.Count - 1);
	}
}

/*
 * Times named sections with one Stopwatch: StartSection closes any open section before restarting
 * the clock, and StopSection stores the elapsed time and resets it. ToString lists each section
 * with its share of the total, followed by the total.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class SectionTimer
{
	private sealed class Section2
	{
		private string name;

		private TimeSpan elapsed;

		public string GetName()
		{
			return name;
		}

		public void SetName(string data)
		{
			name = data;
		}

		public TimeSpan GetElapsed()
		{
			return elapsed;
		}

		public void SetElapsed(TimeSpan data)
		{
			elapsed = data;
		}
	}

	private readonly Stopwatch stopwatch;

	private readonly List<Section2> sections;

	private string currentSection;

	public SectionTimer()
	{
		stopwatch = new Stopwatch();
		sections = new List<Section2>();
	}

	/// <summary>
	/// Example: StartSection("a") then StartSection("b") records a and starts b from zero, so
	/// sections never overlap.
	/// </summary>
	public void StartSection(string optionName)
	{
		StopSection();
		currentSection = optionName;
		stopwatch.Start();
	}

	public void StopSection()
	{
		// The name is cleared after recording, so calling this twice records the section only
		// once.
		if (!string.IsNullOrEmpty(currentSection))
		{
			Section2 section = new Section2();
			section.SetName(currentSection);
			section.SetElapsed(stopwatch.Elapsed);
			sections.Add(section);
			currentSection = null;
		}
		// Reset runs even with no open section, so time between sections is never counted.
		stopwatch.Reset();
	}

	public override string ToString()
	{
		TimeSpan empty = TimeSpan.Zero;
		foreach (Section2 item in sections)
		{
			empty += item.GetElapsed();
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (Section2 item2 in sections)
		{
			// The share is the section's milliseconds over the total, times 100; if every section
			// took zero time the division gives NaN rather than throwing.
			double num = item2.GetElapsed().TotalMilliseconds / empty.TotalMilliseconds * 100.0;
			stringBuilder.AppendLine(string.Format(StringTable.GetString(1522790972), item2.GetName(), num, item2.GetElapsed()));
		}
		stringBuilder.AppendLine(string.Format(StringTable.GetString(1522790935), empty));
		return stringBuilder.ToString();
	}
}

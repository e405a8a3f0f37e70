/*
 * Maps a dash-prefixed argument to an option kind and the text after the matched prefix. The table
 * of entries is built once, on first use, and then shared by every call. TryParseOption tries the
 * entries in table order. Each entry tests its prefixes in order, and the first prefix that
 * matches decides both the kind and the remainder.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// Parses dash-prefixed options
/// </summary>
internal sealed class OptionParser
{
	/// <summary>
	/// Volatile, so other threads see the list only once it has been fully built and assigned.
	/// </summary>
	private static volatile IList<OptionEntry> options;

	/// <summary>
	/// Initializes a new instance of the <see cref="OptionParser"/> class.
	/// </summary>
	public OptionParser()
	{
	}

	private static object syncRoot = new object();

	internal static IList<OptionEntry> GetOptionTable()
	{
		if (options == null)
		{
			lock (syncRoot)
			{
				// Checked again under the lock, so a thread that waited on the lock does not
				// rebuild the table.
				if (options == null)
				{
		var table = new List<OptionEntry>();

		table.Add(new OptionEntry(OptionKind.Option1, StringTable.GetString(1522999624), StringTable.GetString(1522999613)));
		table.Add(new OptionEntry(OptionKind.Option2, StringTable.GetString(1522999590)));
		table.Add(new OptionEntry(OptionKind.Option3, StringTable.GetString(1522999594), StringTable.GetString(1522999580)));
		table.Add(new OptionEntry(OptionKind.Option4, StringTable.GetString(1522999553)));
		table.Add(new OptionEntry(OptionKind.Option5, StringTable.GetString(1522999796)));
		table.Add(new OptionEntry(OptionKind.Option6, StringTable.GetString(1522999800)));
		table.Add(new OptionEntry(OptionKind.Option7, StringTable.GetString(1522999790)));
		table.Add(new OptionEntry(OptionKind.Option8, StringTable.GetString(1522999775)));
		table.Add(new OptionEntry(OptionKind.Option9, StringTable.GetString(1522999757)));
		table.Add(new OptionEntry(OptionKind.Option10, StringTable.GetString(1522999734)));
		table.Add(new OptionEntry(OptionKind.Option11, StringTable.GetString(1522999739)));
		table.Add(new OptionEntry(OptionKind.Option12, StringTable.GetString(1522999724)));
		table.Add(new OptionEntry(OptionKind.Option13, StringTable.GetString(1522999696)));
		// Assigned only after every entry is added, so a reader never sees a partly filled list.
		options = table;
				}
			}
		}

		return options;
	}

	public static bool TryParseOption(string text, out OptionKind type, out string result)
	{
		// An empty string throws IndexOutOfRangeException here, and null throws
		// NullReferenceException.
		if (text[0] != '-')
		{
			result = text;
			type = OptionKind.None;
			return false;
		}

		// The first entry that matches wins. An entry whose prefix extends another entry's prefix
		// must come earlier in the table, or the shorter prefix will take its input.
		foreach (var command in GetOptionTable())
		{
			if (command.TryMatch(text, out result))
			{
				type = command.GetKind();
				return true;
			}
		}

		result = text;
		type = OptionKind.None;
		return false;
	}

	internal sealed class OptionEntry
	{
		private OptionKind type;
		private string[] cmd;

		/// <summary>
		/// Several prefixes can map to one kind.
		/// </summary>
		public OptionEntry(OptionKind type, params string[] cmd)
		{
			this.type = type;
			this.cmd = cmd;
		}

		public OptionKind GetKind()
		{
			return type;
		}

		public bool TryMatch(string text, out string result)
		{
			if (text[0] != '-')
			{
				result = text;
				type = OptionKind.None;
				return false;
			}

			foreach (string command in cmd)
			{
				// A prefix match: with prefix "-o", the text "-o5" gives the result "5".
				if (text.StartsWith(command))
				{
					result = text.Substring(command.Length);
					return true;
				}
			}

			// TryParseOption replaces this null with the whole text once no entry matches.
			result = null;
			return false;
		}
	}
}

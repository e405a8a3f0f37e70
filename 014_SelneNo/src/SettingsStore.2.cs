using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class SettingsStore
{
	/// <summary>
	/// Represents the table structure: Communication-Package-Symbol
	/// </summary>
	private readonly PropertyTable tables = new PropertyTable();

	/// <summary>
	/// Initializes a new instance of the <see cref="T:SettingsStore" /> class using the
	/// default dictionary.
	/// </summary>
	public SettingsStore()
	{
		InitializeDefaults(this);
	}

	/// <summary>
	/// Stores the label.
	/// </summary>
	/// <param name="communication">The communication.</param>
	/// <param name="package">The package.</param>
	/// <param name="symbol">The symbol.</param>
	public void SetValue(string communication, string package, object symbol)
	{
		// Values live in a two-level table. The first key selects a sub-table, and the second key
		// selects the value within it.
		PropertyTable table = tables.ajol(communication);
		if (table != null)
		{
			table[package] = symbol;
			return;
		}
		// Only first-level keys that already exist can be written. An unknown key throws instead
		// of creating a sub-table.
		throw new NotSupportedException(ColorModelKeys.addk(645567525) + communication + ColorModelKeys.addk(645568468));
	}

	/// <summary>
	/// Determines whether the specified label is present.
	/// </summary>
	/// <param name="communications">The communication.</param>
	/// <param name="packageName">Name of the package.</param>
	/// <returns>
	/// 	<c>true</c> if present; otherwise, <c>false</c>.
	/// </returns>
	public bool Contains(string communications, string packageName)
	{
		return this.TryGetValue(communications, packageName, out _);
	}

	/// <summary>
	/// Determines whether the specified communication is present.
	/// </summary>
	/// <param name="communication">The communication.</param>
	/// <param name="package">The package.</param>
	/// <param name="symbol">Name of the symbol.</param>
	/// <returns>
	/// 	<c>true</c> if the specified communication is present; otherwise, <c>false</c>.
	/// </returns>
	public bool TryGetValue(string communication, string package, out object symbol)
	{
		symbol = null;
		PropertyTable table = tables.ajol(communication);
		// Returns false when either level is missing, and symbol is then left null.
		return table != null && table.TryGetValue(package, out symbol);
	}

	/// <summary>
	/// Gets the symbol names that match specified wild card pattern.
	/// </summary>
	/// <param name="communication">The communication name.</param>
	/// <param name="package">The package.</param>
	/// <returns>Sequence of symbol names.</returns>
	public IEnumerable<KeyValuePair<string, object>> MatchKeys(string communication, string package)
	{
		string text = communication;
		string pattern = package;
		PropertyTable table = tables.ajol(text);
		if (table == null)
		{
			yield break;
		}
		// The pattern is escaped first, so only the wildcard tokens replaced in CreateRegex carry
		// meaning. Every other character matches literally.
		Regex regex = CreateRegex(pattern);
		foreach (KeyValuePair<object, object> item in table)
		{
			// Keys are compared through their string form.
			string text2 = item.Key.ToString();
			if (regex.IsMatch(text2))
			{
				// The pair's value is the stored value of the entry.
				yield return new KeyValuePair<string, object>(text2, item.Value);
			}
		}
	}

	/// <summary>
	/// Removes the communication.
	/// </summary>
	/// <param name="communication">The communication.</param>
	/// <param name="package">The package.</param>
	public void RemoveValue(string communication, string package)
	{
		PropertyTable table = tables.ajol(communication);
		// Removing from a missing sub-table or a missing key does nothing.
		table?.Remove((object)package);
	}

	/// <summary>
	/// Creates a regular expression from a wild card pattern.
	/// </summary>
	/// <param name="wildCardPattern">The wild card pattern.</param>
	/// <returns>Regular expression instance.</returns>
	private static Regex CreateRegex(string wildCardPattern)
	{
		string str = ColorModelKeys.addk(645745226);
		string pattern = wildCardPattern;
		// Escaping comes before the replacements, so the tokens being replaced must be written in
		// their escaped form.
		return new Regex(str + Regex.Escape(pattern).Replace(ColorModelKeys.addk(645568510), ColorModelKeys.addk(645852018)).Replace(ColorModelKeys.addk(645568489), ColorModelKeys.addk(645568480)) + ColorModelKeys.addk(645591078));
	}

	/// <summary>
	/// Default dictionary
	/// </summary>
	private static void InitializeDefaults(SettingsStore assemblyAnalyzer)
	{
		PropertyTable aPI_SPACE = assemblyAnalyzer.tables;
		// The root table is stored under one of its own keys, so lookups through that key reach
		// the top level. Code that walks the whole tree recursively will loop forever.
		aPI_SPACE.Add((object)ColorModelKeys.addk(645568411), (object)aPI_SPACE);
		PropertyTable cTOR_FUNCT_PACKAGE_SPACE = aPI_SPACE;
		// Creates the fixed set of first-level sub-tables. A SetValue call on a first-level key
		// not created here throws.
		cTOR_FUNCT_PACKAGE_SPACE.Add((object)ColorModelKeys.addk(645568392), (object)new PropertyTable
		{
			{
				ColorModelKeys.addk(645568390),
				new PropertyTable()
			},
			{
				ColorModelKeys.addk(645568429),
				new PropertyTable()
			},
			{
				ColorModelKeys.addk(645568347),
				new PropertyTable()
			},
			{
				ColorModelKeys.addk(645568334),
				new PropertyTable()
			},
			{
				ColorModelKeys.addk(645568368),
				new PropertyTable()
			}
		});
		aPI_SPACE.Add((object)ColorModelKeys.addk(645564692), (object)new PropertyTable());
		aPI_SPACE.Add((object)ColorModelKeys.addk(645568353), (object)new PropertyTable());
	}
}

/*
 * Gives every style in a collection a unique name, indexed by style index, plus unique names for
 * its comma-separated aliases. All names share one used-name pool, so styles registered earlier
 * keep their plain names and later clashes get a numeric suffix.
 */
using System.Text.RegularExpressions;
using ZenbeMex;

/// <summary>
/// Таблица уникальных имён стилей.
/// </summary>
internal sealed class StyleNameRegistry
{
	private readonly IndexedList<string> _names;

	private readonly IndexedList<string[]> _baseNames;

	private readonly IPooledCollection<string> _usedNames;

	internal StyleNameRegistry(StyleCollection styles)
	{
		int num = styles.Count;
		_names = new IndexedList<string>(num);
		_baseNames = new IndexedList<string[]>();
		_usedNames = new NameRegistry3();
		for (int i = 0; i < num; i++)
		{
			AddStyle(styles[i]);
		}
	}

	private static readonly Regex NameFilter = new Regex(StringTable2.Lookup(-2076288796), RegexOptions.Compiled | RegexOptions.Singleline);

	private void AddStyle(Style style)
	{
		string text;
		if (style.BuiltIn)
		{
			// Built-in styles take a formatted, identifier-based name and then its localized form;
			// custom styles use their own name.
			text = WordEnumMappings.FormatStyleIdentifier(style.StyleIdentifier, style.Name);
			text = WordEnumMappings.LocalizeStyleName(text);
		}
		else
		{
			text = style.Name;
		}
		int index = style.GetStyleIndex();
		string name = MakeUniqueName(StringTable2.Lookup(-2076887082), text);
		_names.Set(index, name);
		string aliases = style.Styles.GetAliasString(style, false);
		if (StringHelper.IsValid(aliases))
		{
			string[] parts = aliases.Split(new char[] { ',' });
			// Aliases are handled from last to first, with the style's unique name as fallback, so
			// an alias that the filter empties becomes that name plus a number.
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				parts[i] = MakeUniqueName(name, parts[i]);
			}
			_baseNames.Set(index, parts);
		}
	}

	private string MakeUniqueName(string fallback, string name)
	{
		string text = NameFilter.Replace(name, string.Empty);
		if (text == string.Empty)
		{
			text = fallback;
		}
		text = GetUniqueName(text);
		_usedNames.Add(text);
		return text;
	}

	private string GetUniqueName(string name)
	{
		ArgumentGuard.Require(name, StringTable2.Lookup(-2076399232));
		string text = name;
		int num = 0;
		// For example, with 'Heading' and 'Heading0' taken, the loop returns 'Heading1'.
		while (_usedNames.Contains(text))
		{
			text = name + num.ToString();
			num++;
		}
		return text;
	}

	internal string GetName(int index)
	{
		return _names[index];
	}

	internal string[] GetBaseNames(int index)
	{
		return _baseNames[index];
	}
}

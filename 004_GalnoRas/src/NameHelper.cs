using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Defines helper functions for item names
/// </summary>
internal static class NameHelper
{
	internal static string MakeUnique(string name, INamedCollection items)
	{
		name = Sanitize(name);
		// An empty result after sanitizing is returned as is, with no uniqueness check.
		if (string.IsNullOrEmpty(name))
			return name;
		if (FindItem(items, name) == null)
			return name;
		string baseName = name + "_";
		// Tries name_1, name_2 and so on until no item matches; matching ignores case.
		for (int suffix = 1; ; ++suffix)
		{
			name = Sanitize(baseName + suffix);
			if (FindItem(items, name) == null)
				return name;
		}
	}

	private static string Sanitize(string name)
	{
		if (!NameValidator.HasInvalidName(name))
			return name;
		StringBuilder sb = new StringBuilder(name);
		// Leading characters that are invalid as a first character are dropped. Trailing invalid
		// ones are dropped until one character remains.
		while (sb.Length > 0 && !NameValidator.IsValidNameChar(sb[0], true))
			sb.Remove(0, 1);
		while (sb.Length > 1 && !NameValidator.IsValidNameChar(sb[sb.Length - 1], false))
			sb.Remove(sb.Length - 1, 1);
		bool containsInvalid = false;
		// Walks the interior from the right, turning each run of invalid characters into one
		// underscore; for example, "a!!b" gives "a_b".
		for (int i = sb.Length - 2; i >= 1; --i)
		{
			bool invalid = !NameValidator.IsValidNameChar(sb[i], false);
			if (invalid)
			{
				if (containsInvalid)
					sb.Remove(i, 1);
				else
					sb[i] = '_';
			}
			containsInvalid = invalid;
		}
		return sb.ToString();
	}

	internal static void ValidateName(string currentName, string itemName, INamedCollection items, string valueType, string paramName)
	{
		ArgumentGuard.CheckNotNullOrEmpty(itemName, paramName);
		// Keeping the current name, in any letter case, skips the character and duplicate checks.
		if (NamesEqual(currentName, itemName))
			return;
		if (NameValidator.HasInvalidName(itemName))
			throw new ArgumentException($"The specified {valueType} name contains invalid characters.", paramName);
		if (FindItem(items, itemName) != null)
			throw new ArgumentException($"A {valueType} with the specified name is already added to the collection.", paramName);
	}

	internal static INamed2 FindItem(INamedCollection items, string itemName)
	{
		int index = IndexOfItem(items, itemName);
		return index == -1 ? null : items[index];
	}

	internal static int IndexOfItem(INamedCollection items, string itemName)
	{
		// A null collection or an empty name always gives -1.
		if (items != null && !string.IsNullOrEmpty(itemName))
			for (int i = 0; i < items.Count; ++i)
				if (NamesEqual(items[i].Name, itemName))
					return i;
		return -1;
	}

	private static bool NamesEqual(string x, string y)
	{
		return TextUtilities.EqualsIgnoreCase(x, y);
	}
}

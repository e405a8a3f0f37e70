/*
 * Exposes a fixed, read-only set of values that can be found by position or by name. Each name is
 * also registered under its PathHelpers.ToIdentifier form, so either spelling finds the same
 * value.
 */
using System;

internal sealed class NamedValueSet : ValueCollectionBase, IAttributeSet, IStateToggle
{
	private readonly LookupTable2<object> _lookup;

	private readonly string[] _names;

	private readonly string[] _identifiers;

	private readonly object[] _values;

	internal NamedValueSet(string[] names, object[] values)
	{
		// Names and values pair up by position, so their lengths must match.
		if (values.Length != names.Length)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076971514));
		}
		_identifiers = new string[names.Length];
		_lookup = new LookupTable2<object>(false);
		for (int i = 0; i < names.Length; i++)
		{
			string text = names[i];
			object value = values[i];
			// An exact name is always written, even over an identifier alias that an earlier name
			// registered.
			_lookup[text] = value;
			string text2 = PathHelpers.ToIdentifier(text);
			// The identifier alias is added only when it differs from the name and that key is
			// still free, so the first claimant keeps it.
			if (text != text2 && !_lookup.ContainsKey(text2))
			{
				_lookup[text2] = value;
			}
			_identifiers[i] = text2;
		}
		_names = names;
		_values = values;
	}

	protected override bool HasEntries()
	{
		return GetCount() >= 1;
	}

	string IAttributeSet.Label => string.Empty;

	bool IAttributeSet.IsReadOnly => true;

	int IAttributeSet.GetFieldCount()
	{
		return _values.Length;
	}

	int IAttributeSet.IndexOf(string field)
	{
		// Exact names are searched first, and the identifier forms are searched only if no exact
		// name matches.
		int num = ArrayUtil2.IndexOf(_names, field);
		return (num != -1) ? num : ArrayUtil2.IndexOf(_identifiers, field);
	}

	bool IAttributeSet.TryGetAt(int index, out object result)
	{
		// An out-of-range index gives false with a null result instead of throwing.
		if (!PathHelpers.IsValidIndex(this, index))
		{
			result = null;
			return false;
		}
		result = _values[index];
		return true;
	}

	bool IAttributeSet.TryGetByName(string field, out object result)
	{
		if (_lookup.ContainsKey(field))
		{
			result = _lookup[field];
			return true;
		}
		result = null;
		return false;
	}

	IAttributeSet IAttributeSet.WithFlag(string mergeField, bool parsedTag)
	{
		return null;
	}
}

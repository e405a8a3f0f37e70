/*
 * Finds a 0 or 1 value for a named entry of an IOptionSet from the nearest earlier entry whose
 * text settles it, caching results per position for the option set given to the constructor.
 * ResolveIndex locates the entry, ResolveFrom walks backwards, and GetDirection reads characters.
 */
using System;

internal sealed class FieldIndexResolver
{
	private readonly IOptionSet optionSet;

	private readonly int[] cache;

	internal FieldIndexResolver(ZenbeMex.MailMerging.MailMerge mailMerge, IOptionSet options)
	{
		int count = options.fkot;
		if (count < 0)
		{
			ThrowInvalidState();
		}
		optionSet = options;
		// One slot per position except the last; -1 marks a slot not yet resolved.
		cache = ((count > 1) ? new int[count - 1] : null);
		ResetCache();
	}

	private static void ThrowInvalidState()
	{
		throw new InvalidOperationException(StringTable.cgza(1246938673));
	}

	internal void ResetCache()
	{
		if (cache == null)
		{
			return;
		}
		for (int i = 0; i < cache.Length; i++)
		{
			cache[i] = -1;
		}
	}

	internal int ResolveIndex(IOptionSet options, string name, bool enabled)
	{
		if (!enabled)
		{
			return -1;
		}
		int index = options.IndexOf(name);
		if (!KeyNormalizer.bsri(options, index))
		{
			ThrowInvalidState();
		}
		return this.ResolveFrom(options, index);
	}

	private int ResolveFrom(IOptionSet options, int index)
	{
		int result = -1;
		int position = index;
		while (result == -1 && position != 0)
		{
			position--;
			if (options == optionSet)
			{
				result = cache[position];
				if (result != -1)
				{
					break;
				}
			}
			object value;
			if (!options.TryGetValue(position, out value))
			{
				ThrowInvalidState();
			}
			result = GetDirection(value);
		}
		if (result == -1)
		{
			result = 0;
		}
		// When no earlier entry decides, the result is 0. Resolving index 3 when entries 2 and 1
		// give -1 and entry 0 gives 1 fills slots 0 to 2 with 1.
		if (options == optionSet && cache != null)
		{
			for (int i = position; i < index; i++)
			{
				cache[i] = result;
			}
		}
		return result;
	}

	private static int GetDirection(object value)
	{
		if (value == null || Convert.IsDBNull(value))
		{
			return -1;
		}
		string text = value.ToString();
		// From the last character back, the first R or AL gives 1 and the first L or B gives 0;
		// text with neither gives -1.
		for (int i = text.Length - 1; i >= 0; i--)
		{
			CharCategory category = CharacterProperties.GetCharCategory(text[i]);
			if (category != CharCategory.L)
			{
				if (category == CharCategory.R || category == CharCategory.AL)
				{
					return 1;
				}
				if (category != CharCategory.B)
				{
					continue;
				}
			}
			return 0;
		}
		return -1;
	}
}

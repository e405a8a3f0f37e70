/*
 * Holds a line weight, a revision, a title, item names, a transform array and four string-keyed
 * dictionaries (flags, counters, string values and typed values), and converts them to and from a
 * PropertyDictionary keyed by resource-string names. The constructor sets defaults first, and
 * then, when it is given a source, LoadPropertyMap overwrites only the entries it finds and can
 * read. BuildPropertyMap extends the base class's map with one entry per field, wrapping each
 * value in the matching TypedValue kind. The getters return the stored arrays and dictionaries
 * themselves, so callers that edit them change this object's state.
 */
using System;
using System.Collections.Generic;

internal class PropertyBag : SerializableParameterBase
{
	private string[] itemNames;

	private double[] transform;

	private Dictionary<string, TypedValue> objectValues;

	private Dictionary<string, string> stringValues;

	private string title;

	private int lineWeight;

	private int revision;

	private Dictionary<string, int> flags;

	private Dictionary<string, int> counters;

	/// <summary>
	/// Keys are resolved once per instance, and both BuildPropertyMap and LoadPropertyMap look up
	/// the same fields, so the two directions agree on names.
	/// </summary>
	private readonly string lineWeightKey = ResourceStrings2.GetString(-923444870);

	private readonly string revisionKey = ResourceStrings2.GetString(-923444918);

	private readonly string itemNamesKey = ResourceStrings2.GetString(-923356813);

	private readonly string flagsKey = ResourceStrings2.GetString(-923444904);

	private readonly string countersKey = ResourceStrings2.GetString(-923444950);

	private readonly string titleKey = ResourceStrings2.GetString(-923444933);

	private readonly string stringValuesKey = ResourceStrings2.GetString(-923444980);

	private readonly string objectValuesKey = ResourceStrings2.GetString(-923444966);

	private readonly string transformKey = ResourceStrings2.GetString(-923444500);

	/// <summary>
	/// The source also goes to the base constructor. The defaults below are set before
	/// LoadPropertyMap, so a key that is missing or of the wrong kind leaves its field at the
	/// default: revision 0, an empty title, and empty dictionaries and arrays. lineWeight gets no
	/// explicit default and stays 0.
	/// </summary>
	protected PropertyBag(PropertyDictionary source = null)
		: base(source)
	{
		SetMatrix(new double[6] { 0.001, 0.0, 0.0, 0.001, 0.0, 0.0 });
		SetRevision(0);
		SetTitle(string.Empty);
		SetFlags(new Dictionary<string, int>());
		SetCounters(new Dictionary<string, int>());
		SetStringValues(new Dictionary<string, string>());
		SetObjectValues(new Dictionary<string, TypedValue>());
		SetTransform(Array.Empty<double>());
		SetItemNames(Array.Empty<string>());
		if (source != null)
		{
			LoadPropertyMap(source);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetVersion()
	{
		return 1;
	}

	protected internal string[] GetItemNames()
	{
		return itemNames;
	}

	protected void SetItemNames(string[] value)
	{
		itemNames = value;
	}

	protected internal double[] GetTransform()
	{
		return transform;
	}

	protected void SetTransform(double[] value)
	{
		transform = value;
	}

	protected internal Dictionary<string, TypedValue> GetObjectValues()
	{
		return objectValues;
	}

	protected void SetObjectValues(Dictionary<string, TypedValue> value)
	{
		objectValues = value;
	}

	protected internal Dictionary<string, string> GetStringValues()
	{
		return stringValues;
	}

	protected void SetStringValues(Dictionary<string, string> value)
	{
		stringValues = value;
	}

	protected internal string GetTitle()
	{
		return title;
	}

	protected void SetTitle(string value)
	{
		title = value;
	}

	protected internal int GetLineWeight()
	{
		return lineWeight;
	}

	protected void SetLineWeight(int value)
	{
		lineWeight = value;
	}

	protected internal int GetRevision()
	{
		return revision;
	}

	protected void SetRevision(int value)
	{
		revision = value;
	}

	protected internal Dictionary<string, int> GetFlags()
	{
		return flags;
	}

	protected void SetFlags(Dictionary<string, int> value)
	{
		flags = value;
	}

	protected internal Dictionary<string, int> GetCounters()
	{
		return counters;
	}

	protected void SetCounters(Dictionary<string, int> value)
	{
		counters = value;
	}

	protected override PropertyDictionary BuildPropertyMap()
	{
		Dictionary<TypedValue, TypedValue> dictionary;
		// Base entries come first. When the base returns null or something TryGetDictionary
		// rejects, the map starts empty.
		PropertyDictionary baseMap = base.BuildPropertyMap();
		if (baseMap == null || !TypedValue.TryGetDictionary(baseMap, out Dictionary<TypedValue, TypedValue> map))
		{
			map = new Dictionary<TypedValue, TypedValue>();
		}
		// Dictionary.Add throws on a key that is already present, so the base map must not hold
		// keys equal to these. The title goes in as a StringKey, the arrays as ArrayValue, and
		// each dictionary as a nested PropertyDictionary.
		map.Add(new TextValueKey(lineWeightKey), new NumericValue2(GetLineWeight()));
		map.Add(new TextValueKey(revisionKey), new NumericValue2(GetRevision()));
		map.Add(new TextValueKey(titleKey), new StringKey(GetTitle()));
		// The item names must not be null here: the constructor starts them as an empty array,
		// and loading or assigning replaces them before building.
		TypedValue[] array = new TypedValue[GetItemNames().Length];
		for (int i = 0; i < GetItemNames().Length; i++)
		{
			array[i] = new StringValue2(GetItemNames()[i]);
		}
		map.Add(new TextValueKey(itemNamesKey), new ArrayValue(array));
		// Each nested map gets a fresh dictionary. Every dictionary getter here must return
		// non-null, because foreach over null throws.
		dictionary = new Dictionary<TypedValue, TypedValue>();
		foreach (KeyValuePair<string, int> item in GetFlags())
		{
			dictionary.Add(new TextValueKey(item.Key), new NumericValue2(item.Value));
		}
		map.Add(new TextValueKey(flagsKey), new PropertyDictionary(dictionary));
		dictionary = new Dictionary<TypedValue, TypedValue>();
		foreach (KeyValuePair<string, int> item2 in GetCounters())
		{
			dictionary.Add(new TextValueKey(item2.Key), new NumericValue2(item2.Value));
		}
		map.Add(new TextValueKey(countersKey), new PropertyDictionary(dictionary));
		dictionary = new Dictionary<TypedValue, TypedValue>();
		foreach (KeyValuePair<string, string> item3 in GetStringValues())
		{
			dictionary.Add(new TextValueKey(item3.Key), new StringValue2(item3.Value));
		}
		map.Add(new TextValueKey(stringValuesKey), new PropertyDictionary(dictionary));
		dictionary = new Dictionary<TypedValue, TypedValue>();
		// Object values are stored as given, without wrapping.
		foreach (KeyValuePair<string, TypedValue> item4 in GetObjectValues())
		{
			dictionary.Add(new TextValueKey(item4.Key), item4.Value);
		}
		map.Add(new TextValueKey(objectValuesKey), new PropertyDictionary(dictionary));
		// The array variable is reused here. The transform's doubles become DoubleValue items, so
		// the default empty transform yields an empty ArrayValue.
		array = new TypedValue[GetTransform().Length];
		for (int j = 0; j < GetTransform().Length; j++)
		{
			array[j] = new DoubleValue(GetTransform()[j]);
		}
		map.Add(new TextValueKey(transformKey), new ArrayValue(array));
		return new PropertyDictionary(map);
	}

	private void LoadPropertyMap(PropertyDictionary source)
	{
		// A source that is not a dictionary and a null dictionary both throw the same message.
		if (!TypedValue.TryGetDictionary(source, out Dictionary<TypedValue, TypedValue> values))
		{
			throw new Exception(ResourceStrings2.GetString(-923451632));
		}
		if (values == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923451632));
		}
		TypedValue entry;
		// Every key is optional and checked for kind before it is used; number is reused for the
		// revision.
		if (values.TryGetValue(new TextValueKey(lineWeightKey), out entry) && TypedValue.TryGetInt(entry, out int number))
		{
			SetLineWeight(number);
		}
		if (values.TryGetValue(new TextValueKey(revisionKey), out entry) && TypedValue.TryGetInt(entry, out number))
		{
			SetRevision(number);
		}
		if (values.TryGetValue(new TextValueKey(titleKey), out entry) && TypedValue.TryGetString(entry, out string titleText))
		{
			SetTitle(titleText);
		}
		// The new transform takes the source's length. Items that TryGetDouble rejects stay 0.0,
		// so three items with the middle one rejected give {a, 0, c}.
		if (values.TryGetValue(new TextValueKey(transformKey), out entry) && TypedValue.TryGetArray(entry, out TypedValue[] items) && items != null)
		{
			SetTransform(new double[items.Length]);
			for (int i = 0; i < items.Length; i++)
			{
				if (TypedValue.TryGetDouble(items[i], out double component))
				{
					GetTransform()[i] = component;
				}
			}
		}
		if (values.TryGetValue(new TextValueKey(flagsKey), out entry) && TypedValue.TryGetDictionary(entry, out Dictionary<TypedValue, TypedValue> nested) && nested != null)
		{
			// A flags map that is present replaces the current dictionary wholesale, even if every
			// entry is then skipped for a non-string key or a non-int value. Add throws if two
			// keys yield the same string. The same holds for counters, string values and object
			// values below.
			SetFlags(new Dictionary<string, int>());
			foreach (KeyValuePair<TypedValue, TypedValue> item in nested)
			{
				if (TypedValue.TryGetString(item.Key, out string key) && TypedValue.TryGetInt(item.Value, out int flag))
				{
					GetFlags().Add(key, flag);
				}
			}
		}
		if (values.TryGetValue(new TextValueKey(countersKey), out entry) && TypedValue.TryGetDictionary(entry, out nested) && nested != null)
		{
			SetCounters(new Dictionary<string, int>());
			foreach (KeyValuePair<TypedValue, TypedValue> item2 in nested)
			{
				if (TypedValue.TryGetString(item2.Key, out string key) && TypedValue.TryGetInt(item2.Value, out int count))
				{
					GetCounters().Add(key, count);
				}
			}
		}
		if (values.TryGetValue(new TextValueKey(stringValuesKey), out entry) && TypedValue.TryGetDictionary(entry, out nested) && nested != null)
		{
			SetStringValues(new Dictionary<string, string>());
			foreach (KeyValuePair<TypedValue, TypedValue> item3 in nested)
			{
				if (TypedValue.TryGetString(item3.Key, out string key) && TypedValue.TryGetString(item3.Value, out string valueText))
				{
					GetStringValues().Add(key, valueText);
				}
			}
		}
		if (values.TryGetValue(new TextValueKey(objectValuesKey), out entry) && TypedValue.TryGetDictionary(entry, out nested) && nested != null)
		{
			SetObjectValues(new Dictionary<string, TypedValue>());
			foreach (KeyValuePair<TypedValue, TypedValue> item4 in nested)
			{
				// Only the key is checked here; the value is kept as the given TypedValue.
				if (TypedValue.TryGetString(item4.Key, out string key))
				{
					GetObjectValues().Add(key, item4.Value);
				}
			}
		}
		if (values.TryGetValue(new TextValueKey(itemNamesKey), out entry) && TypedValue.TryGetArray(entry, out items) && items != null)
		{
			// Names that TryGetString rejects stay null in the new array.
			SetItemNames(new string[items.Length]);
			for (int j = 0; j < items.Length; j++)
			{
				if (TypedValue.TryGetString(items[j], out string name))
				{
					GetItemNames()[j] = name;
				}
			}
		}
	}
}

/*
 * Renders settings objects and descriptor collections as indented text, four spaces per nesting
 * level. AppendSettings writes one line per named binding and passes each bound value to
 * AppendValue, which recurses into nested settings, lists and dictionaries. AppendCollection walks
 * collections and descriptor structures, recursing into their children one level deeper. Scalars
 * and byte arrays are joined onto the name line by removing the newline just written, so the order
 * of AppendLine and Replace calls matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal static class PsdDescriptorDumper
{
	/// <summary>
	/// Output starts at depth zero, with no indent.
	/// </summary>
	public static string Dump(SettingsBase settings)
	{
		StringBuilder stringBuilder = new StringBuilder();
		AppendSettings(settings, stringBuilder, 0);
		return stringBuilder.ToString();
	}

	public static string Dump(ICollection collection)
	{
		StringBuilder stringBuilder = new StringBuilder();
		AppendCollection(collection, stringBuilder, 0);
		return stringBuilder.ToString();
	}

	private static void AppendSettings(SettingsBase settings, StringBuilder builder, int depth)
	{
		string indent = new string(' ', depth * 4);
		BindingDescriptor[] descriptors = settings.atin();
		foreach (BindingDescriptor descriptor in descriptors)
		{
			// Bindings with an empty name array produce no output.
			if (descriptor.aplh().Length != 0)
			{
				string firstName = descriptor.aplh()[0];
				// adhh() selects which entry of the name array is shown beside the first one; it
				// must be a valid index into that array, and a binding whose selected entry is
				// null or empty is skipped.
				string selectedName = descriptor.aplh()[settings.adhh()];
				if (!string.IsNullOrEmpty(selectedName))
				{
					// When the builder already holds more than two characters and its last
					// character equals a particular marker string, the format without the indent
					// is used, so the text follows that marker directly.
					if (builder.Length > 2 && builder.ToString(builder.Length - 1, 1) == StringTable.DecodeString(2109493074))
					{
						builder.AppendLine(string.Format(StringTable.DecodeString(2109718661), firstName, selectedName));
					}
					else
					{
						builder.AppendLine(string.Format(StringTable.DecodeString(2109718709), indent, firstName, selectedName));
					}
					// Factory() yields a delegate that is invoked here to obtain the bound value.
					object value = descriptor.Factory()();
					if (value == null)
					{
						// For a null value the newline just appended is removed, so the fixed
						// placeholder text ends the name line instead of starting a new one.
						builder.Replace(Environment.NewLine, string.Empty, builder.Length - Environment.NewLine.Length, Environment.NewLine.Length);
						builder.AppendLine(StringTable.DecodeString(2109718699));
					}
					else
					{
						AppendValue(value, builder, depth + 1);
					}
				}
			}
		}
		// The settings' own collection is dumped after all bindings, one level deeper.
		AppendCollection(settings.atim(), builder, depth + 1);
	}

	private static void AppendCollection(ICollection collection, StringBuilder builder, int depth)
	{
		object item = null;
		string indent = new string(' ', depth * 4);
		int index = 0;
		IEnumerator enumerator = collection.GetEnumerator();
		while (enumerator.MoveNext())
		{
			// The indent is rebuilt for every item because the pair and list branches below
			// replace it.
			indent = new string(' ', depth * 4);
			item = enumerator.Current;
			bool isPair = false;
			// For a string-keyed pair the key and a separator are written, the pair's value
			// replaces the item, and the indent is then cleared so the value continues on the
			// key's line.
			if (item is KeyValuePair<string, object>)
			{
				KeyValuePair<string, object> keyValuePair = (KeyValuePair<string, object>)item;
				builder.Append(indent + keyValuePair.Key + StringTable.DecodeString(2109718740));
				item = keyValuePair.Value;
				isPair = true;
			}
			if (!isPair && collection is IList)
			{
				// Items of a plain list get a position label after the indent; at depth 1 and
				// index 2 the prefix is four spaces followed by the label formatted with 2.
				indent = new string(' ', depth * 4) + string.Format(StringTable.DecodeString(2109718749), index);
			}
			else if (isPair)
			{
				indent = string.Empty;
			}
			// Byte arrays print their decoded text and each byte's decimal value followed by a
			// separator; this branch writes no indent.
			if (item is byte[])
			{
				byte[] bytes = (byte[])item;
				string decodedText = PostScriptSerializer.DecodeText(bytes);
				string byteList = string.Empty;
				for (int i = 0; i < bytes.Length; i++)
				{
					byteList = byteList + bytes[i] + StringTable.DecodeString(2109500827);
				}
				builder.Append(string.Format(StringTable.DecodeString(2109718734), decodedText, byteList));
				builder.AppendLine();
				index++;
				continue;
			}
			// A nested collection starts on a fresh line and is dumped one level deeper, leaving
			// any key already written on the line above.
			if (item is ICollection)
			{
				ICollection nestedCollection = (ICollection)item;
				builder.AppendLine();
				AppendCollection(nestedCollection, builder, depth + 1);
				index++;
				continue;
			}
			if (item is NameWrapper)
			{
				NameWrapper nameWrapper = (NameWrapper)item;
				builder.Append(indent + nameWrapper.GetName() + StringTable.DecodeString(2109718758));
				builder.AppendLine();
				index++;
				continue;
			}
			// The invariant culture keeps a double such as 1.5 printed with a period whatever the
			// current culture is.
			if (item is int || item is double || item is bool || item is byte)
			{
				string formattedValue = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), item);
				builder.Append(indent + formattedValue);
				builder.AppendLine();
				index++;
				continue;
			}
			// Each keyed structure prints the indent, its key's class name and its formatted value
			// through its own format string; unit structures add the unit type as a fourth
			// argument.
			if (item is IntegerStructure)
			{
				IntegerStructure integerStructure = (IntegerStructure)item;
				string integerValue = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), integerStructure.Value);
				builder.Append(string.Format(StringTable.DecodeString(2109718549), indent, integerStructure.KeyName.ClassName, integerValue));
				builder.AppendLine();
				index++;
				continue;
			}
			if (item is BooleanStructure)
			{
				BooleanStructure booleanStructure = (BooleanStructure)item;
				string booleanValue = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), booleanStructure.Value);
				builder.Append(string.Format(StringTable.DecodeString(2109718540), indent, booleanStructure.KeyName.ClassName, booleanValue));
				builder.AppendLine();
				index++;
				continue;
			}
			if (item is DoubleStructure)
			{
				DoubleStructure doubleStructure = (DoubleStructure)item;
				string doubleValue = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), doubleStructure.Value);
				builder.Append(string.Format(StringTable.DecodeString(2109718564), indent, doubleStructure.KeyName.ClassName, doubleValue));
				builder.AppendLine();
				index++;
				continue;
			}
			if (item is StringStructure)
			{
				StringStructure stringStructure = (StringStructure)item;
				string stringValue = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), stringStructure.Value);
				builder.Append(string.Format(StringTable.DecodeString(2109718594), indent, stringStructure.KeyName.ClassName, stringValue));
				builder.AppendLine();
				index++;
				continue;
			}
			if (item is UnitStructure)
			{
				UnitStructure unitStructure = (UnitStructure)item;
				string unitValue = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), unitStructure.Value);
				string unitType = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), unitStructure.UnitType);
				builder.Append(string.Format(StringTable.DecodeString(2109718648), indent, unitStructure.KeyName.ClassName, unitValue, unitType));
				builder.AppendLine();
				index++;
				continue;
			}
			if (item is EnumeratedDescriptorStructure)
			{
				EnumeratedDescriptorStructure enumeratedDescriptorStructure = (EnumeratedDescriptorStructure)item;
				builder.AppendLine(string.Format(StringTable.DecodeString(2109720468), indent, enumeratedDescriptorStructure.KeyName.ClassName, enumeratedDescriptorStructure.TypeID.ClassName, enumeratedDescriptorStructure.EnumName.ClassName));
				index++;
				continue;
			}
			// Container structures write a header line, then recurse into their children one level
			// deeper.
			if (item is ListStructure)
			{
				ListStructure listStructure = (ListStructure)item;
				builder.AppendLine(string.Format(StringTable.DecodeString(2109720496), indent, listStructure.KeyName.ClassName));
				AppendCollection(listStructure.anhz(), builder, depth + 1);
				index++;
				continue;
			}
			if (item is DescriptorStructure)
			{
				DescriptorStructure descriptorStructure = (DescriptorStructure)item;
				builder.AppendLine(string.Format(StringTable.DecodeString(2109720484), indent, descriptorStructure.KeyName.ClassName, descriptorStructure.ClassID.ClassName, descriptorStructure.ClassName));
				AppendCollection(descriptorStructure.anhr(), builder, depth + 1);
				index++;
				continue;
			}
			if (item is ObjectArrayStructure)
			{
				ObjectArrayStructure objectArrayStructure = (ObjectArrayStructure)item;
				builder.AppendLine(string.Format(StringTable.DecodeString(2109720522), indent, objectArrayStructure.KeyName.ClassName, objectArrayStructure.ClassID.ClassName, objectArrayStructure.ClassName));
				AppendCollection(objectArrayStructure.anih(), builder, depth + 1);
				index++;
				continue;
			}
			if (item is ReferenceStructure)
			{
				ReferenceStructure referenceStructure = (ReferenceStructure)item;
				builder.AppendLine(string.Format(StringTable.DecodeString(2109720548), indent, referenceStructure.KeyName.ClassName));
				AppendCollection(referenceStructure.aniw(), builder, depth + 1);
				index++;
				continue;
			}
			if (item is string)
			{
				string text = (string)item;
				builder.Append(indent + text);
				builder.AppendLine();
				index++;
			}
			else
			{
				// Items of any other type print nothing but still advance the index, so later list
				// labels match their positions.
				index++;
			}
		}
	}

	/// <summary>
	/// Dispatches on the runtime type of the value; nested settings, byte arrays, lists and
	/// dictionaries each return before the scalar handling at the end.
	/// </summary>
	private static void AppendValue(object value, StringBuilder builder, int depth)
	{
		string indent = new string(' ', depth * 4);
		if (value is SettingsBase)
		{
			AppendSettings((SettingsBase)value, builder, depth);
			return;
		}
		// Byte arrays must be tested before IList because arrays implement IList; here they are
		// printed as one inline list on the name line after its newline is trimmed.
		if (value is byte[])
		{
			builder.Replace(Environment.NewLine, string.Empty, builder.Length - Environment.NewLine.Length, Environment.NewLine.Length);
			string byteList = FormatBytes((byte[])value);
			builder.AppendLine(string.Format(StringTable.DecodeString(2109720347), byteList));
			return;
		}
		// Each element gets an index label and is dumped by this same method at the same depth, so
		// nested settings inside a list are indented like the list itself.
		if (value is IList)
		{
			IList list = (IList)value;
			for (int i = 0; i < list.Count; i++)
			{
				builder.Append(string.Format(StringTable.DecodeString(2109720330), indent, i));
				AppendValue(list[i], builder, depth);
			}
			return;
		}
		// Only a Dictionary<string, object> matches here; its pairs are dumped one level deeper.
		if (value is Dictionary<string, object>)
		{
			AppendCollection((Dictionary<string, object>)value, builder, depth + 1);
			return;
		}
		// StringBuilder.Replace removes the trailing characters only if they actually are a
		// newline, so the scalar lands on the name line.
		builder.Replace(Environment.NewLine, string.Empty, builder.Length - Environment.NewLine.Length, Environment.NewLine.Length);
		if (value is string)
		{
			// Strings are wrapped in the same delimiter string on both sides; null becomes a fixed
			// placeholder.
			value = StringTable.DecodeString(2109685297) + value + StringTable.DecodeString(2109685297);
		}
		else if (value is NameWrapper)
		{
			NameWrapper nameWrapper = (NameWrapper)value;
			value = string.Format(StringTable.DecodeString(2109720373), nameWrapper.GetName()) + StringTable.DecodeString(2109720358);
		}
		else if (value == null)
		{
			value = StringTable.DecodeString(2109720404);
		}
		value = string.Format(CultureInfo.InvariantCulture, StringTable.DecodeString(2109719520), value);
		builder.AppendLine(StringTable.DecodeString(2109718740) + value);
	}

	/// <summary>
	/// Each byte's decimal value is followed by the separator, so a non-empty result ends with one
	/// and an empty array gives an empty string.
	/// </summary>
	private static string FormatBytes(byte[] bytes)
	{
		string text = string.Empty;
		for (int i = 0; i < bytes.Length; i++)
		{
			text = text + bytes[i] + StringTable.DecodeString(2109500827);
		}
		return text;
	}
}

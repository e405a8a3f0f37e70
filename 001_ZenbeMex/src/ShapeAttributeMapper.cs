/// <summary>
/// Copies the name/value pairs read from the document shapes' root reader onto a shape as numbered
/// shape attributes. ApplyShapeAttributes matches each pair's name against table strings and then
/// does one of several things: stores the value, parses it first, or hands it to the inherited
/// ShapeOptionApplier helpers. One pair of names instead records the value in the root's shape-id
/// map. Recognized names that cannot be kept raise data-loss warnings, unmatched names raise
/// minor-formatting warnings, and a few names are skipped silently. After the pairs, certain values
/// for attribute 384 trigger a scan of child elements that may overwrite it. ParseEntries turns a
/// semicolon-separated list into CellInfo entries for attribute 407.
/// </summary>
internal sealed class ShapeAttributeMapper : ShapeOptionApplier
{
	public ShapeAttributeMapper()
	{
	}

	internal static void ApplyShapeAttributes(ZenbeMex.Drawing.ShapeBase shape, IDocumentShapes shapes)
	{
		string name; string value;
		TokenReader3 reader = shapes.GetRoot();
		// Set during the loop when the value stored for attribute 384 matches either of two table
		// strings, and read only after the loop ends.
		bool readSubItems = false;
		while (reader.Read())
		{
			value = reader.GetValue();
			name = reader.GetName();

			if (name == StringTable.Get(1247139446) || name == StringTable.Get(1247103169))
			{
				// The value is keyed by this shape in the root's shape-id map instead of becoming
				// a shape attribute.
				shapes.GetRoot().GetShapeIds()[shape] = value;
				continue;
			}
			if (name == StringTable.Get(1246911145))
			{
				// Stores the reader's raw value rather than the value string read at the top of
				// the loop.
				shape.SetShapeAttr(443, reader.ReadRawValue());
				continue;
			}
			if (name == StringTable.Get(1247037779))
			{
				// If attribute 391 is already set directly on the shape, that existing value is
				// kept.
				if (shape.GetDirectAttributes().Contains(391))
					continue;

				shape.SetShapeAttr(391, value);
				continue;
			}
			if (name == StringTable.Get(1247612326))
			{
				ShapeOptionApplier.ApplyOption(shape, 386, value);
				continue;
			}
			if (name == StringTable.Get(1247139333))
			{
				shape.SetShapeAttr(385, NumericConverter.ParseNumber(value));
				continue;
			}
			if (name == StringTable.Get(1247388768))
			{
				// The same value feeds two attribute pairs, 397/398 and 399/400.
				ShapeOptionApplier.ApplyOptionPair(shape, 397, 398, value);
				ShapeOptionApplier.ApplyOptionPair(shape, 399, 400, value);
				continue;
			}
			// Recognized but ignored, with no warning, unlike unmatched names at the end of the
			// loop.
			if (name == StringTable.Get(1247388756))
				continue;
			if (name == StringTable.Get(1247254475))
			{
				ShapeOptionApplier.ApplyOption(shape, 395, value);
				continue;
			}
			if (name == StringTable.Get(1247388740))
			{
				ShapeOptionApplier.ApplyBooleanSetting(shape, 447, value);
				continue;
			}
			if (name == StringTable.Get(1247183844))
				continue;
			if (name == StringTable.Get(1247208887))
			{
				ShapeOptionApplier.ApplyBooleanSetting(shape, 442, value);
				continue;
			}
			if (name == StringTable.Get(1247103616))
			{
				ShapeOptionApplier.ApplyOptionPair(shape, 410, 411, value);
				continue;
			}
			if (name == StringTable.Get(1247609702))
			{
				// Only a value equal to one table string yields Enabled, and any other value,
				// including an empty one, stores None.
				shape.SetShapeAttr(412, value == StringTable.Get(1247388717) ? ShapeFlags2.Enabled : ShapeFlags2.None);
				continue;
			}
			if (name == StringTable.Get(1247571904))
			{
				ShapeOptionApplier.ApplyOptionPair(shape, 408, 409, value);
				continue;
			}
			if (name == StringTable.Get(1247103682))
			{
				// Recognized but not kept: a data-loss warning naming the item is raised and the
				// shape is left unchanged.
				reader.Warn(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Shapes, string.Format(StringTable.Get(1247389709), reader.GetName()));
				continue;
			}
			if (name == StringTable.Get(1247388804))
			{
				CellInfo[] entries = ParseEntries(value);
				// Null means some entry had an invalid token, so attribute 407 is left unset
				// rather than partly filled.
				if (entries == null)
					continue;
				shape.SetShapeAttr(407, entries);
				continue;
			}
			if (name == StringTable.Get(1247388830))
			{
				// One value is parsed three ways: as a number for 387, as a color for 418 when
				// ParseColor returns non-null, and as an index for 420 unless it is 0.
				shape.SetShapeAttr(387, NumericConverter.ParseNumber(value));

				ColorValue color = NumericConverter.ParseColor(value);
				if (color != null)
					shape.SetShapeAttr(418, color);

				int index = NumericConverter.ParseIndex(value);
				if (index == 0)
					continue;
				shape.SetShapeAttr(420, index);
				continue;
			}
			if (name == StringTable.Get(1247388791))
			{
				ShapeOptionApplier.ApplyOption(shape, 388, value);
				continue;
			}
			if (name == StringTable.Get(1247388809))
			{
				shape.SetShapeAttr(405, EnumTextCodec.ParseTextKind(value));
				continue;
			}
			if (name == StringTable.Get(1247136171))
			{
				shape.SetShapeAttr(384, EnumTextCodec.ParseAlignmentKind(value));
				// Attribute 384 is still set from ParseAlignmentKind first, and these two values
				// only add the child scan after the loop.
				if (value == StringTable.Get(1247389342) || value == StringTable.Get(1247209041))
					readSubItems = true;
				continue;
			}
			if (name == StringTable.Get(1247733868))
			{
				ShapeOptionApplier.ApplyFlagOption(shape, 396, value);
				continue;
			}
			if (name == StringTable.Get(1247388844))
			{
				reader.Warn(ZenbeMex.WarningType.DataLoss, ZenbeMex.WarningSource.Shapes, string.Format(StringTable.Get(1247389709), reader.GetName()));
				continue;
			}
			if (name == StringTable.Get(1247388850))
			{
				ShapeOptionApplier.ApplyBooleanSetting(shape, 441, value);
				continue;
			}

			// Every name not matched above ends here and is reported rather than stored.
			reader.Warn(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Shapes, string.Format(StringTable.Get(1247389709), reader.GetName()));
		}

		if (readSubItems)
		{
			// Each matching child with one of two kind values resets 384 to Tint or Shade, so the
			// last such child wins. A missing kind defaults to empty and changes nothing.
			while (reader.MoveToChild(StringTable.Get(1247210091)))
			{
				string kind = reader.GetAttribute(StringTable.Get(1247136171), string.Empty);

				if (kind == StringTable.Get(1247388690))
				{
					shape.SetShapeAttr(384, ToneKind.Tint);
					continue;
				}
				if (kind == StringTable.Get(1247388677))
				{
					shape.SetShapeAttr(384, ToneKind.Shade);
					continue;
				}
			}
		}
	}

	static CellInfo[] ParseEntries(string text)
	{
		int i;
		// When the text ends with one table string, its last character is dropped before splitting
		// on ';'.
		string[] items = StringHelper.IsNotEmpty(text) && text.EndsWith(StringTable.Get(1247030391), System.StringComparison.Ordinal) ? text.Remove(text.Length - 1).Split(';') : text.Split(';');

		CellInfo entry;
		CellInfo[] entries = new CellInfo[items.Length];
		for (i = 0; i < items.Length; i++)
		{
			// Each item is split on a space: parts[0] becomes the token for Value and parts[1] is
			// parsed as Position.
			string[] parts = items[i].Split(' ');
			ItemToken2 token = new ItemToken2(parts[0]);
			// A single invalid token discards the whole list.
			if (!token.IsValid())
				return null;

			entry = new CellInfo();
			entry.Value = token.GetValue();
			entry.Position = NumericConverter.ParseNumber(parts[1]);
			entries[i] = entry;
		}

		return entries;
	}
}

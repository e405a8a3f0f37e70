/// <summary>
/// Static helpers that parse attribute text and store the result on a shape under an integer key.
/// Each helper writes only when the parsed value passes the check it requires. Measurement text is
/// parsed into MeasurementValue, and comma-separated text becomes one measurement per part. Boolean
/// text is matched against two sets of three keywords, and the fallback variants catch a rejected
/// keyword and store a default instead.
/// </summary>
internal class ShapeAttributeWriter
{
	public ShapeAttributeWriter()
	{
	}

	internal static void SetOptionalValue(ZenbeMex.Drawing.ShapeBase shape, int key, string value)
	{
		ShapeAttributeWriter.SetOptionalValue(shape, key, new MeasurementValue(value));
	}

	internal static void SetOptionalValue(ZenbeMex.Drawing.ShapeBase shape, int key, MeasurementValue value)
	{
		// Text that fails the pixel-like check is ignored and nothing is written to the shape.
		if (value.IsPixelsLike())
		{
			shape.fekm(key, value.GetFixedOrWhole());
		}
	}

	internal static void SetOptionalAltValue(ZenbeMex.Drawing.ShapeBase shape, int key, MeasurementValue value)
	{
		if (value.IsPointsLike())
		{
			shape.fekm(key, value.GetFixed16());
		}
	}

	internal static void SetOptionalAltValue(ZenbeMex.Drawing.ShapeBase shape, int key, string value)
	{
		MeasurementValue measurement = new MeasurementValue(value);
		if (measurement.IsEmuLike())
		{
			shape.fekm(key, measurement.GetWholeNumber());
		}
	}

	internal static void SetPairedValues(ZenbeMex.Drawing.ShapeBase shape, int firstKey, int secondKey, string value)
	{
		MeasurementValue[] array = ShapeAttributeWriter.ParseParts(value);
		// Split always yields at least one part, so the first key is always attempted. Only two
		// parts are used: "10,20,30" sets both keys and ignores 30.
		ShapeAttributeWriter.SetOptionalValue(shape, firstKey, array[0]);
		if (array.Length > 1)
		{
			ShapeAttributeWriter.SetOptionalValue(shape, secondKey, array[1]);
		}
	}

	internal static void SetBooleanKeyword(ZenbeMex.Drawing.ShapeBase shape, int key, string value)
	{
		// Three texts map to true and three map to false. Anything else throws, and the fallback
		// helpers rely on that exception.
		if (value == StringTable2.Lookup(-2076887458) || value == StringTable2.Lookup(-2076897078) || value == StringTable2.Lookup(-2076898735))
		{
			shape.fekm(key, true);
		}
		else if (value == StringTable2.Lookup(-2076887042) || value == StringTable2.Lookup(-2076897058) || value == StringTable2.Lookup(-2076847721))
		{
			shape.fekm(key, false);
		}
		else
		{
			throw new System.InvalidOperationException(StringTable2.Lookup(-2076655965));
		}
	}

	internal static void SetBooleanWithFallback(ZenbeMex.Drawing.ShapeBase shape, int key, string value)
	{
		// The compared keyword is also in the false set, so it never reaches the fallback. As a
		// result, any unrecognized text falls back to true.
		ShapeAttributeWriter.SetBooleanOrFallback(shape, key, value, value != StringTable2.Lookup(-2076847721));
	}

	internal static void SetBooleanOrFallback(ZenbeMex.Drawing.ShapeBase shape, int key, string value, bool fallback)
	{
		try
		{
			ShapeAttributeWriter.SetBooleanKeyword(shape, key, value);
		}
		catch (System.InvalidOperationException)
		{
			// Only InvalidOperationException is caught; on a rejected keyword the fallback value
			// is written instead.
			shape.fekm(key, fallback);
		}
	}

	internal static void SetBooleanFromChoice(ZenbeMex.Drawing.ShapeBase shape, int key, string trueValue, string falseValue, string value)
	{
		if (value == trueValue)
		{
			shape.fekm(key, true);
			return;
		}
		// Text that matches neither choice leaves the key unwritten.
		if (value == falseValue)
		{
			shape.fekm(key, false);
		}
	}

	internal static void SetBooleanFromText(ZenbeMex.Drawing.ShapeBase shape, int key, string value)
	{
		ShapeAttributeWriter.SetOptionalFlag(shape, key, new MeasurementValue(value));
	}

	internal static void SetOptionalFlag(ZenbeMex.Drawing.ShapeBase shape, int key, MeasurementValue value)
	{
		// Stores the GetEmus result only for an absolute length; any other text writes nothing.
		if (value.IsAbsoluteLength())
		{
			shape.fekm(key, value.GetEmus());
		}
	}

	internal static void SetParsedValue(ZenbeMex.Drawing.ShapeBase shape, int key, string value)
	{
		if (StringHelper.IsValid(value))
		{
			shape.fekm(key, NumberFormatter3.dxhi(value));
		}
	}

	internal static MeasurementValue[] ParseParts(string value)
	{
		return ShapeAttributeWriter.ParseParts(value, string.Empty);
	}

	internal static MeasurementValue[] ParseParts(string value, string defaultUnit)
	{
		// Split keeps empty parts, so "a,,b" yields three measurements and an empty string yields
		// one. Null input throws.
		string[] array = value.Split(new char[] { ',' });
		MeasurementValue[] array2 = new MeasurementValue[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = new MeasurementValue(array[i], defaultUnit);
		}
		return array2;
	}
}

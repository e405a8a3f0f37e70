/// <summary>
/// Holds a 12-byte payload for record kind 4099, with bytes 0, 2 and 8 preset to 1, which callers
/// overwrite from a chart record, a formula cell or a series spec. Bytes 4, 6 and 10 hold 16-bit
/// counts written with BitConverter in platform byte order. Bytes 0, 2 and 8 are raised to 3 under
/// the type conditions checked below.
/// </summary>
internal sealed class PacketHeader6 : PayloadRecord
{
	internal PacketHeader6()
	{
		SetKind((short)4099);
		SetSize(12);
		payload = new byte[12];
		payload[0] = 1;
		payload[2] = 1;
		payload[8] = 1;
	}

	internal void SetHeaderFromRecord(ChartObject record)
	{
		// Only BIFF5 field kinds change anything. Both count fields then become 2.
		if (record.GetFieldKind() != FieldKind2.BIFF5)
		{
			return;
		}
		payload[4] = 2;
		payload[6] = 2;
	}

	internal void SetHeaderFromItem(FormulaCell item)
	{
		// A nonzero Placement leaves the payload untouched.
		if (item.Placement != 0)
		{
			return;
		}
		CellExpression expression = null;
		if (item.Anchor == ImageKind.Formula)
		{
			expression = item.ParsedFormula;
		}
		else
		{
			expression = item.ParsedArrayFormula;
		}
		if (expression != null)
		{
			// The ushort cast truncates counts above 65535. The same count is written to both
			// fields.
			ushort count = (ushort)expression.GetValueTotalCount();
			if (expression.GetContentType() == ContentType.Int32 && !expression.IsNumericOnly())
			{
				payload[2] = 3;
			}
			System.Array.Copy(System.BitConverter.GetBytes(count), 0, payload, 6, 2);
			System.Array.Copy(System.BitConverter.GetBytes(count), 0, payload, 4, 2);
		}
	}

	internal void SetHeaderFromPair(ElementSpec spec, BuildOptions options)
	{
		ushort count = 0;
		ushort valueCount = 0;
		if (spec.GetValues() != null)
		{
			valueCount = (ushort)spec.GetValues().GetValueTotalCount();
			if (spec.GetValues().GetContentType() == ContentType.Int32 && !spec.GetValues().IsNumericOnly())
			{
				payload[2] = 3;
			}
			System.Array.Copy(System.BitConverter.GetBytes(valueCount), 0, payload, 6, 2);
		}
		count = 0;
		if (spec.GetCategoryData() != null)
		{
			count = (ushort)spec.GetCategoryData().GetValueTotalCount();
			ContentType contentType = spec.GetCategoryData().GetContentType();
			bool numericOnly = contentType == ContentType.Int32 && spec.GetCategoryData().IsNumericOnly();
			// The category count is capped at the value count when the categories are not Int32,
			// the chart is not a scatter type, and the values have an evaluated result. For
			// example, 12 categories against 10 values writes 10.
			if (count > valueCount && !CheckHelper.IsScatterType(options) && spec.GetCategoryData().GetContentType() != ContentType.Int32 && spec.GetValues() != null && spec.GetValues().HasEvaluatedResult())
			{
				count = valueCount;
			}
			if (contentType == ContentType.Int32 && !numericOnly)
			{
				payload[0] = 3;
			}
			else if (contentType == ContentType.Double && spec.GetCategoryData().StartsWithOperand() && spec.GetCategoryData().HasNonBlankText())
			{
				payload[0] = 3;
			}
			else if (contentType == ContentType.Int32 && numericOnly && spec.GetCategoryData().GetValues() != null)
			{
				System.Collections.ArrayList values = spec.GetCategoryData().GetValues();
				for (int i = 0; i < values.Count; i++)
				{
					if (values[i] is string)
					{
						payload[0] = 3;
						break;
					}
				}
			}
		}
		// With no category data, or zero categories, byte 4 falls back to the value count.
		if (count == 0)
		{
			count = valueCount;
		}
		System.Array.Copy(System.BitConverter.GetBytes(count), 0, payload, 4, 2);
		// Bubble charts also fill bytes 10 and 11 from the bubble sizes, again falling back to the
		// value count when that is 0.
		if (CheckHelper.IsBubbleType(options))
		{
			count = 0;
			if (spec.GetBubbleSizes() != null)
			{
				count = (ushort)spec.GetBubbleSizes().GetValueTotalCount();
				if (spec.GetBubbleSizes().GetContentType() == ContentType.Int32 && !spec.GetBubbleSizes().IsNumericOnly())
				{
					payload[8] = 3;
				}
			}
			if (count == 0)
			{
				count = valueCount;
			}
			System.Array.Copy(System.BitConverter.GetBytes(count), 0, payload, 10, 2);
		}
	}
}

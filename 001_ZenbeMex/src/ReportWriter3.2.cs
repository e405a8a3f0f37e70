/// <summary>
/// Writes matrix and gradient transform data as elements through an element writer. WriteSummary
/// writes one element carrying both matrix points in invariant form. WriteDetails writes a prefixed
/// element and, for a non-identity transform, one attribute for each component whose rounded value
/// is nonzero.
/// </summary>
internal static class ReportWriter3
{
	internal static void WriteSummary(Matrix2 matrix, ElementWriter3 writer)
	{
		writer.WriteElement(StringTable2.Lookup(-2076344143), new object[]
		{
			StringTable2.Lookup(-2076896511),
			matrix.GetFirstPoint().ToInvariantString(),
			StringTable2.Lookup(-2076887426),
			matrix.GetSecondPoint().ToInvariantString()
		});
	}

	internal static void WriteDetails(GradientTransform transform, string prefix, string name, bool force, ElementWriter3 writer, bool compact)
	{
		// An identity transform is skipped unless forced; when forced, an empty element is
		// written.
		if (transform.IsIdentity() && !force)
		{
			return;
		}

		string tag;
		tag = string.Format(StringTable2.Lookup(-2076723146), prefix, name);
		writer.StartElement(tag);
		if (!transform.IsIdentity())
		{
			// Components are written in the order third, second, fourth, first, which sets the
			// attribute order in the output.
			WriteValue(prefix, StringTable2.Lookup(-2076887522), transform.GetThird(), writer, compact);
			WriteValue(prefix, StringTable2.Lookup(-2076887458), transform.GetSecond(), writer, compact);
			WriteValue(prefix, StringTable2.Lookup(-2076887506), transform.GetFourth(), writer, compact);
			WriteValue(prefix, StringTable2.Lookup(-2076873746), transform.GetFirst(), writer, compact);
		}

		writer.EndElement(tag);
	}

	private static void WriteValue(string prefix, string name, double value, ElementWriter3 writer, bool compact)
	{
		// Rounding is used only for the zero test, and the formatter receives the unrounded value.
		// A value that rounds to zero writes no attribute.
		if (MathUtil.Sign(NumberFormatter2.Round(value)) != 0)
		{
			writer.WriteAttribute(NameBuilder.Combine(prefix, name), NumberFormatter2.Format(value, compact));
		}
	}
}

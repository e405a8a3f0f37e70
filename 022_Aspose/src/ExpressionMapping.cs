/// <summary>
/// Maps input values through a textual program. Inputs are clamped into a domain, the program is
/// run by a crl calculator, and the outputs are clamped into a range. The constructor parses the
/// domain and range number arrays and the program text from the table, and Evaluate relies on those
/// fields. Both clamps require the value count to equal half the length of the limit array.
/// </summary>
internal sealed class ExpressionMapping : CurveSampler
{
	private readonly ResourceRegistry registry;
	private double[] domain;
	private double[] range;
	private string program;
	private crl calculator;

	public ExpressionMapping(GlyphTable table, ResourceRegistry resourceRegistry)
	{
		acna = 4;
		registry = resourceRegistry;
		this.Parse(table);
	}

	private void Parse(GlyphTable table)
	{
		int domainIndex, rangeIndex;
		string trimmed;
		NamedChildren children = table.wur();
		ArrayObject domainArray = (object)children.GetChild(StringTable.DecodeString(2109498502)) as ArrayObject;
		int domainLength = domainArray.aifi().Length;
		domain = new double[domainLength];
		for (domainIndex = 0; domainIndex < domainLength; domainIndex++)
		{
			domain[domainIndex] = ((object)domainArray.aifi()[domainIndex] as NumericValue3).GetValue();
		}
		ArrayObject rangeArray = (object)children.GetChild(StringTable.DecodeString(2109505179)) as ArrayObject;
		int rangeLength = rangeArray.aifi().Length;
		range = new double[rangeLength];
		for (rangeIndex = 0; rangeIndex < rangeLength; rangeIndex++)
		{
			range[rangeIndex] = ((object)rangeArray.aifi()[rangeIndex] as NumericValue3).GetValue();
		}
		program = table.ascp();
		trimmed = program.Trim();
		// When the trimmed text starts and ends with the two marker strings, one character is cut
		// from each end and the rest is trimmed again. Otherwise the trimmed text is kept as it
		// is.
		if (trimmed.StartsWith(StringTable.DecodeString(2109505159)) && trimmed.EndsWith(StringTable.DecodeString(2109505167)))
		{
			program = trimmed.Substring(1, trimmed.Length - 2).Trim();
		}
		else
		{
			program = trimmed;
		}
		calculator = new crl();
	}

	internal override double[] Evaluate(EvaluationContext context, int index)
	{
		double[] input = ClipToDomain(context.ovj(), domain);
		double[] output = calculator.wgs(program, input);
		return ClipToRange(output, range);
	}

	private static double[] ClipToDomain(double[] values, double[] limits)
	{
		return ClipAll(values, limits, StringTable.DecodeString(2109505207), StringTable.DecodeString(2109505187));
	}

	private static double[] ClipToRange(double[] values, double[] limits)
	{
		return ClipAll(values, limits, StringTable.DecodeString(2109505196), StringTable.DecodeString(2109505241));
	}

	private static double[] ClipAll(double[] values, double[] limits, string valuesName, string limitsName)
	{
		if (values == null)
		{
			throw new System.ArgumentNullException(valuesName);
		}
		if (limits == null)
		{
			throw new System.ArgumentNullException(limitsName);
		}
		// Limits come as a min,max pair for each value: limits [0,1,-5,5] describe two values, so
		// the values [1.2,-7] become [1,-5].
		int count = limits.Length / 2;
		if (values.Length != count)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109505221) + limitsName + StringTable.DecodeString(2109505263), valuesName);
		}
		double[] result = new double[count];
		for (int i = 0; i < count; i++)
		{
			double minimum = limits[2 * i];
			double maximum = limits[2 * i + 1];
			double value = values[i];
			result[i] = Clamp(value, minimum, maximum);
		}
		return result;
	}

	private static double Clamp(double value, double minimum, double maximum)
	{
		// The minimum is checked first, so with a reversed pair such as min 5 and max 1, the value
		// 3 returns 5 and the value 6 returns 1.
		if (value < minimum)
		{
			return minimum;
		}
		if (value > maximum)
		{
			return maximum;
		}
		return value;
	}
}

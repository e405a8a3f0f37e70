/*
 * Turns floats, ratios, matrices and text into attribute strings for an IndentedXmlWriter. Most
 * float paths can optionally run the value through UnitConverter.dpqs, then format it with
 * NumberFormatter3.dxgn at a given digit count. Matrix helpers build a new TransformMatrix before
 * formatting, choosing which of its six components to pass through dpqs.
 */
using System.Text;
using ZenbeMex.Drawing;

internal static class DateFormatter3 {
	/// <summary>
	/// The second and third parts are always written. The fourth and fifth parts are written only
	/// when StringHelper.IsValid accepts them, and the fifth is wrapped in a looked-up format
	/// string first.
	/// </summary>
	internal static void WriteSpecAttributes(IndentedXmlWriter writer, FontMatch format) {
		CompositeKey2 shadow = AddressFormatter.dapj(format);
		writer.WriteAttribute(StringTable2.Lookup(-2076939850), shadow.GetThirdPart());
		writer.WriteAttribute(StringTable2.Lookup(-2076939897), shadow.GetSecondPart());
		if (StringHelper.IsValid(shadow.GetFourthPart())) {
			writer.WriteAttribute(StringTable2.Lookup(-2076939868), shadow.GetFourthPart());
		}

		if (StringHelper.IsValid(shadow.GetFifthPart())) {
			writer.WriteAttribute(StringTable2.Lookup(-2076937115), string.Format(StringTable2.Lookup(-2076721021), shadow.GetFifthPart()));
		}
	}
	internal static string FormatFloat(float value, bool reducePrecision) {
		return FormatFloatDigits(value, reducePrecision, 9); 
	}
	/// <summary>
	/// Always passes the value through dpqs and keeps 2 digits, where FormatFloat keeps 9.
	/// </summary>
	internal static string FormatFloatShort(float value) {
		return FormatFloatDigits(value, true, 2);
	}
	internal static string FormatFloatDigits(float value, bool reducePrecision, int precision) {
		if (reducePrecision) {
			// dpqs returns a double, which is narrowed back to float before formatting.
			value = (float)UnitConverter.dpqs(value);
		}

		return NumberFormatter3.dxgn(value, precision);
	}
	/// <summary>
	/// When the flag is off, the ratio is formatted as it is and isPoints decides whether it goes
	/// through dpqs. When it is on, 0.25 becomes 25, is formatted without dpqs, and gets a
	/// looked-up suffix.
	/// </summary>
	internal static string FormatPercent(FloatFlagKey value, bool isPoints) {
		if (!value.GetIsEnabled()) {
			return FormatFloat(value.GetRatio(), isPoints);
		}

		return FormatFloat(value.GetRatio() * 100f, false) + StringTable2.Lookup(-2076896335);
	}
	internal static string FormatInt(int value) {
		return NumberFormatter3.dxgn(value);
	}
	internal static TransformMatrix RoundSixValues(TransformMatrix value) {
		return new TransformMatrix((float)UnitConverter.dpqs(value.elgc()), (float)UnitConverter.dpqs(value.elgd()), (float)UnitConverter.dpqs(value.elge()), (float)UnitConverter.dpqs(value.elgf()), (float)UnitConverter.dpqs(value.elgg()), (float)UnitConverter.dpqs(value.elgh()));
	}
	internal static string FormatPartialRounded(TransformMatrix margins) {
		// Only the last two components go through dpqs; the first four are copied unchanged.
		return FormatMatrix(new TransformMatrix(margins.elgc(), margins.elgd(), margins.elge(), margins.elgf(), (float)UnitConverter.dpqs(margins.elgg()), (float)UnitConverter.dpqs(margins.elgh())));
	}
	internal static string FormatVector(TransformMatrix margins) {
		return FormatMatrix(new TransformMatrix(margins.elgc(), margins.elgd(), margins.elge(), margins.elgf(), margins.elgg(), margins.elgh()));
	}
	private static string FormatMatrix(TransformMatrix margins) {
		return AddressFormatter.dapj(margins, 9, false);
	}
	/// <summary>
	/// Each value is scaled by factor and passed through dpqs, and the results are joined with
	/// single spaces. For example, {1, 2} with factor 0.5 gives the formatted 0.5, a space, then
	/// the formatted 1. An empty array gives an empty string.
	/// </summary>
	internal static string FormatFloatArray(float[] values, float factor) {
		StringBuilder str = new StringBuilder();
		for (int i = 0; i < values.Length; i++) {
			if (i != 0) {
				str.Append(' ');
			}

			str.Append(FormatFloat(values[i] * factor, true));
		}

		return str.ToString();
	}
	internal static string QuoteIfNeeded(string text) {
		// Text that fails IsIdentifierSafe has its single quotes escaped and the same looked-up
		// string added on both sides; other text is returned unchanged.
		return !StringEscaper.IsIdentifierSafe(text) ? StringTable2.Lookup(-2076845273) + StringEscaper.EscapeSingleQuotes(text) + StringTable2.Lookup(-2076845273) : text;
	}
}

/*
 * Two converters map enum values to keyword strings from the string table and back. ToString and
 * TryParse use the same table entries, so each supported value round-trips. TryParse lowercases
 * its input before comparing, and a null input throws from ToLower. Input that matches no keyword
 * throws ArgumentException instead of returning false.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class OverflowStyleSerializer : EnumConverterBase<OverflowStyle> {
	public OverflowStyleSerializer() {
	}

	/// <summary>
	/// Only the four listed members are accepted. Any other value, including an undefined cast
	/// integer, throws ArgumentException.
	/// </summary>
	public override string ToString(OverflowStyle value) {
		switch (value) {
			case OverflowStyle.Scrollbar:
				return StringTable.GetString(1522939343);

			case OverflowStyle.Panner:
				return StringTable.GetString(1522939327);

			case OverflowStyle.Move:
				return StringTable.GetString(1522925996);

			case OverflowStyle.Marquee:
				return StringTable.GetString(1522939298);

			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	public override bool TryParse(string str, out OverflowStyle value) {
		// ToLower uses the current culture. The comparisons are exact against the table strings
		// after that.
		string a = str.ToLower();
		if (a == StringTable.GetString(1522939343)) {
			value = OverflowStyle.Scrollbar;
			return true;
		}

		if (a == StringTable.GetString(1522939327)) {
			value = OverflowStyle.Panner;
			return true;
		}

		if (a == StringTable.GetString(1522925996)) {
			value = OverflowStyle.Move;
			return true;
		}

		if (a == StringTable.GetString(1522939298)) {
			value = OverflowStyle.Marquee;
			return true;
		}
		// This path throws instead of returning false, so a call either returns true with value
		// set or throws.
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}

internal sealed class PageBreakSerializer : EnumConverterBase<PageBreak> {
	public PageBreakSerializer() {
	}

	/// <summary>
	/// Only the five listed members have text. Any other value throws ArgumentException.
	/// </summary>
	public override string ToString(PageBreak value) {
		switch (value) {
			case PageBreak.Always:
				return StringTable.GetString(1522927183);

			case PageBreak.Auto:
				return StringTable.GetString(1522926965);

			case PageBreak.Avoid:
				return StringTable.GetString(1522927154);

			case PageBreak.Left:
				return StringTable.GetString(1522928303);

			case PageBreak.Right:
				return StringTable.GetString(1522928272);

			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// The checks run in the same order as the switch in ToString, and an unmatched string throws
	/// below.
	/// </summary>
	public override bool TryParse(string str, out PageBreak value) {
		string strPageBreak = str.ToLower();
		if (strPageBreak == StringTable.GetString(1522927183)) {
			value = PageBreak.Always;
			return true;
		}

		if (strPageBreak == StringTable.GetString(1522926965)) {
			value = PageBreak.Auto;
			return true;
		}

		if (strPageBreak == StringTable.GetString(1522927154)) {
			value = PageBreak.Avoid;
			return true;
		}

		if (strPageBreak == StringTable.GetString(1522928303)) {
			value = PageBreak.Left;
			return true;
		}

		if (strPageBreak == StringTable.GetString(1522928272)) {
			value = PageBreak.Right;
			return true;
		}

		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}

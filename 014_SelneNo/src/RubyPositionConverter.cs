/*
 * Converts between the four RubyPosition values and the keywords before, after, inter-character
 * and inline, comparing lowercased input when parsing.
 */
using System;

using Aspose.Css;
using Aspose.Css.Model.Type;

internal sealed class RubyPositionConverter : EnumConverterBase<RubyPosition> {
	public RubyPositionConverter() {
	}

	/// <summary>
	/// Values outside the four named members raise ArgumentException.
	/// </summary>
	public override string ToString(RubyPosition value) {
		switch (value) {
			case RubyPosition.Before: return "before";
			case RubyPosition.After: return "after";
			case RubyPosition.InterCharacter: return "inter-character";
			case RubyPosition.Inline: return "inline";
			default: throw new ArgumentException("Unexpected reference to system font");
		}
	}

	public override bool TryParse(string text, out RubyPosition result) {
		// Lowercasing makes parsing case-insensitive, so "Inline" and "INLINE" both give
		// RubyPosition.Inline, while spacing must match exactly.
		var lower = text.ToLower();

		if (lower == "before") {
			result = RubyPosition.Before;
			return true;
		}

		if (lower == "after") {
			result = RubyPosition.After;
			return true;
		}

		if (lower == "inter-character") {
			result = RubyPosition.InterCharacter;
			return true;
		}

		if (lower == "inline") {
			result = RubyPosition.Inline;
			return true;
		}

		throw new ArgumentException("Unexpected reference to system font");
	}
}

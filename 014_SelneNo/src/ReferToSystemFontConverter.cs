/*
 * Converts between the six ReferToSystemFont values and their lowercase CSS keywords caption,
 * icon, menu, message-box, small-caption and status-bar.
 */
using System;

using Aspose.Css;
using Aspose.Css.Model.Type;

internal sealed class ReferToSystemFontConverter : EnumConverterBase<ReferToSystemFont> {
	public ReferToSystemFontConverter() {
	}

	/// <summary>
	/// Any value outside the six named members raises ArgumentException.
	/// </summary>
	public override string ToString(ReferToSystemFont value) {
		switch (value) {
			case ReferToSystemFont.Caption: return "caption";
			case ReferToSystemFont.Icon: return "icon";
			case ReferToSystemFont.Menu: return "menu";
			case ReferToSystemFont.MessageBox: return "message-box";
			case ReferToSystemFont.SmallCaption: return "small-caption";
			case ReferToSystemFont.StatusBar: return "status-bar";
			default: throw new ArgumentException("Unexpected reference to system font");
		}
	}

	public override bool TryParse(string text, out ReferToSystemFont result) {
		// Input is lowercased first, so "Menu" and "MENU" both match the keyword menu.
		var lower = text.ToLower();

		// Each keyword is compared exactly after lowercasing; surrounding spaces are not trimmed,
		// so " menu" does not match.
		if (lower == "caption") {
			result = ReferToSystemFont.Caption;
			return true;
		}

		if (lower == "icon") {
			result = ReferToSystemFont.Icon;
			return true;
		}

		if (lower == "menu") {
			result = ReferToSystemFont.Menu;
			return true;
		}

		if (lower == "message-box") {
			result = ReferToSystemFont.MessageBox;
			return true;
		}

		if (lower == "small-caption") {
			result = ReferToSystemFont.SmallCaption;
			return true;
		}

		if (lower == "status-bar") {
			result = ReferToSystemFont.StatusBar;
			return true;
		}

		throw new ArgumentException("Unexpected reference to system font");
	}
}

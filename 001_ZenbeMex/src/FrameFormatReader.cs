/*
 * Copies frame-positioning attributes from an element onto a paragraph format. Each attribute name
 * comes from StringDecryptor.Decrypt, and each setter is called only when its attribute yields a
 * usable value. Text values go through FrameValueParser, while numeric values come from
 * reader.GetDouble, with NaN treated as no number.
 */
using Core.Strings;
using Reading;
using System;
using Core.Numerics;
using Reading.Values;

internal sealed class FrameFormatReader {
	public FrameFormatReader() {
	}

	internal static void ReadFrameProperties(ElementReader reader, ZenbeMex.ParagraphFormat format) {
		string text = reader.GetString(StringDecryptor.Decrypt(-612475885));

		if (StringUtil.HasChars(text))
			format.SetHorizontalAnchor(FrameValueParser.ParseHorizontalAnchor(text));

		text = reader.GetString(StringDecryptor.Decrypt(-612475784));
		ZenbeMex.Drawing.RelativeVerticalPosition verticalAnchor;

		// The vertical anchor uses TryParse and is skipped when parsing fails, whereas the
		// horizontal anchor, wrap and drop-cap values call Parse directly.
		if (StringUtil.HasChars(text) && FrameValueParser.TryParseVerticalAnchor(text, out verticalAnchor))
			format.SetVerticalAnchor(verticalAnchor);

		text = reader.GetString(StringDecryptor.Decrypt(-612475814));
		if (StringUtil.HasChars(text))
			format.SetFrameWrap(FrameValueParser.ParseFrameWrap(text));

		text = reader.GetString(StringDecryptor.Decrypt(-612475970));
		if (StringUtil.HasChars(text))
			format.SetDropCapPosition(FrameValueParser.ParseDropCapPosition(text));

		text = reader.GetString(StringDecryptor.Decrypt(-612475996));
		// The comparison lowercases the value first, so case does not matter, and a mismatch
		// leaves the lock flag as it was rather than clearing it.
		if (text.ToLowerInvariant() == StringDecryptor.Decrypt(-613353780))
			format.SetLockAnchor(true);

		// When GetDouble gives NaN, the same attribute is reread as text and parsed as an
		// alignment, so one attribute holds either a left position or an alignment.
		double num = reader.GetDouble(StringDecryptor.Decrypt(-612476030));
		if (!DoubleUtil.IsNaN(num))
			format.SetFrameLeft(num);
		else {
			text = reader.GetString(StringDecryptor.Decrypt(-612476030));

			if (StringUtil.HasChars(text))
				format.SetFrameHorizontalAlignment(FrameValueParser.ParseHorizontalAlignment(text));
		}

		num = reader.GetDouble(StringDecryptor.Decrypt(-612475928));
		if (!DoubleUtil.IsNaN(num))
			format.SetFrameTop(num);
		else {
			text = reader.GetString(StringDecryptor.Decrypt(-612475928));

			if (StringUtil.HasChars(text))
				format.SetFrameVerticalAlignment(FrameValueParser.ParseVerticalAlignment(text));
		}

		num = reader.GetDouble(StringDecryptor.Decrypt(-612475951));

		// Negative sizes are clamped to zero, so -5 becomes 0 here and for the height and text
		// distances below.
		if (!DoubleUtil.IsNaN(num))
			format.SetFrameWidth(Math.Max(0d, num));

		num = reader.GetDouble(StringDecryptor.Decrypt(-612475961));

		if (!DoubleUtil.IsNaN(num))
			format.SetFrameHeight(Math.Max(0d, num));

		num = reader.GetDouble(StringDecryptor.Decrypt(-612476116));

		if (!DoubleUtil.IsNaN(num))
			format.SetHorizontalDistanceFromText(Math.Max(0d, num));

		num = reader.GetDouble(StringDecryptor.Decrypt(-612476147));

		if (!DoubleUtil.IsNaN(num))
			format.SetVerticalDistanceFromText(Math.Max(0d, num));
	}
}

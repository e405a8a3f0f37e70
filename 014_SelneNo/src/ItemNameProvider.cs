/*
 * Expands a margin shorthand of one to four values into four separate property writes, padding
 * short lists and rejecting a fifth value.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemNameProvider : PropertyBinderBase
{

	public override string GetName() { return StringDecoder.DecodeString(312702128); }

	public override CssProperty GetKind() { return CssProperty.Margin; }

	public override bool IsEmptyAllowed() { return false; }

	public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
	{
		IList<Context2> values = ExpressionNode.Detach(value);

		// Pads the list to four entries: one value a gives a,a,a,a; two values a,b give a,b,a,b;
		// three values a,b,c give a,b,c,b.
		switch (values.Count)
		{
			case 1:
				values.Add(values[0]);
				values.Add(values[0]);
				values.Add(values[0]);
				break;

			case 2:
				values.Add(values[0]);
				values.Add(values[1]);
				break;

			case 3:
				values.Add(values[1]);
				break;

			default:
				break;
		}
		// After padding, only an input of five or more values can exceed four, and it fails on the
		// fifth.
		if (values.Count > 4)
		{
			throw CreateFontFromObject(values[4]);
		}

		// Writes the four entries in list order to four property names, all with the same
		// important flag.
		writer.WriteProperty(StringDecoder.DecodeString(312702021), values[0], important);
		writer.WriteProperty(StringDecoder.DecodeString(312702034), values[1], important);
		writer.WriteProperty(StringDecoder.DecodeString(312702049), values[2], important);
		writer.WriteProperty(StringDecoder.DecodeString(312701965), values[3], important);
	}
}

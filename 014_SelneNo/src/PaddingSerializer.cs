/*
 * Expands a padding shorthand value into four property writes, repeating values in the CSS manner
 * when fewer than four are given.
 */
using System.Runtime.CompilerServices;

internal sealed class PaddingSerializer : PropertyBinderBase
{
	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312702787);
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.Padding;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override void ApplyValue(ParseContext context, IPropertyWriter writer, Context2 value, bool important)
	{
		System.Collections.Generic.IList<Context2> list = ExpressionNode.Detach(value);
		// One value fills all four; two give a,b,a,b; three give a,b,c,b; four pass through
		// unchanged.
		switch (list.Count)
		{
		case 1:
			list.Add(list[0]);
			list.Add(list[0]);
			list.Add(list[0]);
			break;
		case 2:
			list.Add(list[0]);
			list.Add(list[1]);
			break;
		case 3:
			list.Add(list[1]);
			break;
		}
		// More than four values end in throwing what CreateFontFromObject builds from the fifth.
		if (list.Count > 4)
		{
			throw CreateFontFromObject(list[4]);
		}
		// Each position is written under its own decoded name with the same important flag.
		writer.WriteProperty(StringDecoder.DecodeString(312702805), list[0], important);
		writer.WriteProperty(StringDecoder.DecodeString(312702819), list[1], important);
		writer.WriteProperty(StringDecoder.DecodeString(312702735), list[2], important);
		writer.WriteProperty(StringDecoder.DecodeString(312702744), list[3], important);
	}
}

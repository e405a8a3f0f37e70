/*
 * Splits one CSS shorthand value into one or two longhand properties, each written through the
 * given writer with the same important flag.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

internal sealed class ColumnsElementWriter : PropertyBinderBase
{
	[SpecialName]
	public override string GetName()
	{
		return StringDecoder.DecodeString(312698317);
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.Columns;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return false;
	}

	public override void ApplyValue(ParseContext parseContext, IPropertyWriter writer, Context2 context, bool important)
	{
		// A lone value sets only the first decoded property. Otherwise the value chain is detached
		// into a list, its first two items go to the two properties, and any later items are not
		// used.
		if (context.Next() == null)
		{
			ApplyValue(writer, StringDecoder.DecodeString(312675041), context, important);
			return;
		}
		IList<Context2> list = ExpressionNode.Detach(context);
		ApplyValue(writer, StringDecoder.DecodeString(312675041), list[0], important);
		ApplyValue(writer, StringDecoder.DecodeString(312675139), list[1], important);
	}
}

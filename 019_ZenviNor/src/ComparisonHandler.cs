/*
 * Stack operation that pops two values and pushes whether the lower one is greater than the top
 * one.
 */
using System;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Cad.DataProcessing.MathConstructs;
using ZenviNor.FileFormats.Cad.DataProcessing.MathUtilities;

internal sealed class ComparisonHandler : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		if (reader.GetItemCount() < 2)
		{
			throw new Exception(ResourceStrings2.GetString(-923435066));
		}
		// The top item is the right operand, so pushing 3 and then 5 gives false.
		TypedValue right = reader.PopItem();
		TypedValue left = reader.PopItem();
		reader.PushItem(new BooleanValue(left > right));
	}
}

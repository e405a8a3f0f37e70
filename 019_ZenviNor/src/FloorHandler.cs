/*
 * Stack operation that pops one number and pushes its floor as an integer value.
 */
using System;
using ZenviNor.Exceptions;
using ZenviNor.FileFormats.Cad.DataProcessing.DataTypes;
using ZenviNor.FileFormats.Cad.DataProcessing.MathConstructs;
using ZenviNor.FileFormats.Cad.DataProcessing.MathUtilities;

internal sealed class FloorHandler : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader == null)
		{
			return;
		}
		// An empty stack is left as it is, with no error.
		if (reader.GetItemCount() < 1)
		{
			return;
		}
		double value;
		if (!TypedValue.TryGetDouble(reader.PopItem(), out value))
		{
			throw new Exception(ResourceStrings2.GetString(-923435534));
		}
		// Floor rounds toward negative infinity, so -2.5 becomes -3 and 2.9 becomes 2.
		reader.PushItem(new NumericValue2((int)Math.Floor(value)));
	}
}

/*
 * Pops one item from the reader and sets it as the current context's character height. A missing
 * reader or context is ignored, while a missing or non-numeric item throws.
 */
using System;

internal sealed class NumericValueApplier : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		bool flag = reader == null || reader.GetCurrentContext() == null;
		if (flag)
		{
			return;
		}
		bool flag2 = reader.GetItemCount() < 1;
		if (flag2)
		{
			throw new Exception("Missing Character Height (2-byte) parameter");
		}
		double num;
		bool flag3 = !TypedValue.TryGetDouble(reader.PopItem(), out num);
		if (flag3)
		{
			throw new Exception("Missing Character Height (2-byte) parameter");
		}
		reader.GetCurrentContext().SetCharacterHeight(num);
	}
}

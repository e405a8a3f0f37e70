/*
 * Checks that a processed element is a DecodeContext2 and otherwise throws an ArgumentException
 * naming both types; it does no other work.
 */
using System;

internal sealed class TypeCheckVisitor : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		DecodeContext2 context = element as DecodeContext2;
		if (context == null)
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + element.GetType().Name);
		}
	}
}

/*
 * Accepts only OwnerHolder6 elements and throws ArgumentException naming both types otherwise;
 * flag and state are not read.
 */
using System;

internal sealed class TypeGuard : ProcessorBase2
{
	public override void Process(Element5 element, bool flag, IRenderState state)
	{
		Element5 target = element;
		if (!(target is OwnerHolder6))
		{
			throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) + target.GetType().Name);
		}
	}
}

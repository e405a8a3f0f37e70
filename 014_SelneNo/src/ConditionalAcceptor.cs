/*
 * Passes itself to VisitLzl only while IsDisplayed returns true.
 */
using System;

[Serializable]
internal sealed class ConditionalAcceptor : LabeledShape
{
	public override void View(ElementVisitor context)
	{
		if (IsDisplayed())
		{
			context.VisitLzl(this);
		}
	}
}

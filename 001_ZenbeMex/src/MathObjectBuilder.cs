/*
 * Creates the layout object for one math node, chosen by the node's math object type, and adds it
 * to the parent when a parent is given. All four script types share ScriptObject. Upper and lower
 * limits share ScriptLayoutBuilder and differ only in isLower. Types not listed fall back to a
 * plain FormFieldBase.
 */
using ZenbeMex.Math;

internal static class MathObjectBuilder
{
	internal static FormFieldBase CreateMathObject(OfficeMath officeMath, FormFieldBase parent, MathContext context)
	{
		MathObjectType mathObjectType = officeMath.GetProperties().GetMathObjectType();
		FormFieldBase element;
		switch (mathObjectType)
		{
		case MathObjectType.Matrix:
			element = new MatrixLayout(context, officeMath);
			break;
		case MathObjectType.MatrixRow:
			// A matrix row needs its parent as a MatrixLayout: any other parent type throws
			// InvalidCastException, and a null parent is passed on as null.
			element = new MatrixRowLayout(context, (MatrixLayout)parent, officeMath);
			break;
		case MathObjectType.Fraction:
			element = new FractionObject(context, officeMath);
			break;
		case MathObjectType.Accent:
			element = new AccentObject(context, officeMath);
			break;
		case MathObjectType.NAry:
			element = new NAryObject(context, officeMath);
			break;
		case MathObjectType.PreSubSuperscript:
		case MathObjectType.Subscript:
		case MathObjectType.SubSuperscript:
		case MathObjectType.Superscript:
			element = new ScriptObject(context, officeMath);
			break;
		case MathObjectType.Delimiter:
			element = new DelimiterObject(context, officeMath);
			break;
		case MathObjectType.UpperLimit:
			element = new ScriptLayoutBuilder(context, officeMath, isLower: false);
			break;
		case MathObjectType.LowerLimit:
			element = new ScriptLayoutBuilder(context, officeMath, isLower: true);
			break;
		case MathObjectType.Radical:
			element = new RadicalObject(context, officeMath);
			break;
		case MathObjectType.GroupCharacter:
			element = new MathVerticalStackLayout(context, officeMath);
			break;
		case MathObjectType.Array:
			element = new MathArrayNode(context, officeMath);
			break;
		case MathObjectType.Function:
			element = new FunctionObject(context, officeMath);
			break;
		// OMath and OMathPara inherit the parent's display mode when there is a parent; without
		// one they match the default case.
		case MathObjectType.OMath:
		case MathObjectType.OMathPara:
			element = new FormFieldBase(context, officeMath);
			if (parent != null)
			{
				element.SetDisplayMode(parent.GetDisplayMode());
			}
			break;
		default:
			element = new FormFieldBase(context, officeMath);
			break;
		}
		// The new element is returned whether or not it was attached to a parent.
		return AttachToParent(parent, element);
	}

	private static FormFieldBase AttachToParent(FormFieldBase parent, FormFieldBase child)
	{
		if (parent != null)
		{
			parent.AddElement(child);
		}
		return child;
	}
}

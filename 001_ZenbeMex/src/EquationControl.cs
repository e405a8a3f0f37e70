/*
 * Content control that always reports the equation type.
 */
using ZenbeMex.Markup;

internal sealed class EquationControl : ControlBase
{
	public EquationControl()
	{
	}

	internal override SdtType ControlType
	{
		get
		{
			return SdtType.Equation;
		}
	}
}

/*
 * Holds either a drop-initial adjustment or a CSS length; setting the length marks the value as
 * set, while setting the adjustment clears that flag, so IsValueSet tells which of the two was
 * assigned last.
 */
using System;

internal sealed partial class DropInitialProperty : StyleValueBase
{
	private Aspose.Css.Model.Type.DropInitialBeforeAdjust adjustment;

	private CssLength value;

	private bool isValueSet;

	internal static DropInitialProperty Create(ValueCodeBase value)
	{
		return new DropInitialProperty(value);
	}

	public CssLength GetValue54()
	{
		return value;
	}

	private void SetValue(CssLength value)
	{
		this.value = value;
		isValueSet = true;
	}

	public Aspose.Css.Model.Type.DropInitialBeforeAdjust GetAdjustment()
	{
		return adjustment;
	}

	private void SetAdjustment(Aspose.Css.Model.Type.DropInitialBeforeAdjust value)
	{
		adjustment = value;
		isValueSet = false;
	}

	public bool IsValueSet()
	{
		return isValueSet;
	}
}

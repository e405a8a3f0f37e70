/*
 * Sets the dash pattern on the graphics state from two operands: an array and a phase. An array
 * that is empty, all zero or has any negative entry clears the dash, setting it to null with phase
 * 0.
 */
using System;
using System.Linq;

internal sealed class eUD : dUD
{
	public eUD(TUL source)
		: base(MUL.GraphicsState, source, 2)
	{
	}

	internal override void dUDiFu()
	{
		g();
		float[] dashArray = ReadDashArray();
		float dashPhase = dUD.e(B()[1]);
		if (IsEmptyOrAllZero(dashArray) || dashArray.Any(value => value < 0f))
		{
			m().I().J(null);
			m().I().z(0f);
			return;
		}
		m().I().J(dashArray);
		m().I().z(dashPhase);
	}

	private float[] ReadDashArray()
	{
		zUp array = B()[0] as zUp;
		if (array == null)
		{
			// Throws FUD when operand 0 is not a zUp; a null operand is reported by a fixed string
			// instead of a type name.
			throw new FUD(YFP.O(-745718991) + (B()[0]?.GetType().Name ?? YFP.O(-745843643)) + YFP.O(-745830588));
		}
		try
		{
			return array.t(null);
		}
		catch (ArgumentNullException)
		{
			throw new FUD(YFP.O(-745719012));
		}
	}

	private bool IsEmptyOrAllZero(float[] values)
	{
		// An empty array counts as all zero, so it also clears the dash.
		if (values.Length != 0)
		{
			return values.All(value => value == 0f);
		}
		return true;
	}
}

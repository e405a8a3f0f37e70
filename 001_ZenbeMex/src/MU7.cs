/*
 * Wraps a list box form control whose settings live in the inherited parameter store d. Each
 * getter/setter pair reads or writes one numbered parameter and casts the stored object back to
 * its type. A getter for uint or an enum throws if that parameter is unset or was stored as
 * another type. The constructor seeds the list value and a default size.
 */
using System;
using System.Diagnostics;
using ZenbeMex.Drawing.Ole;

internal sealed class mU7 : MorphDataControl
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly VU7 defaultSize = VU7.b(72.0, 72.0);

	public override Forms2OleControlType Type => Forms2OleControlType.ListBox;

	internal override zUY nypflhg7vgpvujfr2ufkjue4rldrbrw3iFQ()
	{
		return zUY.ListBox;
	}

	internal string t()
	{
		return (string)((Forms2OleControl)this).d.B(NumberedParamId.param31030);
	}

	internal void v(string value)
	{
		((Forms2OleControl)this).d.m(NumberedParamId.param31030, value);
	}

	protected override string ClsidVirtual => YFP.O(-746055583);

	internal string n()
	{
		return (string)((Forms2OleControl)this).d.B(NumberedParamId.param31600);
	}

	internal void c(string value)
	{
		((Forms2OleControl)this).d.m(NumberedParamId.param31600, value);
	}

	internal uint B()
	{
		// This is an unboxing cast: a null entry, or one stored as int rather than uint, throws
		// instead of converting.
		return (uint)((Forms2OleControl)this).d.B(NumberedParamId.param31610);
	}

	internal void b(uint value)
	{
		((Forms2OleControl)this).d.m(NumberedParamId.param31610, value);
	}

	internal EUY m()
	{
		return (EUY)((Forms2OleControl)this).d.B(NumberedParamId.param31605);
	}

	internal void O(EUY value)
	{
		((Forms2OleControl)this).d.m(NumberedParamId.param31605, value);
	}

	internal UU7 u()
	{
		return (UU7)((Forms2OleControl)this).d.B(NumberedParamId.param31625);
	}

	internal void g(UU7 value)
	{
		((Forms2OleControl)this).d.m(NumberedParamId.param31625, value);
	}

	internal OU7 e()
	{
		return (OU7)((Forms2OleControl)this).d.B(NumberedParamId.param31130);
	}

	internal void N(OU7 value)
	{
		((Forms2OleControl)this).d.m(NumberedParamId.param31130, value);
	}

	internal YU7 Y()
	{
		return (YU7)((Forms2OleControl)this).d.B(NumberedParamId.param31145);
	}

	internal void M(YU7 value)
	{
		((Forms2OleControl)this).d.m(NumberedParamId.param31145, value);
	}

	internal mU7(string classId)
		: base(classId)
	{
		// These run after base(classId), so they write into the store the base constructor has
		// already set up.
		v(RUY.List);
		W(defaultSize);
	}
}

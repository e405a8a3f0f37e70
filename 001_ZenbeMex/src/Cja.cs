/*
 * Models a Forms 2.0 option button control whose constructor passes the caption text to the base,
 * then calls b with the option-button kind and Q with a default 108 by 18 size.
 */
using System.Diagnostics;
using ZenbeMex.Drawing.Ole;

internal sealed class Cja : Oia
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Bja defaultSize = Bja.g(108d, 18d);

	internal override Ria Jia
	{
		get
		{
			return Ria.OptionButton;
		}
	}

	protected override string ClsidVirtual
	{
		get
		{
			return iEb.i(-613068713);
		}
	}

	public override Forms2OleControlType Type
	{
		get
		{
			return Forms2OleControlType.OptionButton;
		}
	}

	internal Cja(string text)
		: base(text)
	{
		b(Xia.OptionButton);
		Q(defaultSize);
	}

	/// <summary>
	/// The base Value is converted to a Gs through J3a.E, and SetOptionValue converts back through
	/// J3a.F.
	/// </summary>
	internal Gs GetOptionValue()
	{
		return J3a.E(base.Value);
	}

	internal void SetOptionValue(Gs value)
	{
		p(J3a.F(value));
	}
}

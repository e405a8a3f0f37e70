/*
 * Wraps a form field as an item whose text, bax, is set only at the Update stage: a check box gets
 * a fixed string and a size, and a drop-down gets its result text when a condition holds. The
 * remaining overrides read state from the wrapped FormField, and a clone is a new MUY built on the
 * same field.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using System;
using System.Runtime.CompilerServices;

internal sealed class MUY : bUY
{
	internal MUY(FormField formField)
		: base(0)
	{
		// bax starts empty, so GUkiFUK returns OU7.j until the Update stage sets it.
		bax = string.Empty;
		baw = formField;
	}

	[SpecialName]
	internal override bool GUkiFz()
	{
		return !ll.t(bax);
	}

	internal override int d
	{
		get
		{
			if (!ll.t(bax))
			{
				return 0;
			}
			return 9217;
		}
	}

	[SpecialName]
	internal override GUW GUkiFFK()
	{
		return GUW.u;
	}

	internal override void GUkiFjK(OUk stage)
	{
		// Other stages leave bax and the size unchanged.
		if (stage != OUk.Update)
		{
			return;
		}
		FormField formField = baw;
		switch (formField.Type)
		{
		case FieldType.FieldFormCheckBox:
			bax = CCB.O(910423800);
			UpdateCheckBoxSize();
			break;
		case FieldType.FieldFormDropDown:
			bax = ((ll.t(formField.Result) && BUciFg().K3()) ? formField.Result : string.Empty);
			break;
		}
	}

	private void UpdateCheckBoxSize()
	{
		qUW size = qUW.Tr(this.dr());
		if (baw.IsCheckBoxExactSize)
		{
			size.s3(fu.h(baw.CheckBoxSize));
			size.A3(fu.h(baw.CheckBoxSize));
		}
		else
		{
			AUW aUW = BUciFn().X().A();
			aUW.X(this);
			GUk item = (GUk)aUW.B();
			// Walks forward to the first text item matching the fixed string case-insensitively,
			// or to the item r3 returns; if neither appears, the last item visited supplies the
			// size.
			while (aUW.e())
			{
				item = (GUk)aUW.B();
				bool isMatchingText = item is zUY && item.n.Equals(CCB.O(910493843), StringComparison.OrdinalIgnoreCase);
				bool isFieldEnd = item is uUY && item == this.r3();
				if (isMatchingText | isFieldEnd)
				{
					break;
				}
			}
			size.s3(item.dr().T3());
			size.A3(item.dr().K3());
		}
		vr(qUW.Kr(size));
	}

	[SpecialName]
	internal override OU7 GUkiFUK()
	{
		if (!(bax == string.Empty))
		{
			return OU7.ji;
		}
		return OU7.j;
	}

	[SpecialName]
	internal override string GUkiFVK()
	{
		return bax;
	}

	[SpecialName]
	internal override int GUkiFE3()
	{
		return 1;
	}

	internal override GUk GUkiFA3()
	{
		GUk gUk = new MUY(baw);
		GUkiFyK(gUk);
		return gUk;
	}

	internal override FUE v
	{
		get
		{
			return baw.u();
		}
	}

	internal override bool c
	{
		get
		{
			return baw.u() == FUE.CheckBox && baw.Checked;
		}
	}

	internal FormField n()
	{
		return baw;
	}

	internal uUY B()
	{
		FieldStart fieldStart = baw.g().Start;
		AUW aUW = BUciFn().X().A();
		aUW.X(this);
		while (aUW.e())
		{
			uUY uUY = aUW.B() as uUY;
			// Only a uUY of kind GUW.d whose s().H() is this field's start matches; null
			// otherwise.
			if (uUY != null && uUY.GUkiFFK() == GUW.d && uUY.s().H() == fieldStart)
			{
				return uUY;
			}
		}
		return null;
	}

	internal override oUY t
	{
		get
		{
			// Computed from the first character of n on a read while bay still holds oUY.u, then
			// cached.
			if (bay == oUY.u && ll.t(((GUk)this).n))
			{
				bay = JUY.d(((GUk)this).n[0]);
			}
			return bay;
		}
	}

	[SpecialName]
	internal override int GUkiFdK()
	{
		if (baw.Type != FieldType.FieldFormCheckBox)
		{
			return base.O;
		}
		return this.dr().dr().C();
	}

	[SpecialName]
	internal override bool GUkiFp()
	{
		return base.N || this.B().N;
	}
}

/*
 * Handles header and footer states, codes 32 through 39: entering one runs T and M and opens a
 * part of the mapped type, leaving one calls N().K(). Other states go to the base class.
 */
using System;
using ZenbeMex;

namespace ZenbeMex.Instr.Ss;

internal sealed class SCq : MCq
{
	internal SCq(MCQ d)
		: base(d)
	{
	}

	internal override void YCqiFc(QCQ d)
	{
		pCq pCq = g().t();
		// The unsigned cast makes codes below 32 wrap to large values, so one comparison tests 32
		// to 39.
		if ((uint)(pCq - 32) <= 7u)
		{
			T();
			M();
			N().G(GetHeaderFooterType());
		}
		else
		{
			base.YCqiFc(d);
		}
	}

	internal override void YCqiFb()
	{
		pCq pCq = g().t();
		if ((uint)(pCq - 32) <= 7u)
		{
			N().K();
		}
		else
		{
			base.YCqiFb();
		}
	}

	internal override YCq YCqiFu(FCq d)
	{
		pCq pCq = d.t();
		if ((uint)(pCq - 81) <= 1u || (uint)(pCq - 84) <= 1u)
		{
			return this;
		}
		return base.YCqiFu(d);
	}

	private HeaderFooterType GetHeaderFooterType()
	{
		switch (g().t())
		{
		case (pCq)32:
		case (pCq)33:
			return HeaderFooterType.HeaderPrimary;
		case (pCq)34:
		case (pCq)35:
			return HeaderFooterType.FooterPrimary;
		case (pCq)37:
			return HeaderFooterType.HeaderFirst;
		case (pCq)36:
			return HeaderFooterType.HeaderEven;
		case (pCq)39:
			return HeaderFooterType.FooterFirst;
		case (pCq)38:
			return HeaderFooterType.FooterEven;
		default:
			throw new InvalidOperationException("Unexpected state");
		}
	}
}

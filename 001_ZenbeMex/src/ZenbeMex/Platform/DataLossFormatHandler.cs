/*
 * For PDF/A-1b, PDF/A-1b1, PDF/A-2b and PDF/UA-1 targets, YCqiFc records a data-loss warning with
 * a per-format message and YCqiFu returns this same handler. Any other format goes to the base
 * class in both methods, and YCqiFb, YCqiFB and YCqiFn do nothing.
 */
using ZenbeMex;
using ZenbeMex.Rendering;
using ZenbeMex.Shared;

namespace ZenbeMex.Platform;

internal sealed class DataLossFormatHandler : MCq
{
	internal DataLossFormatHandler(MCQ d)
		: base(d)
	{
	}

	internal override void YCqiFc(QCQ d)
	{
		switch (GetTargetFormat())
		{
		case pCq.PdfA1b:
			cwr.a(WarningType.DataLoss, YFP.O(-746157433));
			break;
		case pCq.PdfA1b1:
			cwr.a(WarningType.DataLoss, YFP.O(-746157470));
			break;
		case pCq.PdfA2b:
			cwr.a(WarningType.DataLoss, YFP.O(-746157520));
			break;
		case pCq.PdfUa1:
			cwr.a(WarningType.DataLoss, YFP.O(-746157549));
			break;
		default:
			base.YCqiFc(d);
			break;
		}
	}

	internal override void YCqiFb()
	{
	}

	internal override void YCqiFB(QCQ d)
	{
	}

	internal override void YCqiFn(QCQ d)
	{
	}

	internal override YCq YCqiFu(FCq d)
	{
		pCq format = d.t();
		switch (format)
		{
		case pCq.PdfUa1:
		case pCq.PdfA1b:
		case pCq.PdfA1b1:
		case pCq.PdfA2b:
			return this;
		default:
			return base.YCqiFu(d);
		}
	}

	private pCq GetTargetFormat()
	{
		return cwr.V3().B().p().t();
	}
}

/*
 * Chooses the page-layout object used when saving images. The document overload bundles the
 * options' page set, document and context into a ZCy and passes it to the pages overload. That
 * overload picks the layout class from the kind returned by PageLayout.u().
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Saving;

internal static class PageLayoutFactory
{
	internal static vCf Create(ImageSaveOptions options, rUo document, lU0 context)
	{
		hr.v(options, YFP.O(-746542136));
		hr.v(document, YFP.O(-746542480));
		hr.v(context, YFP.O(-746542483));
		return Create(options, new ZCy(options.PageSet, document, context));
	}

	internal static vCf Create(ImageSaveOptions options, IReadOnlyCollection<y0> pages)
	{
		hr.v(pages, YFP.O(-746542150));
		hr.v(options, YFP.O(-746542136));
		// A missing page layout is rejected before the switch, so u() is never called on null.
		if (options.PageLayout == null)
		{
			throw new ArgumentException(YFP.O(-746542167));
		}
		switch (options.PageLayout.u())
		{
		case dCb.v:
			return new mCf(options.PageLayout, options.y(), pages);
		case dCb.d:
			return new OCf(options.PageLayout, options.y(), pages);
		case dCb.c:
			return new tCf(options.PageLayout, options.y(), pages);
		case dCb.q:
			return new cCf(options.PageLayout, options.y(), pages);
		// dCb.b gets the same mCf layout as dCb.v.
		case dCb.b:
			return new mCf(options.PageLayout, options.y(), pages);
		// Any other kind value throws.
		default:
			throw new ArgumentOutOfRangeException(YFP.O(-746542217), YFP.O(-746542255));
		}
	}
}

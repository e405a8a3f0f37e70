/*
 * Turns glyphs that carry a link or a bookmark into labeled rectangles for the slot's label.
 * Consume enumerates the glyphs of the slot's item, keeps those with aktc() or aktd() set, maps
 * each through CreateAnnotation and drops nulls. The query is lazy, so CreateAnnotation, including
 * its destination registration through esbe, runs only when bebw enumerates the sequence, once per
 * enumeration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal sealed class TextRunLayouter : IConsumer<EndpointPair<ItemCatalog, ItemSlot>>
{
	public void Consume(EndpointPair<ItemCatalog, ItemSlot> pair)
	{
		var tuple = pair;
		ItemCatalog catalog = tuple.dcpw;
		var ctx = tuple.dcpx;
		IEnumerable<GeometryWrapper> value = (from glyph in new dpt(catalog.esbj(), catalog.esbi()).atyz(ctx.GetItem())
			where glyph.aktc() != null || glyph.aktd() != null
			select CreateAnnotation(glyph, catalog, ctx)).Where((GeometryWrapper annotation) => annotation != null);
		ctx.GetLabel().bebw(value);
	}

	private static GeometryWrapper CreateAnnotation(bpm glyph, ItemCatalog ctx, ItemSlot glyphs)
	{
		ioj identity;
		string text = string.Empty;
		ShapeContext abPointLts;
		if (glyph.aktc()?.dazj() == qux.Bookmark)
		{
			text = glyph.aktc().dazl();
		}
		else
		{
			identity = vjb.enrx(glyph.aktd() ?? glyph.aktc()?.dazk(), ctx.esbe());
			if (identity != null)
			{
				// Targets outside esbm() to esbn() yield no annotation. Otherwise Y is flipped
				// against the target page's bswn().cemc(), so Y 100 on a page where that value is
				// 800 becomes 700, and the result is written as "P page x y".
				if (identity.duko() < ctx.esbm() || identity.duko() > ctx.esbn())
				{
					return null;
				}
				ItemDefinition page = ctx.esbi()[identity.duko()];
				PointF pointF = identity.dukp();
				float num = Convert.ToSingle(pointF.X);
				pointF = identity.dukp();
				PointF pointF2 = new PointF(num, Convert.ToSingle((0f - pointF.Y) + page.bswn().cemc()));
				string m = string.Format("{0} {1} {2}", identity.duko(), pointF2.X, pointF2.Y);
				text = "P " + m;
				int pageIndex = identity.duko();
				vid destination = new vid(pointF2, m, pageIndex);
				ctx.esbe(pageIndex, destination);
			}
		}
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}
		abPointLts = glyph.cjmx();
		PointF location = new PointF(Convert.ToSingle(abPointLts.ceme()), Convert.ToSingle(glyphs.GetItem().bswn().cemc() - abPointLts.cemh()));
		SizeF size = new SizeF((float)abPointLts.cemd(), (float)abPointLts.cemc());
		return new GeometryWrapper(new LabeledShape(new RectangleF(location, size), text, null, null));
	}
}

/// <summary>
/// Reads the section property set held in cnz by numeric keys and writes each value to coa in a
/// fixed order, through helpers picked per key. Column and page-border values are packed by their
/// own methods. The method d wraps the result of e in an aUT.
/// </summary>
internal sealed class EUP : SUP
{
	internal EUP(HUP owner)
		: base(owner)
	{
	}

	internal new aUT d(FCb sectionProps)
	{
		return new aUT(e(sectionProps));
	}

	protected override void SUPiFY()
	{
		FCb sectionProps = (FCb)cnz;
		if (sectionProps.y() && !sectionProps.EgiFA(2200))
		{
			sectionProps.F3((int)FCb.jK(2200));
		}
		I(vUP.SBkc, 2030);
		I(vUP.SNfcPgn, 2010);
		I(vUP.ScnsPgn, 2020);
		T(vUP.SFTitlePage, 2040);
		T(vUP.SFPgnRestart, 2050);
		T(vUP.SLBetween, 2060);
		V(vUP.SDmBinFirst, 2070);
		V(vUP.SDmBinOther, 2080);
		V(vUP.SDmPaperReq, 2090);
		K(vUP.SFEndnote, 2100);
		I(vUP.SLnc, 2110);
		V(vUP.SNLnnMod, 2120);
		p(vUP.SBrcTop80, 2130);
		p(vUP.SBrcLeft80, 2140);
		p(vUP.SBrcBottom80, 2150);
		p(vUP.SBrcRight80, 2160);
		V(vUP.SDyaLinePitch, 2170);
		if (cnz.EgiFr(2180))
		{
			// Writes the stored value minus one, so a stored 1 becomes 0.
			coa.v(vUP.SLnnMin, (int)((Hw)cnz).B(2180) - 1);
		}
		I(vUP.SHeadingPgn, 2190);
		V(vUP.SPgnStart97, 2200);
		I(vUP.SBOrientation, 2210);
		WritePageBorderOptions();
		y(vUP.SBrcTop, 2130);
		y(vUP.SBrcLeft, 2140);
		y(vUP.SBrcBottom, 2150);
		y(vUP.SBrcRight, 2160);
		X(vUP.SRsid, 2250);
		V(vUP.SXaPage, 2260);
		V(vUP.SYaPage, 2270);
		V(vUP.SDxaLeft, 2280);
		V(vUP.SDxaRight, 2290);
		V(vUP.SDyaTop, 2300);
		V(vUP.SDyaBottom, 2310);
		V(vUP.SDzaGutter, 2312);
		U(vUP.SDyaHdrTop, 2320);
		U(vUP.SDyaHdrBottom, 2330);
		I(vUP.SVjc, 2340);
		WriteColumns();
		T(vUP.SFProtected, 2390);
		U(vUP.SDxaLnn, 2400);
		T(vUP.SFRTLGutter, 2410);
		X(vUP.SDxtCharSpace, 2420);
		V(vUP.SClm, 2430);
		V(vUP.STextFlow, 2440);
		T(vUP.SFBiDi, 2450);
		I(vUP.SFpc, 2500);
		I(vUP.SRncFtn, 2510);
		I(vUP.SRncEdn, 2610);
		V(vUP.SNFtn, 2520);
		V(vUP.SNfcFtnRef, 2530);
		V(vUP.SNEdn, 2620);
		V(vUP.SNfcEdnRef, 2630);
		R(vUP.SPropRMark, vUP.SWall);
	}

	private void WriteColumns()
	{
		object columnCount = cnz.n(2350);
		if (columnCount != null && (int)columnCount != 0)
		{
			// Writes the column count minus one, so 3 becomes 2; an absent or zero count writes
			// nothing here.
			coa.v(vUP.SColumns, (int)columnCount - 1);
		}
		T(vUP.SFEvenlySpaced, 2360);
		V(vUP.SDxaColumns, 2370);
		oCx columns = (oCx)cnz.n(2380);
		if (columns != null)
		{
			// For n columns this writes n widths and n−1 spacings, each tagged with its index and
			// cast to short.
			for (int i = 0; i < columns.n(); i++)
			{
				coa.d(vUP.SDxaColWidth, i);
				coa.Write((short)columns[i].t());
				if (i < columns.n() - 1)
				{
					coa.d(vUP.SDxaColSpacing, i);
					coa.Write((short)columns[i].n());
				}
			}
		}
	}

	private void WritePageBorderOptions()
	{
		if (cnz.EgiFr(2220) || cnz.EgiFr(2230) || cnz.EgiFr(2240))
		{
			int applyTo = (int)((Hw)cnz).B(2220);
			int depth = ((!(bool)((Hw)cnz).B(2230)) ? 1 : 0);
			int offsetFrom = (int)((Hw)cnz).B(2240);
			// Bits 0–2 hold applyTo, bit 3 is set when key 2230 is false, and offsetFrom starts at
			// bit 5. For example, 2 with false and 1 packs to 2|8|32 = 42.
			int options = applyTo | (depth << 3) | (offsetFrom << 5);
			coa.v(vUP.SPgbProp, options);
		}
	}
}

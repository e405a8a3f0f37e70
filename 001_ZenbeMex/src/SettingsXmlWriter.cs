/*
 * Writes a document's settings through an IElementWriter2 as one outer element, opened with
 * brdo(name) and ended with brdo(). It holds view options, document flags, protection,
 * hyphenation, compatibility options and variables. WriteDocumentSettings drives the sequence and
 * calls the private helpers at fixed points, so the output order follows the call order and moving
 * a call moves its output. Nested groups use the same open-and-end pairing. Several values are
 * written only when they differ from a given value or when a related flag is set.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Settings;

internal static class SettingsXmlWriter
{
	internal static void WriteDocumentSettings(iaf context)
	{
		// The context's blue() result must be a Document; the cast throws InvalidCastException
		// otherwise.
		Document document = (Document)context.blue();
		DocumentFlags flags = document.fdfb();
		IElementWriter2 writer = context.bluf();
		writer.brdo(StringTable.cgza(1247381043));
		writer.eycm(StringTable.cgza(1247632509), EnumNameMapper.dcmc(document.ViewOptions.ViewType));
		WriteViewOptions(document.ViewOptions, writer);
		writer.eyco(StringTable.cgza(1247632566), flags.cwlg);
		writer.eyco(StringTable.cgza(1247632531), flags.cwlh);
		writer.eyco(StringTable.cgza(1247632488), flags.cwht);
		writer.eyco(StringTable.cgza(1247381037), document.ViewOptions.DoNotDisplayPageBoundaries);
		writer.eyco(StringTable.cgza(1247632393), document.ViewOptions.DisplayBackgroundShape);
		writer.eyco(StringTable.cgza(1247630252), flags.cwhw);
		writer.eyco(StringTable.cgza(1247627036), flags.cwhx);
		writer.eyco(StringTable.cgza(1247626976), flags.cwhz);
		writer.eyco(StringTable.cgza(1247630229), flags.cwia);
		// cwio holds one MultiplePagesType and is compared with four distinct values
		// (MirrorMargins here, TwoPagesPerSheet, BookFoldPrinting and BookFoldPrintingReverse
		// later), so at most one of those outputs is true.
		writer.eyco(StringTable.cgza(1247630207), flags.cwio == MultiplePagesType.MirrorMargins);
		writer.eyco(StringTable.cgza(1247630177), flags.cwib);
		writer.eyco(StringTable.cgza(1247380995), flags.cwic);
		writer.eyco(StringTable.cgza(1247380961), flags.cwid);
		writer.eyco(StringTable.cgza(1247630086), flags.cwie);
		WriteSelectionMode(flags, writer);
		writer.eyco(StringTable.cgza(1247630058), document.ViewOptions.FormsDesign);
		writer.eycn(StringTable.cgza(1247630046), flags.cwii);
		writer.eycm(StringTable.cgza(1247629936), EnumNameMapper.dcmc(flags.cwir));
		// The date entry is left out whenever cxtq() returns 20516.
		if (flags.cwim.cxtq() != 20516)
		{
			writer.eycm(StringTable.cgza(1247629994), DateFormatter2.dwor(flags.cwim.cxtq()));
		}
		ttl helper = new ttl();
		helper.ehnu(flags.cwis, context);
		writer.eyco(StringTable.cgza(1247629830), flags.cwit);
		WriteProtection(flags.cwiz, writer);
		writer.eycm(StringTable.cgza(1247629673), flags.cwjb);
		// A style reference is written only if its index is set (not 0 for cwjg, not 12287 for
		// cwjh) and Styles.fiwt finds a style for it. An index that points at a missing style is
		// dropped before epoq is ever called.
		int styleIndex = flags.cwjg;
		if (styleIndex != 0 && document.Styles.fiwt(styleIndex, false) != null)
		{
			writer.eycm(StringTable.cgza(1247629650), context.bwtv().epoq(styleIndex));
		}
		styleIndex = flags.cwjh;
		if (styleIndex != 12287 && document.Styles.fiwt(styleIndex, false) != null)
		{
			writer.eycm(StringTable.cgza(1247629624), context.bwtv().epoq(styleIndex));
		}
		HyphenationOptions hyphenationOptions = flags.cwjc;
		writer.eyco(StringTable.cgza(1247629564), hyphenationOptions.AutoHyphenation);
		writer.eycn(StringTable.cgza(1247629540), hyphenationOptions.ConsecutiveHyphenLimit);
		writer.eycm(StringTable.cgza(1247629509), hyphenationOptions.HyphenationZone, 360);
		// Several booleans are written negated: HyphenateCaps here, cwjo and cwhy below, and
		// several compatibility options. The written value is therefore true when the source flag
		// is false.
		writer.eyco(StringTable.cgza(1247629485), !hyphenationOptions.HyphenateCaps);
		writer.eyco(StringTable.cgza(1247629437), flags.cwji);
		writer.eycm(StringTable.cgza(1247629327), flags.cwjk, 180);
		writer.eycm(StringTable.cgza(1247631330), flags.cwjl, 180);
		writer.eycm(StringTable.cgza(1247631303), flags.cwjm, 1);
		writer.eycm(StringTable.cgza(1247631261), flags.cwjn, 1);
		// When cwjo is false, the negation writes true and the two values cwjp and cwjq follow;
		// when cwjo is true, both values are omitted.
		writer.eyco(StringTable.cgza(1247380935), !flags.cwjo);
		if (!flags.cwjo)
		{
			writer.eycm(StringTable.cgza(1247631169), flags.cwjp, 1800);
			writer.eycm(StringTable.cgza(1247631141), flags.cwjq, 1440);
		}
		writer.eyco(StringTable.cgza(1247631099), flags.cwjr);
		writer.eyco(StringTable.cgza(1247380888), flags.cwjs);
		writer.eycm(StringTable.cgza(1247631043), EnumNameMapper.dcmc(flags.cwjt));
		writer.eyco(StringTable.cgza(1247631011), flags.cwio == MultiplePagesType.TwoPagesPerSheet);
		writer.eyco(StringTable.cgza(1247630997), flags.cwju);
		inp.carm(flags, writer, CodePageMap.exwi((int)flags.cwjv));
		kzj.cmff(writer, context.bwty(), true);
		context.blue(flags.cwky, true);
		writer.eyco(StringTable.cgza(1247380869), !flags.cwhy);
		writer.eyco(StringTable.cgza(1247629450), flags.cwjd);
		writer.akov(StringTable.cgza(1247380839), flags.cwkj);
		writer.eyco(StringTable.cgza(1247380801), flags.cwkk);
		writer.eyco(StringTable.cgza(1247630879), flags.cwkn);
		writer.eyco(StringTable.cgza(1247630753), flags.cwkq);
		// The nested element holding cwkr is written only when TextUtilities.HasContent accepts
		// cwkr.
		if (TextUtilities.HasContent(flags.cwkr))
		{
			writer.brdo(StringTable.cgza(1247380778));
			writer.brdp(StringTable.cgza(1247380754), flags.cwkr);
			writer.brdo();
		}
		writer.eyco(StringTable.cgza(1247624779), flags.cwjz);
		writer.eyco(StringTable.cgza(1247624752), flags.cwkb);
		writer.eyco(StringTable.cgza(1247624742), flags.cwkc);
		writer.eyco(StringTable.cgza(1247624725), flags.cwkd);
		writer.eyco(StringTable.cgza(1247380749), flags.cwke);
		writer.eyco(StringTable.cgza(1247624664), flags.cwkf);
		writer.eyco(StringTable.cgza(1247624634), flags.cwkg);
		// cwkh is omitted when it is 96, and cwki when it is jme.Automatic; any other value is
		// written, cwki after conversion by StyleConverter.eslv.
		if (flags.cwkh != 96)
		{
			writer.eycm(StringTable.cgza(1247624612), flags.cwkh);
		}
		if (flags.cwki != jme.Automatic)
		{
			writer.eycm(StringTable.cgza(1247624590), StyleConverter.eslv(flags.cwki));
		}
		writer.eyco(StringTable.cgza(1247630683), flags.cwks);
		writer.eyco(StringTable.cgza(1247630852), flags.cwko);
		// flags.cwiz, already written by WriteProtection, also supplies the bltl() boolean here.
		writer.eyco(StringTable.cgza(1247629746), flags.cwiz.bltl());
		bool bookFold = flags.cwio == MultiplePagesType.BookFoldPrinting;
		bool bookFoldReverse = flags.cwio == MultiplePagesType.BookFoldPrintingReverse;
		writer.eyco(StringTable.cgza(1247629383), bookFold);
		writer.eyco(StringTable.cgza(1247629403), bookFoldReverse);
		// cwjj is written only when cwio is one of the two book-fold values, and after both
		// book-fold booleans.
		if (bookFold || bookFoldReverse)
		{
			writer.eycm(StringTable.cgza(1247629358), flags.cwjj);
		}
		writer.eyco(StringTable.cgza(1247380711), flags.cwkp);
		writer.eyco(StringTable.cgza(1247630021), flags.cwij);
		writer.eyco(StringTable.cgza(1247630282), flags.cwhv);
		writer.eyco(StringTable.cgza(1247630314), flags.cwhu);
		WriteCompatibilityOptions(flags.cwkz, writer);
		// hmn.bshh runs only when context.bwtv().epor().fikp() is true, and then always with
		// SaveFormat.WordML.
		if (context.bwtv().epor().fikp())
		{
			hmn.bshh(flags, writer, SaveFormat.WordML);
		}
		// Variables come last inside the outer element, just before it is ended.
		WriteVariables(document.Variables, writer);
		writer.brdo();
	}

	/// <summary>
	/// Writes its own nested element. The zoom type is written only when it is not ZoomType.None,
	/// while ZoomPercent is always written.
	/// </summary>
	private static void WriteViewOptions(ViewOptions viewOptions, IElementWriter2 writer)
	{
		writer.brdo(StringTable.cgza(1247627763));
		if (viewOptions.ZoomType != ZoomType.None)
		{
			writer.eycp(StringTable.cgza(1247635672), EnumNameMapper.dcmc(viewOptions.ZoomType));
		}
		writer.eyco(StringTable.cgza(1247627758), viewOptions.ZoomPercent);
		writer.brdo();
	}

	/// <summary>
	/// One entry carries two name/value pairs in a flat object array, name first and then value,
	/// for cwig and cwih, each passed through EnumNameMapper.dcmc.
	/// </summary>
	private static void WriteSelectionMode(DocumentFlags flags, IElementWriter2 writer)
	{
		writer.eycm(StringTable.cgza(1247627742), new object[] { StringTable.cgza(1247627715), EnumNameMapper.dcmc(flags.cwig), StringTable.cgza(1247627698), EnumNameMapper.dcmc(flags.cwih) });
	}

	/// <summary>
	/// Writes nothing, not even the enclosing element, when bltg() is NoProtection. Otherwise the
	/// type, two flags and bltm() formatted by ValueConverters.FormatHex go inside a nested
	/// element.
	/// </summary>
	private static void WriteProtection(ftq protection, IElementWriter2 writer)
	{
		if (protection.bltg() == ProtectionType.NoProtection)
		{
			return;
		}
		writer.brdo(StringTable.cgza(1247627682));
		writer.eycp(StringTable.cgza(1247627663), EnumNameMapper.dcmc(protection.bltg()));
		writer.akoy(StringTable.cgza(1247629902), protection.bltj());
		writer.akoy(StringTable.cgza(1247627642), protection.blth());
		writer.eycp(StringTable.cgza(1247380678), ValueConverters.FormatHex(protection.bltm()));
		writer.brdo();
	}

	/// <summary>
	/// Always writes the nested element with every option in a fixed order.
	/// DoNotBreakWrappedTables, DoNotSnapToGridInCell, DoNotWrapTextWithPunct,
	/// DoNotUseEastAsianBreakRules and GrowAutofit are inverted before writing, so false in the
	/// options becomes true in the output.
	/// </summary>
	private static void WriteCompatibilityOptions(CompatibilityOptions options, IElementWriter2 writer)
	{
		writer.brdo(StringTable.cgza(1247627321));
		writer.eyco(StringTable.cgza(1247380652), options.UseSingleBorderforContiguousCells);
		writer.eyco(StringTable.cgza(1247629116), options.WPJustification);
		writer.eyco(StringTable.cgza(1247629092), options.NoTabHangInd);
		writer.eyco(StringTable.cgza(1247629071), options.NoLeading);
		writer.eyco(StringTable.cgza(1247627306), options.SpaceForUL);
		writer.eyco(StringTable.cgza(1247629053), options.NoColumnBalance);
		writer.eyco(StringTable.cgza(1247627295), options.BalanceSingleByteDoubleByteWidth);
		writer.eyco(StringTable.cgza(1247380617), options.TransparentMetafiles);
		writer.eyco(StringTable.cgza(1247629029), options.NoExtraLineSpacing);
		writer.eyco(StringTable.cgza(1247629302), options.DoNotLeaveBackslashAlone);
		writer.eyco(StringTable.cgza(1247629269), options.UlTrailSpace);
		writer.eyco(StringTable.cgza(1247629240), options.DoNotExpandShiftReturn);
		writer.eyco(StringTable.cgza(1247628994), options.SpacingInWholePoints);
		writer.eyco(StringTable.cgza(1247628973), options.LineWrapLikeWord6);
		writer.eyco(StringTable.cgza(1247628939), options.PrintBodyTextBeforeHeader);
		writer.eyco(StringTable.cgza(1247628905), options.PrintColBlack);
		writer.eyco(StringTable.cgza(1247625392), options.WPSpaceWidth);
		writer.eyco(StringTable.cgza(1247628883), options.ShowBreaksInFrames);
		writer.eyco(StringTable.cgza(1247628856), options.SubFontBySize);
		writer.eyco(StringTable.cgza(1247628834), options.SuppressBottomSpacing);
		writer.eyco(StringTable.cgza(1247628812), options.SuppressTopSpacing);
		writer.eyco(StringTable.cgza(1247380596), options.SuppressSpacingAtTopOfPage);
		writer.eyco(StringTable.cgza(1247628750), options.SuppressTopSpacingWP);
		writer.eyco(StringTable.cgza(1247628713), options.SuppressSpBfAfterPgBrk);
		writer.eyco(StringTable.cgza(1247628682), options.SwapBordersFacingPgs);
		writer.eyco(StringTable.cgza(1247628651), options.ConvMailMergeEsc);
		writer.eyco(StringTable.cgza(1247380565), options.TruncateFontHeightsLikeWP6);
		writer.eyco(StringTable.cgza(1247628599), options.MWSmallCaps);
		writer.eyco(StringTable.cgza(1247628571), options.UsePrinterMetrics);
		writer.eyco(StringTable.cgza(1247380530), options.DoNotSuppressParagraphBorders);
		writer.eyco(StringTable.cgza(1247628507), options.WrapTrailSpaces);
		writer.eyco(StringTable.cgza(1247628483), options.FootnoteLayoutLikeWW8);
		writer.eyco(StringTable.cgza(1247628461), options.ShapeLayoutLikeWW8);
		writer.eyco(StringTable.cgza(1247628426), options.AlignTablesRowByRow);
		writer.eyco(StringTable.cgza(1247628406), options.ForgetLastTabAlignment);
		writer.eyco(StringTable.cgza(1247629209), options.AdjustLineHeightInTable);
		writer.eyco(StringTable.cgza(1247628375), options.AutoSpaceLikeWord95);
		writer.eyco(StringTable.cgza(1247628339), options.NoSpaceRaiseLower);
		writer.eyco(StringTable.cgza(1247628313), options.DoNotUseHTMLParagraphAutoSpacing);
		writer.eyco(StringTable.cgza(1247626224), options.LayoutRawTableWidth);
		writer.eyco(StringTable.cgza(1247626204), options.LayoutTableRowsApart);
		writer.eyco(StringTable.cgza(1247380507), options.UseWord97LineBreakRules);
		writer.akov(StringTable.cgza(1247378424), !options.DoNotBreakWrappedTables);
		writer.eyco(StringTable.cgza(1247378405), !options.DoNotSnapToGridInCell);
		writer.eyco(StringTable.cgza(1247378380), options.SelectFldWithFirstOrLastChar);
		writer.eyco(StringTable.cgza(1247629177), options.ApplyBreakingRules);
		writer.eyco(StringTable.cgza(1247378348), !options.DoNotWrapTextWithPunct);
		writer.eyco(StringTable.cgza(1247378314), !options.DoNotUseEastAsianBreakRules);
		writer.eyco(StringTable.cgza(1247625969), options.UseWord2002TableStyleRules);
		writer.eyco(StringTable.cgza(1247378295), !options.GrowAutofit);
		writer.brdo();
	}

	/// <summary>
	/// An empty collection produces no element at all. Otherwise each key/value pair becomes one
	/// entry with a name pair and a value pair, in the collection's enumeration order.
	/// </summary>
	private static void WriteVariables(VariableCollection variables, IElementWriter2 writer)
	{
		if (variables.Count > 0)
		{
			writer.brdo(StringTable.cgza(1247625337));
			foreach (KeyValuePair<string, string> item in variables)
			{
				writer.eycm(StringTable.cgza(1247625321), new object[] { StringTable.cgza(1247640607), item.Key, StringTable.cgza(1247635672), item.Value });
			}
			writer.brdo();
		}
	}
}

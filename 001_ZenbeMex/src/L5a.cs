/*
 * Writes a document's settings as an RTF-style sequence of keyword entries through the output
 * object returned by the writer's R(), then reports settings it cannot carry over as data-loss
 * warnings. The entry method a reads the document from the writer, takes its settings object once,
 * and passes that object and the same output to a fixed series of private writers, one per group
 * of settings. The order of those calls is the order the entries appear in the output. Note
 * separators are written through the writer's node visitor rather than directly to the output.
 * Warnings are raised only after all entries have been written.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

internal sealed class L5a
{
	/// <summary>
	/// Entry point: the settings object is fetched once from the document and shared by every
	/// section writer below. k() is called on the output at three points: before the default font
	/// group, right after it, and before Z5a.a writes settings.A. Reordering these calls changes
	/// the order of entries in the output.
	/// </summary>
	internal static void a(w6a writer, IWarningCallback warningCallback)
	{
		Document document = writer.P().a;
		Mbb settings = document.ca();
		I5a output = writer.R();
		output.k();
		L5a.WriteDefaultFontSettings(writer);
		output.k();
		L5a.WriteDocumentFlag(settings, output);
		L5a.WriteGeneralSettings(settings, output);
		L5a.WriteViewOptions(document.ViewOptions, output);
		L5a.WriteNoteSettings(writer, document);
		L5a.WritePrintSettings(settings, output);
		L5a.WriteCompatibilityOptions(settings, output, writer.Q().f());
		L5a.WriteFormattingFlags(settings, output);
		L5a.WriteProtection(settings, output);
		L5a.WriteWriteProtection(settings.I, output);
		L5a.WriteStateFlags(settings, output);
		L5a.WriteConditionalFlag(writer);
		L5a.WriteSingleFlag(settings, output);
		L5a.WriteDrawingGridSettings(settings, output);
		L5a.WriteMiscFlags(settings, output);
		// The Da value is written only when the writer's Q().B() is true; otherwise no entry for
		// it is written at all.
		if (writer.Q().B())
		{
			output.E(iEb.i(-612585162), settings.Da);
		}
		output.k();
		Z5a.a(settings.A, output);
		// Warnings come last, so a callback sees them only after every setting entry has already
		// been written.
		L5a.ReportUnsupportedSettings(settings, warningCallback);
	}

	/// <summary>
	/// Writes general and hyphenation settings. For the G and H calls, the third argument is a
	/// fixed number passed beside the value, such as 720 or 360. Several N calls pass a negated
	/// property, so the value written is the inverse of the property's name.
	/// </summary>
	private static void WriteGeneralSettings(Mbb settings, I5a output)
	{
		output.G(iEb.i(-612584363), settings.J, 720);
		HyphenationOptions hyphenation = settings.K;
		output.H(iEb.i(-612584720), hyphenation.HyphenationZone, 360, true);
		output.G(iEb.i(-612584736), hyphenation.ConsecutiveHyphenLimit, 0);
		output.N(iEb.i(-612547921), !hyphenation.HyphenateCaps);
		// Automatic hyphenation writes a bare keyword when it is on and writes nothing when it is
		// off.
		if (hyphenation.AutoHyphenation)
		{
			output.y(iEb.i(-612547938));
		}
		output.N(iEb.i(-612584527), settings.d);
		output.J(iEb.i(-612547967), settings.q);
		output.N(iEb.i(-612584381), settings.c);
		// Writes three bare keywords on every call, whatever the settings hold.
		output.y(iEb.i(-612547853));
		output.y(iEb.i(-612547868));
		output.y(iEb.i(-612547893));
		output.G(iEb.i(-612584576), (int)settings.z, 0);
		output.N(iEb.i(-612548033), settings.db);
		output.y(x5a.w(settings.ba));
		output.N(iEb.i(-612584463), settings.wa);
		output.N(iEb.i(-612548049), !settings.xa);
		output.N(iEb.i(-612548075), settings.ra);
		output.N(iEb.i(-612547975), settings.va);
		output.N(iEb.i(-612547998), settings.sa);
		output.N(iEb.i(-612584612), settings.ya);
		output.J(iEb.i(-612548021), settings.za);
		output.N(iEb.i(-612584704), settings.s);
		output.N(iEb.i(-612584586), settings.t);
		// A group holding u.c() cast to short is written only when that value differs from 20516.
		// For example, 20516 writes nothing, while 1033 writes the open keyword, the short 1033
		// and then the close call r().
		if (settings.u.c() != 20516)
		{
			output.z(iEb.i(-612548168));
			output.Z((short)settings.u.c());
			output.r();
		}
		output.G(iEb.i(-612584628), Vua.T(settings.v), 1);
		// ja is written only when true, so a false value leaves no entry.
		if (settings.ja)
		{
			output.P(iEb.i(-612584544), settings.ja);
		}
		output.G(iEb.i(-612584806), settings.P, 12287);
		output.G(iEb.i(-612584809), settings.O, 0);
		output.N(iEb.i(-612584779), settings.b);
	}

	/// <summary>
	/// Writes the view type and zoom type as their integer enum values, each with a fixed third
	/// argument (4 and 0). ZoomPercent is written unconditionally through E.
	/// </summary>
	private static void WriteViewOptions(ViewOptions viewOptions, I5a output)
	{
		output.G(iEb.i(-612584766), (int)viewOptions.ViewType, 4);
		output.E(iEb.i(-612584910), viewOptions.ZoomPercent);
		output.G(iEb.i(-612584923), (int)viewOptions.ZoomType, 0);
		output.N(iEb.i(-612548191), viewOptions.DisplayBackgroundShape);
		output.N(iEb.i(-612548208), viewOptions.DoNotDisplayPageBoundaries);
	}

	/// <summary>
	/// Writes the note kind, six separator stories, note positions, start numbers and numbering
	/// styles. Each separator is looked up by its Bva key in document.ea(), and a missing story is
	/// skipped inside WriteNoteSeparator.
	/// </summary>
	private static void WriteNoteSettings(w6a writer, Document document)
	{
		I5a output = writer.R();
		output.E(iEb.i(-612584873), L5a.GetNoteKind(writer));
		L5a.WriteNoteSeparator(writer, iEb.i(-612548220), document.ea()[Bva.FootnoteSeparator]);
		L5a.WriteNoteSeparator(writer, iEb.i(-612548108), document.ea()[Bva.FootnoteContinuationSeparator]);
		L5a.WriteNoteSeparator(writer, iEb.i(-612548121), document.ea()[Bva.FootnoteContinuationNotice]);
		L5a.WriteNoteSeparator(writer, iEb.i(-612548140), document.ea()[Bva.EndnoteSeparator]);
		L5a.WriteNoteSeparator(writer, iEb.i(-612548153), document.ea()[Bva.EndnoteContinuationSeparator]);
		L5a.WriteNoteSeparator(writer, iEb.i(-612548311), document.ea()[Bva.EndnoteContinuationNotice]);
		qY noteSettings = document.ca().Ga;
		L5a.WriteNotePositions(output, document, noteSettings);
		// The footnote entry reads key 2520 through the indexer, while the endnote entry reads key
		// 2620 through e(). Each is written only when the lookup returns non-null, and the stored
		// object is unboxed as int.
		object footnoteValue = noteSettings[2520];
		if (footnoteValue != null)
		{
			output.G(iEb.i(-612584844), (int)footnoteValue, 1);
		}
		object endnoteValue = noteSettings.e(2620);
		if (endnoteValue != null)
		{
			output.G(iEb.i(-612584860), (int)endnoteValue, 1);
		}
		// Keys 2510, 2610, 2530 and 2630 are each converted by their own x5a helper, and the
		// result is written as a bare keyword.
		output.y(x5a.s(noteSettings[2510]));
		output.y(x5a.t(noteSettings[2610]));
		output.y(x5a.u(noteSettings[2530]));
		output.y(x5a.v(noteSettings[2630]));
	}

	/// <summary>
	/// Searches every footnote node in the whole tree and stops at the first whose FootnoteType is
	/// Footnote, so endnote-only documents leave hasFootnotes false. That flag picks f(2500) over
	/// e(2500) to read the footnote position. The endnote position (2600) is always read through
	/// the indexer.
	/// </summary>
	private static void WriteNotePositions(I5a output, Document document, qY noteSettings)
	{
		bool hasFootnotes = false;
		foreach (Footnote item in document.GetChildNodes(NodeType.Footnote, isDeep: true))
		{
			if (item.FootnoteType == FootnoteType.Footnote)
			{
				hasFootnotes = true;
				break;
			}
		}
		output.y(x5a.q(hasFootnotes ? noteSettings.f(2500) : noteSettings.e(2500)));
		output.y(x5a.r(noteSettings[2600]));
	}

	/// <summary>
	/// A null story writes nothing. Otherwise the keyword opens a group that r() always closes,
	/// even when the story's first node is not a Paragraph and the group stays empty.
	/// </summary>
	private static void WriteNoteSeparator(w6a writer, string keyword, zva story)
	{
		if (story != null)
		{
			writer.R().z(keyword);
			Paragraph paragraph = story.i() as Paragraph;
			if (paragraph != null)
			{
				// Only the paragraph's start, its first child (and only if that child is a
				// SpecialChar) and its end are visited. Any other children of the separator
				// paragraph are not written.
				writer.S().VisitParagraphStart(paragraph);
				SpecialChar firstChild = paragraph.FirstChild as SpecialChar;
				if (firstChild != null)
				{
					writer.S().VisitSpecialChar(firstChild);
				}
				writer.S().VisitParagraphEnd(paragraph);
			}
			writer.R().r();
		}
	}

	/// <summary>
	/// Returns 0 when writer.ea() is zero or less. Otherwise it returns 1 when writer.da() is zero
	/// or less, and 2 when both are positive. For example, ea() = 3 and da() = 0 gives 1, while
	/// ea() = 3 and da() = 2 gives 2.
	/// </summary>
	private static int GetNoteKind(w6a writer)
	{
		if (writer.ea() > 0)
		{
			if (writer.da() <= 0)
			{
				return 1;
			}
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Every multiple-pages mode gets its own boolean entry, so exactly one of the mirror-margins,
	/// two-per-sheet and book-fold flags is true at most.
	/// </summary>
	private static void WritePrintSettings(Mbb settings, I5a output)
	{
		bool bookFold = settings.w == MultiplePagesType.BookFoldPrinting;
		bool bookFoldReverse = settings.w == MultiplePagesType.BookFoldPrintingReverse;
		output.N(iEb.i(-612585038), settings.Q);
		output.N(iEb.i(-612585053), settings.w == MultiplePagesType.MirrorMargins);
		output.N(iEb.i(-612585067), settings.m);
		output.N(iEb.i(-612585084), settings.eb);
		output.N(iEb.i(-612584986), settings.w == MultiplePagesType.TwoPagesPerSheet);
		output.N(iEb.i(-612585002), bookFold);
		output.N(iEb.i(-612585178), bookFoldReverse);
		// The non-short-circuit | is used on two bools that are already computed, so it gives the
		// same result as ||. For example, with BookFoldPrintingReverse, bookFold is false and
		// bookFoldReverse is true, so settings.R is written.
		if (bookFold | bookFoldReverse)
		{
			output.E(iEb.i(-612585205), settings.R);
		}
	}

	private static void WriteDocumentFlag(Mbb settings, I5a output)
	{
		output.N(iEb.i(-612584896), settings.r);
	}

	/// <summary>
	/// Writes one boolean entry per compatibility option. Many of them are negated, so the value
	/// written is the inverse of the property. UICompat97To2003 is written twice, under two
	/// different keywords, both negated.
	/// </summary>
	private static void WriteCompatibilityOptions(Mbb settings, I5a output, bool writeExtended)
	{
		CompatibilityOptions compatibility = settings.Ha;
		output.N(iEb.i(-612585313), !compatibility.AllowSpaceOfSameStyleInTable);
		output.N(iEb.i(-612585465), !compatibility.SpaceForUL);
		output.N(iEb.i(-612585365), !compatibility.AdjustLineHeightInTable);
		output.N(iEb.i(-612581477), !compatibility.AlignTablesRowByRow);
		output.N(iEb.i(-612581613), !compatibility.LayoutTableRowsApart);
		output.N(iEb.i(-612581743), !compatibility.GrowAutofit);
		output.N(iEb.i(-612581848), compatibility.AutoSpaceLikeWord95);
		output.N(iEb.i(-612581627), !compatibility.BalanceSingleByteDoubleByteWidth);
		output.N(iEb.i(-612581764), compatibility.UseSingleBorderforContiguousCells);
		output.N(iEb.i(-612585344), !compatibility.DoNotLeaveBackslashAlone);
		output.N(iEb.i(-612581849), compatibility.WPJustification);
		output.N(iEb.i(-612582012), compatibility.NoTabHangInd);
		output.N(iEb.i(-612585227), compatibility.NoSpaceRaiseLower);
		output.N(iEb.i(-612582028), compatibility.NoLeading);
		output.N(iEb.i(-612581900), !compatibility.DoNotWrapTextWithPunct);
		output.N(iEb.i(-612581932), compatibility.NoColumnBalance);
		output.N(iEb.i(-612581779), compatibility.TransparentMetafiles);
		output.N(iEb.i(-612585242), !compatibility.DoNotBreakWrappedTables);
		output.N(iEb.i(-612581494), compatibility.NoExtraLineSpacing);
		output.N(iEb.i(-612582092), !compatibility.DoNotExpandShiftReturn);
		output.N(iEb.i(-612582248), !compatibility.DoNotSnapToGridInCell);
		output.N(iEb.i(-612585377), !compatibility.DoNotUseEastAsianBreakRules);
		output.N(iEb.i(-612581916), !compatibility.DoNotUseHTMLParagraphAutoSpacing);
		output.N(iEb.i(-612581513), !compatibility.UlTrailSpace);
		output.N(iEb.i(-612581798), compatibility.SpacingInWholePoints);
		output.N(iEb.i(-612581379), !compatibility.ForgetLastTabAlignment);
		output.N(iEb.i(-612581543), !compatibility.ShapeLayoutLikeWW8);
		output.N(iEb.i(-612585269), !compatibility.FootnoteLayoutLikeWW8);
		output.N(iEb.i(-612585405), !compatibility.LayoutRawTableWidth);
		output.N(iEb.i(-612585412), compatibility.LineWrapLikeWord6);
		output.N(iEb.i(-612581813), compatibility.PrintBodyTextBeforeHeader);
		output.N(iEb.i(-612581960), compatibility.PrintColBlack);
		output.N(iEb.i(-612582272), !compatibility.SelectFldWithFirstOrLastChar);
		output.N(iEb.i(-612582192), compatibility.WPSpaceWidth);
		output.N(iEb.i(-612582046), compatibility.ShowBreaksInFrames);
		output.N(iEb.i(-612581756), compatibility.SubFontBySize);
		output.N(iEb.i(-612581975), compatibility.SuppressBottomSpacing);
		output.N(iEb.i(-612581978), compatibility.SuppressTopSpacing);
		output.N(iEb.i(-612581993), compatibility.SuppressSpacingAtTopOfPage);
		output.N(iEb.i(-612581948), compatibility.SuppressTopSpacingWP);
		output.N(iEb.i(-612582108), compatibility.SuppressSpBfAfterPgBrk);
		output.N(iEb.i(-612582064), compatibility.SwapBordersFacingPgs);
		output.N(iEb.i(-612581870), compatibility.ConvMailMergeEsc);
		output.N(iEb.i(-612582196), compatibility.TruncateFontHeightsLikeWP6);
		output.N(iEb.i(-612582066), compatibility.MWSmallCaps);
		output.N(iEb.i(-612581653), compatibility.ApplyBreakingRules);
		output.N(iEb.i(-612581396), compatibility.UsePrinterMetrics);
		output.N(iEb.i(-612581666), !compatibility.UseWord2002TableStyleRules);
		output.N(iEb.i(-612581557), compatibility.DoNotSuppressParagraphBorders);
		output.N(iEb.i(-612581409), !compatibility.UseWord97LineBreakRules);
		output.N(iEb.i(-612582124), compatibility.WrapTrailSpaces);
		output.N(iEb.i(-612581699), !compatibility.UICompat97To2003);
		output.N(iEb.i(-612548327), !compatibility.UICompat97To2003);
		output.N(iEb.i(-612581426), !compatibility.SplitPgBreakAndParaMark);
		output.N(iEb.i(-612581583), !compatibility.UseAnsiKerningPairs);
		output.N(iEb.i(-612585439), !compatibility.DoNotUseIndentAsNumberingTabStop);
		// The last eleven options are written only when the caller's writer.Q().f() returned true.
		// Otherwise those keywords are left out entirely.
		if (writeExtended)
		{
			output.N(iEb.i(-612582383), !compatibility.UseNormalStyleForList);
			output.N(iEb.i(-612581713), !compatibility.UseAltKinsokuLineBreakRules);
			output.N(iEb.i(-612581691), !compatibility.DoNotSuppressIndentation);
			output.N(iEb.i(-612585454), !compatibility.DoNotAutofitConstrainedTables);
			output.N(iEb.i(-612582212), !compatibility.AutofitToFirstFixedWidthCell);
			output.N(iEb.i(-612581887), !compatibility.UnderlineTabInNumList);
			output.N(iEb.i(-612582230), !compatibility.DisplayHangulFixedWidth);
			output.N(iEb.i(-612582140), !compatibility.DoNotVertAlignCellWithSp);
			output.N(iEb.i(-612582168), !compatibility.DoNotBreakConstrainedForcedTable);
			output.N(iEb.i(-612581600), !compatibility.DoNotVertAlignInTxbx);
			output.N(iEb.i(-612581449), !compatibility.CachedColBalance);
		}
	}

	private static void WriteFormattingFlags(Mbb settings, I5a output)
	{
		output.N(iEb.i(-612582280), !settings.Z);
		output.N(iEb.i(-612582293), settings.e);
	}

	/// <summary>
	/// Writes the protection type keyword, its boolean and its numeric value, then the extra
	/// protection entries when protection.w() is true.
	/// </summary>
	private static void WriteProtection(Mbb settings, I5a output)
	{
		Nbb protection = settings.H;
		bool commentsWritten = false;
		// Both AllowOnlyComments and ReadOnly emit the same comments keyword, and ReadOnly adds a
		// second one. A protection type outside the four cases writes no keyword but still writes
		// the boolean and the numeric value.
		if (protection.u() != ProtectionType.NoProtection)
		{
			switch (protection.u())
			{
			case ProtectionType.AllowOnlyRevisions:
				output.y(iEb.i(-612582310));
				break;
			case ProtectionType.AllowOnlyComments:
				output.y(iEb.i(-612582325));
				commentsWritten = true;
				break;
			case ProtectionType.AllowOnlyFormFields:
				output.y(iEb.i(-612582500));
				break;
			case ProtectionType.ReadOnly:
				output.y(iEb.i(-612582325));
				commentsWritten = true;
				output.y(iEb.i(-612582516));
				break;
			}
			output.N(iEb.i(-612548349), protection.v());
			// The numeric value is the ProtectionType enum cast to int.
			output.E(iEb.i(-612582470), (int)protection.u());
		}
		if (protection.w())
		{
			// Passes false for the comments keyword when the switch above already emitted it, so
			// the flag reflects whether it was written there.
			output.N(iEb.i(-612582325), !commentsWritten);
			output.y(iEb.i(-612582483));
			output.y(iEb.i(-612548233));
			output.y(iEb.i(-612548258));
			output.N(iEb.i(-612582431), settings.H.y());
		}
	}

	/// <summary>
	/// ReadOnlyRecommended is written first. d() is then called on the protection object before g()
	/// is read, and g6a.a writes g()'s value under its keyword.
	/// </summary>
	private static void WriteWriteProtection(WriteProtection writeProtection, I5a output)
	{
		output.N(iEb.i(-612582442), writeProtection.ReadOnlyRecommended);
		writeProtection.d();
		g6a.a(output, iEb.i(-612548423), writeProtection.g());
	}

	private static void WriteStateFlags(Mbb settings, I5a output)
	{
		output.N(iEb.i(-612582605), settings.B);
		// The zero-valued entry is written only when both B and x are true. B on its own still
		// gets its boolean entry on the line above.
		if (settings.B && settings.x)
		{
			output.E(iEb.i(-612582622), 0);
		}
	}

	private static void WriteSingleFlag(Mbb settings, I5a output)
	{
		output.N(iEb.i(-612582531), !settings.aa);
	}

	/// <summary>
	/// Writes four values through H with true as the last argument, then two through G and one
	/// flag. The second arguments 120, 120, 1701, 1984, 3 and 0 are fixed numbers passed beside
	/// each value.
	/// </summary>
	private static void WriteDrawingGridSettings(Mbb settings, I5a output)
	{
		output.H(iEb.i(-612582559), settings.S, 120, true);
		output.H(iEb.i(-612582575), settings.T, 120, true);
		output.H(iEb.i(-612582735), settings.X, 1701, true);
		output.H(iEb.i(-612582752), settings.Y, 1984, true);
		output.G(iEb.i(-612582765), settings.U, 3);
		output.G(iEb.i(-612582784), settings.V, 0);
		output.N(iEb.i(-612582591), settings.W);
	}

	/// <summary>
	/// The first two flags are written negated and the third as-is.
	/// </summary>
	private static void WriteMiscFlags(Mbb settings, I5a output)
	{
		output.N(iEb.i(-612582671), !settings.k);
		output.N(iEb.i(-612582685), !settings.l);
		output.N(iEb.i(-612582699), settings.j);
	}

	/// <summary>
	/// Writes the default run properties inside one group opened by z and closed by r(). The
	/// defaults come from writer.K().ca().Ka, and several enum getters are cast to int before
	/// writing.
	/// </summary>
	private static void WriteDefaultFontSettings(w6a writer)
	{
		I5a output = writer.R();
		Pbb defaults = writer.K().ca().Ka;
		output.z(iEb.i(-612548448));
		output.E(iEb.i(-612582713), (int)defaults.v());
		output.E(iEb.i(-612582894), (int)defaults.x());
		output.E(iEb.i(-612582824), (int)defaults.z());
		output.P(iEb.i(-612582844), defaults.s());
		output.E(iEb.i(-612582988), defaults.E());
		output.E(iEb.i(-612582860), (int)defaults.S());
		output.E(iEb.i(-612583004), defaults.F());
		output.E(iEb.i(-612583020), defaults.G());
		// The value from W() is not written directly. It is first passed through the document's
		// FontInfos.k, and the result is what E writes.
		output.E(iEb.i(-612582940), writer.K().FontInfos.k(defaults.W()));
		output.E(iEb.i(-612583036), (int)defaults.T());
		output.E(iEb.i(-612582875), defaults.I());
		output.E(iEb.i(-612582826), defaults.J());
		output.E(iEb.i(-612582924), defaults.H());
		output.P(iEb.i(-612582908), defaults.t());
		output.E(iEb.i(-612582953), defaults.K());
		output.P(iEb.i(-612582794), defaults.u());
		output.r();
	}

	/// <summary>
	/// Each condition that holds raises one warning, named by its keyword. The boolean chooses the
	/// "lost" message format (true) or the other format (false). The strings are compared against
	/// string.Empty, so a null string also counts as set and raises its warning.
	/// </summary>
	private static void ReportUnsupportedSettings(Mbb settings, IWarningCallback warningCallback)
	{
		// settings.b is also written as a flag in WriteGeneralSettings, so the entry is written
		// and reported at the same time.
		if (settings.b)
		{
			L5a.WarnDataLoss(iEb.i(-612548463), warningCallback, true);
		}
		if (settings.o != 0 || settings.p != 0)
		{
			L5a.WarnDataLoss(iEb.i(-612548365), warningCallback, false);
		}
		if (settings.fa != string.Empty)
		{
			L5a.WarnDataLoss(iEb.i(-612548379), warningCallback, false);
		}
		if (settings.ea != string.Empty)
		{
			L5a.WarnDataLoss(iEb.i(-612548415), warningCallback, false);
		}
		if (settings.La.g() > 0)
		{
			L5a.WarnDataLoss(iEb.i(-612548566), warningCallback, true);
		}
		if (!settings.C)
		{
			L5a.WarnDataLoss(iEb.i(-612548584), warningCallback, true);
		}
		if (settings.L)
		{
			L5a.WarnDataLoss(iEb.i(-612548598), warningCallback, false);
		}
		if (settings.ca)
		{
			L5a.WarnDataLoss(iEb.i(-612548482), warningCallback, true);
		}
		if (settings.ga != string.Empty)
		{
			L5a.WarnDataLoss(iEb.i(-612548528), warningCallback, false);
		}
		if (settings.Aa)
		{
			L5a.WarnDataLoss(iEb.i(-612544764), warningCallback, false);
		}
		if (settings.ta)
		{
			L5a.WarnDataLoss(iEb.i(-612544679), warningCallback, false);
		}
		if (settings.ua)
		{
			L5a.WarnDataLoss(iEb.i(-612544704), warningCallback, false);
		}
		if (settings.Ba)
		{
			L5a.WarnDataLoss(iEb.i(-612544844), warningCallback, false);
		}
		// This warning has no condition and is raised on every export.
		L5a.WarnDataLoss(iEb.i(-612544888), warningCallback, true);
		if (settings.Oa)
		{
			L5a.WarnDataLoss(iEb.i(-612544779), warningCallback, false);
		}
		if (settings.Pa)
		{
			L5a.WarnDataLoss(iEb.i(-612544802), warningCallback, false);
		}
	}

	/// <summary>
	/// The entry is written only when writer.ha().j() is true. The value is the negated g from the
	/// settings reached through writer.K().ca().
	/// </summary>
	private static void WriteConditionalFlag(w6a writer)
	{
		if (writer.ha().j())
		{
			writer.R().O(iEb.i(-612583112), !writer.K().ca().g);
		}
	}

	private static void WarnDataLoss(string settingName, IWarningCallback warningCallback, bool isLost)
	{
		// The setting name is formatted into one of two message templates chosen by isLost, and
		// the result becomes the warning description.
		string description = isLost ? string.Format(iEb.i(-612545002), settingName) : string.Format(iEb.i(-612544964), settingName);
		L5a.RaiseWarning(WarningType.DataLoss, description, warningCallback);
	}

	/// <summary>
	/// With a null callback the warning is dropped and nothing else happens. Otherwise one
	/// WarningInfo is built and passed to the callback, carrying the given type, the Rtf source and
	/// the description.
	/// </summary>
	private static void RaiseWarning(WarningType warningType, string description, IWarningCallback warningCallback)
	{
		if (warningCallback != null)
		{
			warningCallback.Warning(new WarningInfo(warningType, WarningSource.Rtf, description));
		}
	}
}

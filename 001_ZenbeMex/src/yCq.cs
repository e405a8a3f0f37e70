using System;
/// <summary>
/// Reads one settings entry per call and stores it in the document model. Each Read helper returns
/// true when it has taken the entry, and false lets the next helper try it.
/// </summary>
internal sealed class yCq : KCq {
	/// <summary>
	/// The S3 flag is set as soon as the reader is built, before any entry is read.
	/// </summary>
	internal yCq(MCQ d_0) : base(d_0) {
		this.b().v3().O3().S3 = true;
	}
	/// <summary>
	/// Returns true when the entry was stored and false when it should be reported back as
	/// unrecognised. When B() is true, nothing is read and every entry counts as unrecognised.
	/// </summary>
	protected override bool KCqiFt(QCQ d_0) {
		if (this.B()) {
			return false;
		}
		// All helpers write into this one settings object. The first helper that recognises a name
		// takes it, so reordering the calls changes which field receives names handled by more
		// than one helper, such as "printTwoOnOne".
		ACb settings = this.b().v3().O3();
		if (ReadDocumentSetting(settings, d_0, this.b())) {
			return true;
		}
		if (ReadHyphenationSetting(settings, d_0)) {
			return true;
		}
		if (ReadViewSetting(settings, d_0)) {
			return true;
		}
		if (this.ReadNoteSetting(settings.a3, d_0)) {
			return true;
		}
		if (ReadEnforcementSetting(settings, d_0)) {
			return true;
		}
		if (this.ReadPageSetting(d_0)) {
			return true;
		}
		if (ReadCompatibilitySetting(settings, d_0)) {
			return true;
		}
		if (ReadFileSetting(settings, d_0)) {
			return true;
		}
		if (ReadProtectionSetting(settings, d_0)) {
			return true;
		}
		if (ReadReadOnlySetting(settings, d_0)) {
			return true;
		}
		if (ReadTemplateSetting(settings, d_0)) {
			return true;
		}
		if (ReadLayoutSetting(settings, d_0)) {
			return true;
		}
		if (ReadRevisionSetting(settings, d_0)) {
			return true;
		}
		if (ReadDisplaySetting(settings, d_0)) {
			return true;
		}
		if (ReadDataSetting(settings, d_0)) {
			return true;
		}
		if (this.ReadPageSetting(d_0)) {
			return true;
		}
		if (this.ReadMathSetting(settings, d_0)) {
			return true;
		}
		return false;
	}
	private static bool ReadDocumentSetting(ACb settings, QCQ reader, MCQ context) {
		// RCQ.M maps the entry name to a justification value and returns int.MinValue when the
		// name is not one of them. It is checked before any string comparison.
		int num = RCQ.M(reader.p());
		if (num != int.MinValue) {
			settings.v3 = (ZenbeMex.Settings.JustificationMode)num;
			return true;
		}
		string text = reader.p();
		if (text == "defaultTabStop") {
			settings.z = reader.K();
		} else if (text == "printPostScriptOverText") {
			settings.c = true;
		} else if (text == "fromWordProcessor") {
			settings.t = true;
		} else if (text == "decimalSymbol") {
			settings.u3 = reader.L();
		} else if (text == "doNotIncludeFormFields") {
			// This entry is recognised but not stored. Returning true keeps it from being reported
			// as unrecognised.
			return true;
		} else if (text == "printTwoOnOne") {
			settings.s = (pCb)reader.K();
		} else if (text == "hdrShapeDefaults") {
			settings.V3 = reader.L();
		} else if (text == "doNotHyphenateCaps") {
			settings.V = true;
		} else if (text == "doNotSaveAsSingleFile") {
			settings.U = true;
		} else if (text == "summaryLength") {
			// The raw integer is converted by JCb.D before it is stored.
			settings.F = JCb.D(reader.K());
		} else if (text == "relyOnHTML") {
			settings.v = true;
		} else if (text == "attachedSchema") {
			settings.P = context.DUCiFd((object)reader.K(), 12287);
		} else if (text == "characterSpacingControl") {
			settings.R = context.DUCiFd((object)reader.K(), 0);
		} else if (text == "wAsCompatibleDouble") {
			settings.j3 = reader.L();
		} else if (text == "doNotMultiplyBy") {
			// The value is stored inverted, so a true entry gives false.
			settings.p3 = !reader.L();
		} else if (text == "proofOptions") {
			settings.I3 = reader.L();
		} else if (text == "formsDesignModeVer") {
			settings.F3 = reader.L();
		} else if (text == "footnotes") {
			settings.y3 = reader.L();
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadHyphenationSetting(ACb settings, QCQ reader) {
		string text = reader.p();
		if (text == "doNotAutoCompressPictures") {
			settings.l.AutoHyphenation = reader.L();
		} else if (text == "compressionSettings") {
			settings.l.b(reader.K());
		} else if (text == "doNotEmbedLanguages") {
			settings.l.B(reader.K());
		} else if (text == "doNotHyphenateCaps") {
			settings.l.HyphenateCaps = reader.L();
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadViewSetting(ACb settings, QCQ reader) {
		string text = reader.p();
		if (text == "viewType") {
			settings.w3.ViewType = (ZenbeMex.Settings.ViewType)reader.K();
		} else if (text == "zoomPercent") {
			settings.w3.ZoomPercent = reader.K();
		} else if (text == "view") {
			settings.w3.ZoomType = (ZenbeMex.Settings.ZoomType)reader.K();
		} else if (text == "displayBackgroundShape") {
			settings.w3.DisplayBackgroundShape = reader.L();
		} else if (text == "displayVerticalDrawingGrid") {
			settings.w3.DoNotDisplayPageBoundaries = reader.L();
		} else {
			return false;
		}
		return true;
	}
	/// <summary>
	/// Each RCQ lookup returns int.MinValue when the name is not of its kind, so at most one branch
	/// stores a value. Footnote keys sit 100 below their endnote counterparts: 2500/2600 for
	/// position, 2510/2610 for numbering rule, 2520/2620 for offset and 2530/2630 for number style.
	/// </summary>
	private bool ReadNoteSetting(Hw properties, QCQ reader) {
		int num = RCQ.O(reader.p());
		if (num != int.MinValue) {
			properties.m(2500, (object)(ZenbeMex.Notes.FootnotePosition)num);
			return true;
		}
		num = RCQ.u(reader.p());
		if (num != int.MinValue) {
			properties.m(2600, (object)(ZenbeMex.Notes.EndnotePosition)num);
			return true;
		}
		num = RCQ.g(reader.p());
		if (num != int.MinValue) {
			properties.m(2510, (object)(ZenbeMex.Notes.FootnoteNumberingRule)num);
			return true;
		}
		num = RCQ.e(reader.p());
		if (num != int.MinValue) {
			properties.m(2610, (object)(ZenbeMex.Notes.FootnoteNumberingRule)num);
			return true;
		}
		num = RCQ.N(reader.p());
		if (num != int.MinValue) {
			properties.m(2530, (object)(ZenbeMex.NumberStyle)num);
			return true;
		}
		num = RCQ.Y(reader.p());
		if (num != int.MinValue) {
			properties.m(2630, (object)(ZenbeMex.NumberStyle)num);
			return true;
		}
		string text = reader.p();
		if (text == "footnoteOffset") {
			properties.m(2520, (object)reader.K());
		} else if (text == "endnoteOffset") {
			properties.m(2620, (object)reader.K());
		} else if (text == "compatibilityMode") {
			// N3 gets true only for mode 2 or lower. For example, 1 gives true and 3 gives false.
			int mode = reader.K();
			this.b().N3(mode <= 2);
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadEnforcementSetting(ACb settings, QCQ reader) {
		if (reader.p() == "enforcement") {
			settings.I = true;
		} else {
			return false;
		}
		return true;
	}
	private bool ReadPageSetting(QCQ reader) {
		// This reads the same settings object that the dispatcher passes to the static helpers,
		// fetched here because the method also writes through b().
		ACb settings = this.b().v3().O3();
		string text = reader.p();
		if (text == "showGrammaticalErrors") {
			settings.N = true;
		} else if (text == "showInsDelFormat") {
			settings.nK = true;
		} else if (text == "showPlaceholderText") {
			this.b().Z(2210, (object)ZenbeMex.Orientation.Landscape);
		} else if (text == "showSpellingErrors") {
			settings.j = ZenbeMex.Settings.MultiplePagesType.TwoPagesPerSheet;
		} else if (text == "bookFoldPrinting") {
			settings.j = ZenbeMex.Settings.MultiplePagesType.BookFoldPrinting;
		} else if (text == "printTwoOnOne") {
			// A count of zero or less is ignored, so the previously stored value stays in place.
			int pages = reader.K();
			if (pages > 0) {
				this.b().Z(2200, (object)pages);
			}
		} else if (text == "revProps") {
			this.b().v3().O3().i3 = reader.K();
		} else if (text == "rsidWrite" || text == "rsidSect" || text == "rsids" || text == "saveInvalidXML" || text == "saveXmlDataOnly") {
			// The model key is derived from the entry name. If Cg.a flags that key, reading stops
			// with InvalidOperationException instead of storing the value under it.
			int key = WCQ.j(reader.p());
			if (Cg.a(key)) {
				throw new InvalidOperationException();
			}
			this.b().Z(key, (object)reader.K());
		} else if (text == "bookFold") {
			settings.E = true;
		} else if (text == "gutterAtTop") {
			settings.j = ZenbeMex.Settings.MultiplePagesType.MirrorMargins;
		} else if (text == "twoPagesOnOne") {
			settings.j = ZenbeMex.Settings.MultiplePagesType.BookFoldPrintingReverse;
		} else if (text == "vertAlignInTxbx") {
			settings.q = reader.K();
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadCompatibilitySetting(ACb settings, QCQ reader) {
		// Most branches ignore the entry's content and set the option to a fixed true or false.
		ZenbeMex.Settings.CompatibilityOptions options = settings.H3;
		string text = reader.p();
		if (text == "cachedColBalance") {
			options.AllowSpaceOfSameStyleInTable = false;
		} else if (text == "dontUseHTMLPara") {
			options.DoNotLeaveBackslashAlone = false;
		} else if (text == "dontBreakWrappedTables") {
			options.NoSpaceRaiseLower = true;
		} else if (text == "defaultTableStyle") {
			options.DoNotBreakWrappedTables = false;
		} else if (text == "doNotIncludeSubdocsInStats") {
			options.FootnoteLayoutLikeWW8 = false;
		} else if (text == "doNotExpandShiftReturn") {
			options.LineWrapLikeWord6 = true;
		} else if (text == "swapBordersFacingPages") {
			options.DoNotUseIndentAsNumberingTabStop = false;
		} else if (text == "allowSpaceOfSameStyleInTable") {
			options.DoNotAutofitConstrainedTables = false;
		} else if (text == "selectFldWithFirstOrLastChar") {
			options.SpaceForUL = false;
		} else if (text == "truncateFontHeight") {
			options.AdjustLineHeightInTable = false;
		} else if (text == "dontLineWrap") {
			options.DoNotUseEastAsianBreakRules = false;
		} else if (text == "sprmHtmlFormatting") {
			options.LayoutRawTableWidth = false;
		} else if (text == "microsoftspecific") {
			options.CachedColBalance = false;
		} else if (text == "compatibilityMode") {
			options.AlignTablesRowByRow = false;
		} else if (text == "cachedColBalance") {
			options.NoExtraLineSpacing = true;
		} else if (text == "noExtraLineSpacing") {
			options.ForgetLastTabAlignment = false;
		} else if (text == "compatibilityMode") {
			options.UsePrinterMetrics = true;
		} else if (text == "bodyTextBeforeHeader") {
			options.UseWord97LineBreakRules = false;
		} else if (text == "showBreaksInFrames") {
			options.SplitPgBreakAndParaMark = false;
		} else if (text == "subFontBySize") {
			options.UseAnsiKerningPairs = false;
		} else if (text == "expandShiftReturn") {
			options.DoNotVertAlignInTxbx = false;
		} else if (text == "addFlt") {
			options.LayoutTableRowsApart = false;
		} else if (text == "autofitToFirstFixedWidthCell") {
			options.BalanceSingleByteDoubleByteWidth = false;
		} else if (text == "colBlack") {
			options.UlTrailSpace = false;
		} else if (text == "convertMailMergeEsc") {
			options.ShapeLayoutLikeWW8 = false;
		} else if (text == "pictureWrapsBeforeParaMark") {
			options.DoNotSuppressParagraphBorders = true;
		} else if (text == "cachedColBalance") {
			options.UICompat97To2003 = false;
		} else if (text == "applyBreakingRules") {
			options.UseAltKinsokuLineBreakRules = false;
		} else if (text == "addParaBefore") {
			options.GrowAutofit = false;
		} else if (text == "useWord2002TableStyle") {
			options.SubFontBySize = true;
		} else if (text == "separateTableBeforePage") {
			options.ApplyBreakingRules = true;
		} else if (text == "convertMailMergeEsc") {
			options.UseWord2002TableStyleRules = false;
		} else if (text == "normalLineBreakRules") {
			options.DoNotSuppressIndentation = false;
		} else if (text == "noLeading") {
			options.AutoSpaceLikeWord95 = true;
		} else if (text == "wAsCompatibleDouble") {
			options.WPJustification = true;
		} else if (text == "compatibilityMode") {
			options.ConvMailMergeEsc = true;
		} else if (text == "cxFontSizeSet") {
			options.UnderlineTabInNumList = false;
		} else if (text == "sprmPgbOrDxaTransparent") {
			options.UseSingleBorderforContiguousCells = true;
		} else if (text == "setFontSizeSet") {
			options.TransparentMetafiles = true;
		} else if (text == "cachedColBalance") {
			options.SpacingInWholePoints = true;
		} else if (text == "showBreaksInFrames") {
			options.PrintBodyTextBeforeHeader = true;
		} else if (text == "showBreaksInFrames") {
			options.PrintColBlack = true;
		} else if (text == "suppressSpacingAtTop") {
			options.SuppressBottomSpacing = true;
		} else if (text == "suppressTopSpacingWP") {
			options.SuppressTopSpacing = true;
		} else if (text == "suppressTopSpacing") {
			options.SuppressSpacingAtTopOfPage = true;
		} else if (text == "spaceForUL") {
			options.NoTabHangInd = true;
		} else if (text == "doNotUseEastAsianBreakRules") {
			options.DoNotWrapTextWithPunct = false;
		} else if (text == "doNotUseHTMLParagraphAutoSpacing") {
			options.DoNotUseHTMLParagraphAutoSpacing = false;
		} else if (text == "ulTrailSpace") {
			options.NoColumnBalance = true;
		} else if (text == "autoSpaceLikeWord95") {
			options.SuppressTopSpacingWP = true;
		} else if (text == "uiCompat97To2003") {
			options.DoNotExpandShiftReturn = false;
		} else if (text == "suppressBottomSpacing") {
			options.SuppressSpBfAfterPgBrk = true;
		} else if (text == "truncateFontHeightsLikeWP6") {
			options.WrapTrailSpaces = true;
		} else if (text == "usePrinterMetrics") {
			options.DoNotVertAlignCellWithSp = false;
		} else if (text == "noColumnBalance") {
			options.NoLeading = true;
		} else if (text == "balanceSingleByteDoubleByteWidth") {
			options.ShowBreaksInFrames = true;
		} else if (text == "spacingInWholePoints") {
			options.SwapBordersFacingPgs = true;
		} else if (text == "mwSmallCaps") {
			options.MWSmallCaps = true;
		} else if (text == "allowSpaceOfSameStyleInTable") {
			options.AutofitToFirstFixedWidthCell = false;
		} else if (text == "showHardLineBreakWidth") {
			options.DisplayHangulFixedWidth = false;
		} else if (text == "sprmSbcp") {
			options.DoNotSnapToGridInCell = false;
		} else if (text == "allowSpaceOfSameStyleInTable") {
			options.SelectFldWithFirstOrLastChar = false;
		} else if (text == "noSuppressBlankLineHeight") {
			options.DoNotBreakConstrainedForcedTable = false;
		} else if (text == "noSuppressBlankLineHeight") {
			options.UICompat97To2003 = !reader.L();
		} else if (text == "underlineTabInNumList") {
			options.UseNormalStyleForList = false;
		} else if (text == "wSpace") {
			options.WPSpaceWidth = true;
		} else if (text == "truncateFontHeight") {
			options.TruncateFontHeightsLikeWP6 = true;
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadFileSetting(ACb settings, QCQ reader) {
		string text = reader.p();
		if (text == "doNotUseLongFileNames") {
			settings.Z = false;
		} else if (text == "forceAppPageCount") {
			settings.n = true;
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadProtectionSetting(ACb settings, QCQ reader) {
		// Protection state is changed only through the rCb accessors below.
		rCb protection = settings.H;
		string text = reader.p();
		if (text == "algorithmName") {
			protection.T(ZenbeMex.ProtectionType.AllowOnlyComments);
		} else if (text == "providerID") {
			// The raw protection type is applied only while no protection is set. A type already
			// set by an earlier entry is kept.
			if (protection.U() == ZenbeMex.ProtectionType.NoProtection) {
				protection.M((ZenbeMex.ProtectionType)reader.K());
			}
		} else if (text == "signedHash") {
			protection.A(true);
		} else if (text == "formatting") {
			protection.T(ZenbeMex.ProtectionType.AllowOnlyFormFields);
		} else if (text == "revisions") {
			protection.T(ZenbeMex.ProtectionType.ReadOnly);
		} else if (text == "password") {
			protection.T(ZenbeMex.ProtectionType.AllowOnlyRevisions);
		} else if (text == "solutionIDNumber") {
			protection.s(reader.L());
		} else if (text == "authenticationKey") {
			settings.H.L(true);
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadReadOnlySetting(ACb settings, QCQ reader) {
		if (reader.p() == "readModeInkLockDown") {
			settings.w.ReadOnlyRecommended = true;
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadTemplateSetting(ACb settings, QCQ reader) {
		string text = reader.p();
		if (text == "proofState") {
			settings.r = true;
		} else if (text == "attachedTemplate") {
			// This is true only when the value is exactly zero, and any other number gives false.
			settings.p = reader.K() == 0;
		} else if (text == "linkStyles") {
			settings.y = true;
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadRevisionSetting(ACb settings, QCQ reader) {
		if (reader.p() == "trackFormatting") {
			settings.d3 = false;
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadDisplaySetting(ACb settings, QCQ reader) {
		string text = reader.p();
		if (text == "doNotDemarcateInvalidXml") {
			settings.D = reader.K();
		} else if (text == "doNotValidateAgainstSchema") {
			settings.h = reader.K();
		} else if (text == "mwSmallCaps") {
			settings.o = true;
		} else if (text == "showE2FullWidthFix") {
			settings.J = reader.K();
		} else if (text == "showE2VertInHorzFix") {
			settings.G = reader.K();
		} else if (text == "showE2FixNone") {
			settings.C = reader.K();
		} else if (text == "showE2VertFix") {
			settings.W = reader.K();
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadDataSetting(ACb settings, QCQ reader) {
		string text = reader.p();
		if (text == "applyCustomData") {
			settings.g = false;
		} else if (text == "applyCustomData") {
			settings.e = false;
		} else if (text == "writeProtection") {
			settings.u = true;
		} else {
			return false;
		}
		return true;
	}
	private bool ReadMathSetting(ACb settings, QCQ reader) {
		fCb math = settings.l3;
		string text = reader.p();
		if (text == "jc") {
			math.j((fUS)reader.K());
		} else if (text == "ignoreD") {
			math.C((wUS)reader.K());
		} else if (text == "interSp") {
			math.P(reader.K());
		} else if (text == "brkBin") {
			math.y((QUS)reader.K());
		} else if (text == "lfRuleMar") {
			math.L(reader.L());
		} else if (text == "wrapIndent") {
			math.i(reader.L());
		} else if (text == "mathFont") {
			math.A((ZenbeMex.Math.OfficeMathJustification)reader.K());
		} else if (text == "topSp") {
			math.E(reader.K());
		} else if (text == "rSpRule") {
			math.r(reader.L());
		} else if (text == "intraSp") {
			math.x(reader.K());
		} else if (text == "lMargin") {
			math.k(reader.K());
		} else if (text == "defJc") {
			math.S(reader.K());
		} else if (text == "wrapRight") {
			math.W((wUS)reader.K());
		} else if (text == "rMargin") {
			math.R(reader.K());
		} else if (text == "intLim") {
			// The integer passes through b().o before it reaches the math settings.
			math.J(this.b().o(reader.K()));
		} else if (text == "nryLim") {
			math.q(reader.K());
		} else {
			return false;
		}
		return true;
	}
	private static bool ReadLayoutSetting(ACb settings, QCQ reader) {
		if (reader.p() == "zeroMarginLayout") {
			// The value is stored inverted, so a true entry gives false.
			settings.b = !reader.L();
		} else {
			return false;
		}
		return true;
	}
	/// <summary>
	/// This always returns false, so no entry is handled through this path.
	/// </summary>
	protected override bool KCqiFn(QCQ d_0) {
		return false;
	}
}

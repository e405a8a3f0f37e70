/*
 * Writes a document's settings as keywords and destination groups through the export context's
 * ElementWriter, then reports settings the output cannot carry. WriteDocumentSettings is the
 * single entry point and calls the private section writers in a fixed order, so the keyword order
 * in the output follows the call order there. Every section reads the same DocumentSettings and
 * writes to the same writer. The footnote and math sections take the whole ExportContext because
 * they also need the visitor, the note counts or the font table. Warnings are tagged
 * WarningSource.Rtf and are dropped when no callback is given.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Settings;

#pragma warning disable 1591
internal sealed class DocumentSettingsWriter
{
	/// <summary>
	/// All members are static, so an instance holds no state.
	/// </summary>
	public DocumentSettingsWriter()
	{
	}
	
	/// <summary>
	/// Moving a call here moves its keywords in the output. The math group sits between two line
	/// breaks, and the mail merge block follows the last line break. Save options decide two
	/// things: whether the extended compatibility keywords are written, and whether the document ID
	/// is written at all.
	/// </summary>
	internal static void WriteDocumentSettings(ExportContext data, IWarningCallback warningCallback)
	{
		Document document = data.GetSourceInfo().Document;
		DocumentSettings settingsData = document.GetDocumentSettings();
		ElementWriter bufferWriter = data.GetWriter();
		bufferWriter.WriteLineBreak();
		WriteMathSettings(data);
		bufferWriter.WriteLineBreak();
		WriteDocumentFlags(settingsData, bufferWriter);
		WriteGeneralSettings(settingsData, bufferWriter);
		WriteViewOptions(document.ViewOptions, bufferWriter);
		WriteFootnoteSettings(data, document);
		WritePageSettings(settingsData, bufferWriter);
		WriteCompatibilityOptions(settingsData, bufferWriter, data.GetSaveOptions().ShouldWriteExtendedCompatibility());
		WriteProofingSettings(settingsData, bufferWriter);
		WriteDocumentProtection(settingsData, bufferWriter);
		WriteWriteProtection(settingsData.WriteProtection, bufferWriter);
		WriteRevisionSettings(settingsData, bufferWriter);
		WriteExtendedSetting(data);
		WriteFormattingDisplay(settingsData, bufferWriter);
		WriteDrawingGrid(settingsData, bufferWriter);
		WriteMarkupDisplay(settingsData, bufferWriter);
		if (data.GetSaveOptions().ShouldWriteDocumentId())
			bufferWriter.Write(StringTable.Get(1247301224), settingsData.DocumentId);
		bufferWriter.WriteLineBreak();
		MailMergeWriter.WriteMailMerge(settingsData.MailMergeSettings, bufferWriter);
		// Warnings are raised only after every section has been written; this step writes nothing
		// to the buffer.
		WarnAboutUnsupportedSettings(settingsData, warningCallback);
	}
	
	private static void WriteGeneralSettings(DocumentSettings settingsData, ElementWriter buffer)
	{
		buffer.Write(StringTable.Get(1247299851), settingsData.DefaultTabStop, 720);
		HyphenationOptions hyphenationOptions = settingsData.HyphenationOptions;
		buffer.Write(StringTable.Get(1247301558), hyphenationOptions.HyphenationZone, 360, true);
		buffer.Write(StringTable.Get(1247301542), hyphenationOptions.ConsecutiveHyphenLimit, 0);
		// Some booleans are written inverted, such as HyphenateCaps here and SaveSubsetFonts
		// below, so true in the model writes false.
		buffer.Write(StringTable.Get(1247401997), !hyphenationOptions.HyphenateCaps);
		// Automatic hyphenation is a bare keyword that is written only when it is on; when it is
		// off, nothing is written for it.
		if (hyphenationOptions.AutoHyphenation)
		{
			buffer.Write(StringTable.Get(1247404028));
		}
		buffer.Write(StringTable.Get(1247299831), settingsData.FractionalWidths);
		buffer.WriteDestination(StringTable.Get(1247404003), settingsData.AttachedTemplate);
		buffer.Write(StringTable.Get(1247299845), settingsData.MakeBackup);
		// These three keywords are written on every call and take no value from the settings.
		buffer.Write(StringTable.Get(1247403985));
		buffer.Write(StringTable.Get(1247403974));
		buffer.Write(StringTable.Get(1247403945));
		buffer.Write(StringTable.Get(1247299782), (int)settingsData.DocumentType, 0);
		buffer.Write(StringTable.Get(1247403933), settingsData.FormatFromText);
		buffer.Write(EnumMappings.JustificationToName(settingsData.JustificationMode));
		buffer.Write(StringTable.Get(1247299767), settingsData.EmbedTrueTypeFonts);
		buffer.Write(StringTable.Get(1247403917), !settingsData.SaveSubsetFonts);
		buffer.Write(StringTable.Get(1247403895), settingsData.EmbedSystemFonts);
		buffer.Write(StringTable.Get(1247403867), settingsData.RemovePersonalInformation);
		buffer.Write(StringTable.Get(1247403840), settingsData.RemoveDateAndTime);
		buffer.Write(StringTable.Get(1247299602), settingsData.SaveFormsData);
		buffer.WriteDestination(StringTable.Get(1247403817), settingsData.WindowCaption);
		buffer.Write(StringTable.Get(1247299654), settingsData.DefaultLanguage);
		buffer.Write(StringTable.Get(1247299624), settingsData.DefaultLanguageFarEast);
		// The theme-font language group is skipped when the ID equals 20516. Any other ID is
		// narrowed to a 16-bit short and written inside its own destination group.
		if (settingsData.ThemeFontLanguages.GetLanguageId() != 20516)
		{
			buffer.StartDestination(StringTable.Get(1247403802));
			buffer.Write((short)settingsData.ThemeFontLanguages.GetLanguageId());
			buffer.EndGroup();
		}
		buffer.Write(StringTable.Get(1247299586), WordEnumConverter.FormatToggleState(settingsData.ReadingModeState), 1);
		// The PNG flag is written only when it is true, so false leaves the keyword out entirely.
		if (settingsData.AllowPng)
		{
			buffer.WriteFlag(StringTable.Get(1247299814), settingsData.AllowPng);
		}
		buffer.Write(StringTable.Get(1247301596), settingsData.ConversionOptions, 12287);
		buffer.Write(StringTable.Get(1247301577), settingsData.ConversionFlags, 0);
		buffer.Write(StringTable.Get(1247301611), settingsData.HasLegacyData);
	}
	
	private static void WriteViewOptions(ViewOptions viewOptions, ElementWriter buffer)
	{
		// Enum settings are cast to int before they are written.
		buffer.Write(StringTable.Get(1247301508), (int)viewOptions.ViewType, 4);
		buffer.Write(StringTable.Get(1247301492), viewOptions.ZoomPercent);
		buffer.Write(StringTable.Get(1247301467), (int)viewOptions.ZoomType, 0);
		buffer.Write(StringTable.Get(1247403779), viewOptions.DisplayBackgroundShape);
		buffer.Write(StringTable.Get(1247403762), viewOptions.DoNotDisplayPageBoundaries);
	}
	
	private static void WriteFootnoteSettings(ExportContext data, Document document)
	{
		ElementWriter bufferWriter = data.GetWriter();
		// The note type code comes first. After it come the six separator groups in a fixed order,
		// then the positions, starting numbers and numbering formats.
		bufferWriter.Write(StringTable.Get(1247301385), GetNoteTypeCode(data));
		WriteSeparator(data, StringTable.Get(1247403750), document.FootnoteSeparators[FootnoteSeparatorType.FootnoteSeparator]);
		WriteSeparator(data, StringTable.Get(1247403734), document.FootnoteSeparators[FootnoteSeparatorType.FootnoteContinuationSeparator]);
		WriteSeparator(data, StringTable.Get(1247403717), document.FootnoteSeparators[FootnoteSeparatorType.FootnoteContinuationNotice]);
		WriteSeparator(data, StringTable.Get(1247403702), document.FootnoteSeparators[FootnoteSeparatorType.EndnoteSeparator]);
		WriteSeparator(data, StringTable.Get(1247403685), document.FootnoteSeparators[FootnoteSeparatorType.EndnoteContinuationSeparator]);
		WriteSeparator(data, StringTable.Get(1247403659), document.FootnoteSeparators[FootnoteSeparatorType.EndnoteContinuationNotice]);
		BorderStyleTarget footnoteOptions = document.GetDocumentSettings().NoteProperties;
		WriteNotePositions(bufferWriter, document, footnoteOptions);
		// Key 2520 is read through the indexer and key 2620 through GetDirect. Each is written
		// only when its lookup is non-null, and each is unboxed as int, so a boxed value of
		// another type would throw InvalidCastException.
		object obj = footnoteOptions[2520];
		if (obj != null)
		{
			bufferWriter.Write(StringTable.Get(1247301418), (int)obj, 1);
		}
		object obj2 = footnoteOptions.GetDirect(2620);
		if (obj2 != null)
		{
			bufferWriter.Write(StringTable.Get(1247301402), (int)obj2, 1);
		}
		bufferWriter.Write(EnumMappings.FootnoteNumberingToName(footnoteOptions[2510]));
		bufferWriter.Write(EnumMappings.EndnoteNumberingToName(footnoteOptions[2610]));
		bufferWriter.Write(EnumMappings.NumberStyleToName(footnoteOptions[2530]));
		bufferWriter.Write(EnumMappings.NumberStyleAltToName(footnoteOptions[2630]));
	}
	
	private static void WriteNotePositions(ElementWriter bufferWriter, Document document, BorderStyleTarget footnoteOptions)
	{
		bool flag = false;
		// Walks all descendant nodes and stops at the first one of footnote type; a document that
		// has only endnotes leaves flag false.
		foreach (Node node in document.GetChildNodes(NodeType.Footnote, true))
		{
			if (((Footnote)node).FootnoteType == FootnoteType.Footnote)
			{
				flag = true;
				break;
			}
		}
		// When at least one footnote exists, the position comes from GetOrDefault(2500). Otherwise
		// only a value set directly is used, through GetDirect(2500).
		bufferWriter.Write(EnumMappings.FootnotePositionToName(flag ? footnoteOptions.GetOrDefault(2500) : footnoteOptions.GetDirect(2500)));
		bufferWriter.Write(EnumMappings.EndnotePositionToName(footnoteOptions[2600]));
	}
	
	private static void WriteSeparator(ExportContext data, string keyWord, FootnoteSeparator separator)
	{
		// A null separator writes nothing, not even an empty group.
		if (separator == null)
			return;

		data.GetWriter().StartDestination(keyWord);
		// Only the separator's first node is written, and only when it is a Paragraph. Of that
		// paragraph, only a SpecialChar first child is visited. The group is closed either way, so
		// a non-paragraph first node leaves an empty group.
		Paragraph paragraph = separator.GetFirstNode() as Paragraph;
		if (paragraph != null)
		{
			data.GetVisitor().VisitParagraphStart(paragraph);
			SpecialChar specialChar = paragraph.FirstChild as SpecialChar;
			if (specialChar != null)
			{
				data.GetVisitor().VisitSpecialChar(specialChar);
			}
			data.GetVisitor().VisitParagraphEnd(paragraph);
		}
		data.GetWriter().EndGroup();
	}
	
	private static int GetNoteTypeCode(ExportContext data)
	{
		// Returns 0 whenever there are no endnotes, whatever the footnote count. It returns 1 for
		// endnotes without footnotes and 2 for both: 3 endnotes and 0 footnotes give 1, while 0
		// endnotes and 5 footnotes give 0.
		if (data.GetEndnoteCount() <= 0)
			return 0;

		if (data.GetFootnoteCount() <= 0)
			return 1;
		
		return 2;
	}
	
	private static void WritePageSettings(DocumentSettings settingsData, ElementWriter buffer)
	{
		// MultiplePages holds a single value, so at most one of the mirror, two-per-sheet,
		// book-fold and reverse book-fold keywords is written as true.
		bool flag = settingsData.MultiplePages == MultiplePagesType.BookFoldPrinting;
		bool flag2 = settingsData.MultiplePages == MultiplePagesType.BookFoldPrintingReverse;
		buffer.Write(StringTable.Get(1247301364), settingsData.FacingPages);
		buffer.Write(StringTable.Get(1247301349), settingsData.MultiplePages == MultiplePagesType.MirrorMargins);
		buffer.Write(StringTable.Get(1247301323), settingsData.GutterAtTop);
		buffer.Write(StringTable.Get(1247301306), settingsData.RtlGutter);
		buffer.Write(StringTable.Get(1247301272), settingsData.MultiplePages == MultiplePagesType.TwoPagesPerSheet);
		buffer.Write(StringTable.Get(1247301256), flag);
		buffer.Write(StringTable.Get(1247301208), flag2);
		// The sheet count is written only for the two book-fold modes.
		if (flag | flag2)
		{
			buffer.Write(StringTable.Get(1247301197), settingsData.BookFoldSheets);
		}
	}
	
	private static void WriteDocumentFlags(DocumentSettings settingsData, ElementWriter buffer)
	{
		buffer.Write(StringTable.Get(1247301382), settingsData.DocumentFlags);
	}
	
	private static void WriteCompatibilityOptions(DocumentSettings settingsData, ElementWriter buffer, bool writeExtendedOptions)
	{
		CompatibilityOptions compatibilityOptions = settingsData.CompatibilityOptions;
		// Options marked with ! are written as the negation of the model value, so the keyword's
		// sense is the opposite of the property name; the others are written as they stand. Adding
		// or removing a ! flips that option in the output.
		buffer.Write(StringTable.Get(1247301073), !compatibilityOptions.AllowSpaceOfSameStyleInTable);
		buffer.Write(StringTable.Get(1247300921), !compatibilityOptions.SpaceForUL);
		buffer.Write(StringTable.Get(1247300909), !compatibilityOptions.AdjustLineHeightInTable);
		buffer.Write(StringTable.Get(1247300829), !compatibilityOptions.AlignTablesRowByRow);
		buffer.Write(StringTable.Get(1247300693), !compatibilityOptions.LayoutTableRowsApart);
		buffer.Write(StringTable.Get(1247298519), !compatibilityOptions.GrowAutofit);
		buffer.Write(StringTable.Get(1247298414), compatibilityOptions.AutoSpaceLikeWord95);
		buffer.Write(StringTable.Get(1247300667), !compatibilityOptions.BalanceSingleByteDoubleByteWidth);
		buffer.Write(StringTable.Get(1247298354), compatibilityOptions.UseSingleBorderforContiguousCells);
		buffer.Write(StringTable.Get(1247301062), !compatibilityOptions.DoNotLeaveBackslashAlone);
		buffer.Write(StringTable.Get(1247298393), compatibilityOptions.WPJustification);
		buffer.Write(StringTable.Get(1247298234), compatibilityOptions.NoTabHangInd);
		buffer.Write(StringTable.Get(1247301035), compatibilityOptions.NoSpaceRaiseLower);
		buffer.Write(StringTable.Get(1247298090), compatibilityOptions.NoLeading);
		buffer.Write(StringTable.Get(1247298218), !compatibilityOptions.DoNotWrapTextWithPunct);
		buffer.Write(StringTable.Get(1247298186), compatibilityOptions.NoColumnBalance);
		buffer.Write(StringTable.Get(1247298339), compatibilityOptions.TransparentMetafiles);
		buffer.Write(StringTable.Get(1247301016), !compatibilityOptions.DoNotBreakWrappedTables);
		buffer.Write(StringTable.Get(1247300812), compatibilityOptions.NoExtraLineSpacing);
		buffer.Write(StringTable.Get(1247298154), !compatibilityOptions.DoNotExpandShiftReturn);
		buffer.Write(StringTable.Get(1247298014), !compatibilityOptions.DoNotSnapToGridInCell);
		buffer.Write(StringTable.Get(1247300881), !compatibilityOptions.DoNotUseEastAsianBreakRules);
		buffer.Write(StringTable.Get(1247298202), !compatibilityOptions.DoNotUseHTMLParagraphAutoSpacing);
		buffer.Write(StringTable.Get(1247300649), !compatibilityOptions.UlTrailSpace);
		buffer.Write(StringTable.Get(1247298332), compatibilityOptions.SpacingInWholePoints);
		buffer.Write(StringTable.Get(1247300787), !compatibilityOptions.ForgetLastTabAlignment);
		buffer.Write(StringTable.Get(1247300639), !compatibilityOptions.ShapeLayoutLikeWW8);
		buffer.Write(StringTable.Get(1247301005), !compatibilityOptions.FootnoteLayoutLikeWW8);
		buffer.Write(StringTable.Get(1247300869), !compatibilityOptions.LayoutRawTableWidth);
		buffer.Write(StringTable.Get(1247300978), compatibilityOptions.LineWrapLikeWord6);
		buffer.Write(StringTable.Get(1247298317), compatibilityOptions.PrintBodyTextBeforeHeader);
		buffer.Write(StringTable.Get(1247298302), compatibilityOptions.PrintColBlack);
		buffer.Write(StringTable.Get(1247297990), !compatibilityOptions.SelectFldWithFirstOrLastChar);
		buffer.Write(StringTable.Get(1247297942), compatibilityOptions.WPSpaceWidth);
		buffer.Write(StringTable.Get(1247298084), compatibilityOptions.ShowBreaksInFrames);
		buffer.Write(StringTable.Get(1247298490), compatibilityOptions.SubFontBySize);
		buffer.Write(StringTable.Get(1247298287), compatibilityOptions.SuppressBottomSpacing);
		buffer.Write(StringTable.Get(1247298264), compatibilityOptions.SuppressTopSpacing);
		buffer.Write(StringTable.Get(1247298249), compatibilityOptions.SuppressSpacingAtTopOfPage);
		buffer.Write(StringTable.Get(1247298170), compatibilityOptions.SuppressTopSpacingWP);
		buffer.Write(StringTable.Get(1247298138), compatibilityOptions.SuppressSpBfAfterPgBrk);
		buffer.Write(StringTable.Get(1247298070), compatibilityOptions.SwapBordersFacingPgs);
		buffer.Write(StringTable.Get(1247298388), compatibilityOptions.ConvMailMergeEsc);
		buffer.Write(StringTable.Get(1247297922), compatibilityOptions.TruncateFontHeightsLikeWP6);
		buffer.Write(StringTable.Get(1247298048), compatibilityOptions.MWSmallCaps);
		buffer.Write(StringTable.Get(1247298477), compatibilityOptions.ApplyBreakingRules);
		buffer.Write(StringTable.Get(1247300770), compatibilityOptions.UsePrinterMetrics);
		buffer.Write(StringTable.Get(1247298448), !compatibilityOptions.UseWord2002TableStyleRules);
		buffer.Write(StringTable.Get(1247300621), compatibilityOptions.DoNotSuppressParagraphBorders);
		buffer.Write(StringTable.Get(1247300753), !compatibilityOptions.UseWord97LineBreakRules);
		buffer.Write(StringTable.Get(1247298122), compatibilityOptions.WrapTrailSpaces);
		// UICompat97To2003 is written twice, under two different keywords, negated both times.
		buffer.Write(StringTable.Get(1247298547), !compatibilityOptions.UICompat97To2003);
		buffer.Write(StringTable.Get(1247403643), !compatibilityOptions.UICompat97To2003);
		buffer.Write(StringTable.Get(1247300736), !compatibilityOptions.SplitPgBreakAndParaMark);
		buffer.Write(StringTable.Get(1247300727), !compatibilityOptions.UseAnsiKerningPairs);
		buffer.Write(StringTable.Get(1247300967), !compatibilityOptions.DoNotUseIndentAsNumberingTabStop);
		// The options below are written only when the save options ask for extended compatibility;
		// otherwise they are omitted.
		if (writeExtendedOptions)
		{
			buffer.Write(StringTable.Get(1247297879), !compatibilityOptions.UseNormalStyleForList);
			buffer.Write(StringTable.Get(1247298529), !compatibilityOptions.UseAltKinsokuLineBreakRules);
			buffer.Write(StringTable.Get(1247298427), !compatibilityOptions.DoNotSuppressIndentation);
			buffer.Write(StringTable.Get(1247300948), !compatibilityOptions.DoNotAutofitConstrainedTables);
			buffer.Write(StringTable.Get(1247298034), !compatibilityOptions.AutofitToFirstFixedWidthCell);
			buffer.Write(StringTable.Get(1247298375), !compatibilityOptions.UnderlineTabInNumList);
			buffer.Write(StringTable.Get(1247298028), !compatibilityOptions.DisplayHangulFixedWidth);
			buffer.Write(StringTable.Get(1247298106), !compatibilityOptions.DoNotVertAlignCellWithSp);
			buffer.Write(StringTable.Get(1247297966), !compatibilityOptions.DoNotBreakConstrainedForcedTable);
			buffer.Write(StringTable.Get(1247300710), !compatibilityOptions.DoNotVertAlignInTxbx);
			buffer.Write(StringTable.Get(1247300841), !compatibilityOptions.CachedColBalance);
		}
	}
	
	private static void WriteProofingSettings(DocumentSettings settingsData, ElementWriter buffer)
	{
		buffer.Write(StringTable.Get(1247297854), !settingsData.ShowSpellingErrors);
		buffer.Write(StringTable.Get(1247297837), settingsData.HideGrammaticalErrors);
	}
	
	private static void WriteDocumentProtection(DocumentSettings settingsData, ElementWriter buffer)
	{
		EditStatistics protection = settingsData.ProtectionInfo;
		bool showComments = false;
		// The keyword is chosen from the effective protection type, but the number written below
		// is the raw GetProtectionType value. An effective type missing from the switch writes no
		// keyword but still gets the flag and the type number.
		if (protection.GetProtectionType() != ProtectionType.NoProtection)
		{
			switch (protection.GetEffectiveProtectionType())
			{
				case ProtectionType.AllowOnlyRevisions:
					{
						buffer.Write(StringTable.Get(1247297820));
						break;
					}

				case ProtectionType.AllowOnlyComments:
					{
						buffer.Write(StringTable.Get(1247297805));
						showComments = true;
						break;
					}

				case ProtectionType.AllowOnlyFormFields:
					{
						buffer.Write(StringTable.Get(1247297746));
						break;
					}

				// ReadOnly writes the same keyword as AllowOnlyComments plus one of its own, and
				// also sets showComments.
				case ProtectionType.ReadOnly:
					{
						buffer.Write(StringTable.Get(1247297805));
						showComments = true;
						buffer.Write(StringTable.Get(1247297730));
						break;
					}
			}
			buffer.Write(StringTable.Get(1247403617), true);
			buffer.Write(StringTable.Get(1247297788), (int)protection.GetProtectionType());
		}
		// Everything below needs a password hash; without one the method ends here, even if
		// protection keywords were already written above.
		if (!protection.HasPasswordHash())
			return;

		if (protection.IsFormattingRestricted())
		{
			// The comments keyword is written again with the inverse of showComments, so it
			// carries false when AllowOnlyComments or ReadOnly already wrote it.
			buffer.Write(StringTable.Get(1247297805), !showComments);
			buffer.Write(StringTable.Get(1247297714));
		}
		buffer.Write(StringTable.Get(1247297763));
		buffer.Write(StringTable.Get(1247403605));
		buffer.Write(StringTable.Get(1247297689), settingsData.ProtectionInfo.GetPasswordHash());
	}
	
	private static void WriteWriteProtection(WriteProtection writeProtection, ElementWriter buffer)
	{
		buffer.Write(StringTable.Get(1247297666), writeProtection.ReadOnlyRecommended);
		// UpdatePasswordHash runs before GetPasswordHash is read, and that hash is written in hex
		// form through KeywordEmitter.
		writeProtection.UpdatePasswordHash();
		KeywordEmitter.WriteHex(buffer, StringTable.Get(1247403580), writeProtection.GetPasswordHash());
	}
	
	private static void WriteRevisionSettings(DocumentSettings settingsData, ElementWriter buffer)
	{
		buffer.Write(StringTable.Get(1247297647), settingsData.TrackRevisions);
		// Hidden revisions are recorded only while tracking is on; HideRevisions on its own writes
		// nothing.
		if (settingsData.TrackRevisions && settingsData.HideRevisions)
		{
			buffer.Write(StringTable.Get(1247297630), 0);
		}
	}
	
	private static void WriteFormattingDisplay(DocumentSettings settingsData, ElementWriter buffer)
	{
		buffer.Write(StringTable.Get(1247297589), !settingsData.DisplayFormattingMarks);
	}
	
	private static void WriteDrawingGrid(DocumentSettings settingsData, ElementWriter buffer)
	{
		buffer.Write(StringTable.Get(1247297561), settingsData.DrawingGridHorizontalSpacing, 120, true);
		buffer.Write(StringTable.Get(1247297545), settingsData.DrawingGridVerticalSpacing, 120, true);
		buffer.Write(StringTable.Get(1247299561), settingsData.DrawingGridHorizontalOrigin, 1701, true);
		buffer.Write(StringTable.Get(1247299544), settingsData.DrawingGridVerticalOrigin, 1984, true);
		buffer.Write(StringTable.Get(1247299535), settingsData.DrawingGridHorizontalEvery, 3);
		buffer.Write(StringTable.Get(1247299512), settingsData.DrawingGridVerticalEvery, 0);
		buffer.Write(StringTable.Get(1247299577), settingsData.DrawingGridUseMargins);
	}
	
	private static void WriteMarkupDisplay(DocumentSettings settingsData, ElementWriter buffer)
	{
		// Comment and ink visibility are written inverted.
		buffer.Write(StringTable.Get(1247299497), !settingsData.ShowComments);
		buffer.Write(StringTable.Get(1247299487), !settingsData.ShowInkAnnotations);
		buffer.Write(StringTable.Get(1247299469), settingsData.RevisionViewMode);
	}
	
	private static void WriteMathSettings(ExportContext data)
	{
		ElementWriter bufferWriter = data.GetWriter();
		MathSettings mathSettings = data.GetDocument().GetDocumentSettings().MathSettings;
		// All math settings go inside one destination group that EndGroup closes. Enum values are
		// cast to int, and three options use WriteFlag instead of Write.
		bufferWriter.StartDestination(StringTable.Get(1247403547));
		bufferWriter.Write(StringTable.Get(1247299443), (int)mathSettings.GetFormat());
		bufferWriter.Write(StringTable.Get(1247299406), (int)mathSettings.GetMode());
		bufferWriter.Write(StringTable.Get(1247299344), (int)mathSettings.GetJustification());
		bufferWriter.WriteFlag(StringTable.Get(1247299324), mathSettings.GetAutoSpacing());
		bufferWriter.Write(StringTable.Get(1247299308), mathSettings.GetIndent());
		bufferWriter.Write(StringTable.Get(1247299436), (int)mathSettings.GetLayout());
		bufferWriter.Write(StringTable.Get(1247299292), mathSettings.GetGapLeft());
		bufferWriter.Write(StringTable.Get(1247299276), mathSettings.GetGapRight());
		// The operator text is written as its index in the document's font table, not as text.
		bufferWriter.Write(StringTable.Get(1247299228), data.GetDocument().FontInfos.GetFontIndex(mathSettings.GetOperatorText()));
		bufferWriter.Write(StringTable.Get(1247299260), (int)mathSettings.GetLimitMode());
		bufferWriter.Write(StringTable.Get(1247299421), mathSettings.GetGapBottom());
		bufferWriter.Write(StringTable.Get(1247299330), mathSettings.GetSpacing());
		bufferWriter.Write(StringTable.Get(1247299244), mathSettings.GetGapTop());
		bufferWriter.WriteFlag(StringTable.Get(1247299388), mathSettings.GetHideFrame());
		bufferWriter.Write(StringTable.Get(1247299203), mathSettings.GetMaxWidth());
		bufferWriter.WriteFlag(StringTable.Get(1247299362), mathSettings.GetFullWidth());
		bufferWriter.EndGroup();
	}
	
	private static void WarnAboutUnsupportedSettings(DocumentSettings settingsData, IWarningCallback warningCallback)
	{
		// Each check raises a DataLoss warning. The third argument chooses which of two message
		// templates is used.
		if (settingsData.HasLegacyData)
		{
			WarnDataLoss(StringTable.Get(1247403540), warningCallback, true);
		}
		if (settingsData.VerticalLayoutKind != 0 || settingsData.HorizontalLayoutKind != 0)
		{
			WarnDataLoss(StringTable.Get(1247403498), warningCallback, false);
		}
		// Name settings count as set whenever they differ from string.Empty, so a null name also
		// triggers the warning.
		if (settingsData.DefaultTableStyleName != string.Empty)
		{
			WarnDataLoss(StringTable.Get(1247403480), warningCallback, false);
		}
		if (settingsData.ClickAndTypeStyleName != string.Empty)
		{
			WarnDataLoss(StringTable.Get(1247403460), warningCallback, false);
		}
		if (settingsData.AttachedSchemas.GetCount() > 0)
		{
			WarnDataLoss(StringTable.Get(1247403425), warningCallback, true);
		}
		if (!settingsData.ShowXmlTags)
		{
			WarnDataLoss(StringTable.Get(1247403411), warningCallback, true);
		}
		if (settingsData.EmbedSmartTags)
		{
			WarnDataLoss(StringTable.Get(1247403393), warningCallback, false);
		}
		if (settingsData.SaveXmlDataOnly)
		{
			WarnDataLoss(StringTable.Get(1247403381), warningCallback, true);
		}
		if (settingsData.SaveThroughXsltPath != string.Empty)
		{
			WarnDataLoss(StringTable.Get(1247403339), warningCallback, false);
		}
		if (settingsData.DoNotUseLongFileNames)
		{
			WarnDataLoss(StringTable.Get(1247403135), warningCallback, false);
		}
		if (settingsData.AlwaysMergeEmptyNamespace)
		{
			WarnDataLoss(StringTable.Get(1247403100), warningCallback, false);
		}
		if (settingsData.DoNotDemarcateInvalidXml)
		{
			WarnDataLoss(StringTable.Get(1247403067), warningCallback, false);
		}
		if (settingsData.IgnoreMixedContent)
		{
			WarnDataLoss(StringTable.Get(1247403055), warningCallback, false);
		}
		// This warning is raised on every call, whatever the settings hold.
		WarnDataLoss(StringTable.Get(1247403011), warningCallback, true);
		if (settingsData.HasWebExtensions)
		{
			WarnDataLoss(StringTable.Get(1247400936), warningCallback, false);
		}
		if (settingsData.HasCustomXmlParts)
		{
			WarnDataLoss(StringTable.Get(1247400917), warningCallback, false);
		}
	}
	
	private static void WriteExtendedSetting(ExportContext data)
	{
		// Only targets that report extended-keyword support get this destination, and its value is
		// the inverse of AutoFormatOverride.
		if (data.GetTargetInfo().SupportsExtendedKeywords())
		{
			data.GetWriter().WriteDestination(StringTable.Get(1247299184), !data.GetDocument().GetDocumentSettings().AutoFormatOverride);
		}
	}
	
	private static void WarnDataLoss(string feature, IWarningCallback warningCallback, bool isDataLost)
	{
		// isDataLost chooses between two format templates, and the feature text is formatted into
		// the chosen one.
		RaiseWarning(WarningType.DataLoss, isDataLost ? string.Format(StringTable.Get(1247400845), feature) : string.Format(StringTable.Get(1247400887), feature), warningCallback);
	}
	
	private static void RaiseWarning(WarningType warningType, string description, IWarningCallback warningCallback)
	{
		// Without a callback the warning is silently dropped.
		if (warningCallback != null)
		{
			warningCallback.Warning(new WarningInfo(warningType, WarningSource.Rtf, description));
		}
	}
}
#pragma warning restore 1591

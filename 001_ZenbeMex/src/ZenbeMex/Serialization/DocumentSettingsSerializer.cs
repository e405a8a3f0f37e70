/*
 * Reads the settings part of a DOCX package into the document's DocumentSettings and its view,
 * compatibility, hyphenation, math, mail-merge, protection and variable objects, and stores a few
 * values on the load context. ReadDocumentSettings opens a part reader and walks the child
 * elements of the root. It dispatches each child by comparing its local name with a string that
 * EncodedStrings returns for a numeric id. Nested elements go to private helpers, which either
 * walk further children with ReadChild or walk attributes with MoveToNextAttribute. Unknown
 * content is skipped, ignored or reported as a reader warning, and the compliance tracker records
 * where ISO 29500 or extended markup was seen.
 */
using ZenbeMex.Settings;

namespace ZenbeMex.Serialization
{
	/// <summary>
	/// Every member is static and keeps no state of its own; all state lives in the load context,
	/// the reader and the settings objects passed in.
	/// </summary>
	internal static class DocumentSettingsSerializer
	{
		/// <summary>
		/// Loads document settings from the DOCX settings part.
		/// </summary>
		internal static void ReadDocumentSettings(DocxLoadContext context)
		{
			// Asks the context for the settings part name and opens a reader on it. A null reader
			// makes the method return with settings untouched, so the kerning and view-type
			// defaults assigned below are not applied either.
			DocxPartReader reader = context.OpenPartReader(context.GetPartNames().GetSettingsPartName());
			if (reader == null)
				return;

			// The settings object and its view, compatibility and hyphenation sub-objects are
			// fetched once before the loop, so each branch can write to them without repeating the
			// lookups.
			DocumentBase document = context.GetDocument();
			DocumentSettings settings = document.GetSettings();
			ViewOptions viewOptions = settings.ViewOptions;
			CompatibilityOptions compatibilityOptions = settings.CompatibilityOptions;
			HyphenationOptions hyphenationOptions = settings.HyphenationOptions;
			// The tracker is passed on to measurement, enum and helper readers so they can record
			// conformance details of what they parse.
			DocxComplianceTracker compliance = context.GetComplianceTracker();
			// Kerning starts as true before the loop; the kerning branch below overwrites it, and
			// if that element is absent the value stays true.
			settings.PunctuationKerning = true;

			// Page layout stays the view type unless the part contains the element that the branch
			// calling DocxEnumParser.ParseViewType handles.
			viewOptions.ViewType = ViewType.PageLayout;
			// ReadChild moves to the next child of the root element named by this id and returns
			// false at its end, so each iteration handles one child. Each branch consumes that
			// child by reading its value, handing it to a helper, skipping it or ignoring it. Any
			// element that matches no branch falls through to Skip, and four ids are routed to
			// IgnoreElement instead.
			while (reader.ReadChild(EncodedStrings.Get(-745935019)))
			{
				// Only the local name is compared, so prefixes do not affect dispatch; the
				// document-id branch below is the one place that also checks the namespace URI.
				// Relationship-based children store what ResolveRelationshipTarget returns for the
				// relationship id they carry, so SaveThroughXsltPath and AttachedTemplatePath hold
				// resolved targets. ClickAndTypeStyle, DefaultTableStyleName and ShapeDefaults are
				// kept on the context rather than on settings.
				string name = reader.GetLocalName();
				// Branches are tested in order and the first equal name wins. Four branches store
				// the negation of the element's boolean: ValidateAgainstSchema, HyphenateCaps,
				// UseMarginsForDrawingGridOrigin and PunctuationKerning, so a kerning element
				// reading true leaves PunctuationKerning false. The four page-setup ids all go to
				// SettingsPartHelper.ReadPageSetupFlag, which receives the context rather than the
				// reader. Both note-property ids go to ReadNoteProperties along with the current
				// local name.
				if (IsName(name, -746396301))
					settings.DoNotIncludeSubdocsInStats = reader.ReadBoolValue();
				else if (IsName(name, -746394951))
					ReadWriteProtection(reader, settings, compliance);
				else if (IsName(name, -746395127))
					settings.AlwaysMergeEmptyNamespace = reader.ReadBoolValue();
				else if (IsName(name, -746394647))
					settings.AlwaysShowPlaceholderText = reader.ReadBoolValue();
				else if (IsName(name, -746394775))
					settings.Protection.SetAutoFormatOverride(reader.ReadBoolValue());
				else if (IsName(name, -746395510) || IsName(name, -746395140) || IsName(name, -746395230) || IsName(name, -746395234))
					SettingsPartHelper.ReadPageSetupFlag(context, settings);
				else if (IsName(name, -746395390))
					settings.BookFoldPrintingSheets = reader.ReadIntValue();
				else if (IsName(name, -746395551))
					settings.EmbedSystemFonts = reader.ReadBoolValue();
				else if (IsName(name, -746393927))
					settings.PrintFractionalCharacterWidth = reader.ReadBoolValue();
				else if (IsName(name, -746393979))
					settings.PrintPostScriptOverText = reader.ReadBoolValue();
				else if (IsName(name, -746394679))
					settings.RemovePersonalInformation = reader.ReadBoolValue();
				else if (IsName(name, -746394083))
					settings.RemoveDateAndTime = reader.ReadBoolValue();
				else if (IsName(name, -746393715))
					settings.ShowEnvelope = reader.ReadBoolValue();
				else if (IsName(name, -746396324))
					settings.ValidateAgainstSchema = !reader.ReadBoolValue();
				else if (IsName(name, -746393812))
					settings.SaveInvalidXml = reader.ReadBoolValue();
				else if (IsName(name, -746394985))
					settings.SaveXmlDataOnly = reader.ReadBoolValue();
				else if (IsName(name, -746394465))
					settings.ShowXmlTags = reader.ReadBoolValue();
				else if (IsName(name, -746394814))
					settings.IgnoreMixedContent = reader.ReadBoolValue();
				else if (IsName(name, -746393611))
					settings.UseXsltWhenSaving = reader.ReadBoolValue();
				else if (IsName(name, -746394995))
					settings.SaveThroughXsltPath = context.ResolveRelationshipTarget(reader.ReadRelationshipId());
				else if (IsName(name, -746394539))
					viewOptions.ViewType = DocxEnumParser.ParseViewType(reader.ReadStringValue());
				else if (IsName(name, -746341143))
					ReadZoom(reader, viewOptions);
				else if (IsName(name, -746396355))
					viewOptions.DoNotDisplayPageBoundaries = reader.ReadBoolValue();
				else if (IsName(name, -746393881))
					viewOptions.DisplayBackgroundShape = reader.ReadBoolValue();
				else if (IsName(name, -746393831))
					settings.PrintFormsData = reader.ReadBoolValue();
				else if (IsName(name, -746394821))
					settings.EmbedTrueTypeFonts = reader.ReadBoolValue();
				else if (IsName(name, -746395013))
					settings.SaveSubsetFonts = reader.ReadBoolValue();
				else if (IsName(name, -746395254))
					settings.SaveFormsData = reader.ReadBoolValue();
				else if (IsName(name, -746394536))
					settings.AlignBordersAndEdges = reader.ReadBoolValue();
				else if (IsName(name, -746396386))
					settings.BordersDoNotSurroundHeader = reader.ReadBoolValue();
				else if (IsName(name, -746394881))
					settings.BordersDoNotSurroundFooter = reader.ReadBoolValue();
				else if (IsName(name, -746394615))
					settings.DoNotDemarcateInvalidXml = reader.ReadBoolValue();
				else if (IsName(name, -746395178))
					settings.DoNotEmbedSmartTags = reader.ReadBoolValue();
				else if (IsName(name, -746394487))
					settings.GutterAtTop = reader.ReadBoolValue();
				else if (IsName(name, -746394136))
					ReadProofState(reader, settings);
				else if (IsName(name, -746394501))
					viewOptions.FormsDesign = reader.ReadBoolValue();
				else if (IsName(name, -746395560))
					settings.AttachedTemplatePath = context.ResolveRelationshipTarget(reader.ReadRelationshipId());
				else if (IsName(name, -746394151))
					settings.LinkStyles = reader.ReadBoolValue();
				else if (IsName(name, -746393736))
					settings.DocumentType = DocxEnumParser.ParseDocumentType(reader.ReadStringValue());
				else if (IsName(name, -746394166))
					MailMergeSettingsReader.Instance.Read(context, settings.MailMerge);
				else if (IsName(name, -746394182))
					ReadMathProperties(reader, settings.MathProperties, compliance);
				else if (IsName(name, -746394378))
					settings.StyleLockTheme = reader.ReadBoolValue();
				else if (IsName(name, -746394397))
					settings.StyleLockQFSet = reader.ReadBoolValue();
				else if (IsName(name, -746394212))
				{
					// The element's own value is read as a string. When it has characters,
					// HexParser turns it into a bitmask loaded into the existing filter; an empty
					// value leaves the earlier bitmask in place.
					string filterValue = reader.ReadStringValue();
					if (StringUtil.HasChars(filterValue))
						settings.StylePaneFormatFilter.SetFromBitmask(HexParser.Parse(filterValue));
					// The filter is then replaced by a new instance built from the current
					// bitmask. The same element's attributes are read into that new instance, so
					// per-attribute flags are applied after the bitmask and override its bits.
					settings.StylePaneFormatFilter = new StylePaneFormatFilter(settings.StylePaneFormatFilter.GetBitmask());
					ReadStylePaneFormatFilter(reader, settings.StylePaneFormatFilter, reader.GetComplianceTracker());
				}
				else if (IsName(name, -746395192))
					settings.StylePaneSortMethod = DocxEnumParser.ParseStylePaneSortMethod(reader.ReadStringValue(), compliance);
				else if (IsName(name, -746394408))
					settings.TrackRevisions = reader.ReadBoolValue();
				else if (IsName(name, -746395055))
					settings.DoNotTrackMoves = reader.ReadBoolValue();
				else if (IsName(name, -746394573))
					settings.DoNotTrackFormatting = reader.ReadBoolValue();
				else if (IsName(name, -746394852))
					ReadDocumentProtection(reader, settings.Protection, compliance);
				else if (IsName(name, -746394443))
					settings.DefaultTabStop = reader.ReadMeasurement(compliance);
				else if (IsName(name, -746395057))
					hyphenationOptions.AutoHyphenation = reader.ReadBoolValue();
				else if (IsName(name, -746393916))
					hyphenationOptions.SetConsecutiveHyphenLimitRaw(reader.ReadIntValue());
				else if (IsName(name, -746395099))
					hyphenationOptions.SetHyphenationZoneRaw(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746395403))
					hyphenationOptions.HyphenateCaps = !reader.ReadBoolValue();
				else if (IsName(name, -746393619))
					settings.EvenAndOddHeaders = reader.ReadBoolValue();
				else if (IsName(name, -746394296))
					settings.DrawingGridHorizontalSpacing = reader.ReadMeasurement(compliance);
				else if (IsName(name, -746394920))
					settings.DrawingGridVerticalSpacing = reader.ReadMeasurement(compliance);
				else if (IsName(name, -746394325))
					settings.DisplayHorizontalDrawingGridEvery = reader.ReadIntValue();
				else if (IsName(name, -746392845))
					settings.DisplayVerticalDrawingGridEvery = reader.ReadIntValue();
				else if (IsName(name, -746392871))
					settings.UseMarginsForDrawingGridOrigin = !reader.ReadBoolValue();
				else if (IsName(name, -746392925))
					settings.DrawingGridHorizontalOrigin = reader.ReadMeasurement(compliance);
				else if (IsName(name, -746394711))
					settings.DrawingGridVerticalOrigin = reader.ReadMeasurement(compliance);
				else if (IsName(name, -746395410))
					settings.DoNotShadeFormData = reader.ReadBoolValue();
				else if (IsName(name, -746394602))
					settings.PunctuationKerning = !reader.ReadBoolValue();
				else if (IsName(name, -746393989))
					settings.CharacterSpacingControl = DocxEnumParser.ParseCharacterSpacingControl(reader.ReadStringValue());
				else if (IsName(name, -746394023))
					settings.StrictFirstAndLastChars = reader.ReadBoolValue();
				else if (IsName(name, -746393659))
					settings.NoLineBreaksAfter = ReadNoLineBreaks(reader, settings);
				else if (IsName(name, -746395449))
					settings.NoLineBreaksBefore = ReadNoLineBreaks(reader, settings);
				else if (IsName(name, -746396270) || IsName(name, -746396285))
					ReadNoteProperties(context, reader.GetLocalName(), settings.NotePropertiesAttrs);
				else if (IsName(name, -746394193))
					ReadCompatibilityOptions(reader, compatibilityOptions, compliance);
				else if (IsName(name, -746392947))
					ReadDocumentVariables(reader, document.GetVariables());
				else if (IsName(name, -746395593))
					compatibilityOptions.UICompat97To2003 = reader.ReadBoolValue();
				else if (IsName(name, -746393749))
					ReadRevisionView(reader, settings);
				else if (IsName(name, -746395290))
					ReadThemeFontLanguages(reader, settings.ThemeFontLanguages);
				else if (IsName(name, -746395602) || IsName(name, -746395334) || IsName(name, -746395370) || IsName(name, -746395503))
					reader.IgnoreElement();
				else if (IsName(name, -746394462))
					settings.AttachedSchemas.Add(reader.ReadStringValue(), null);
				else if (IsName(name, -746395310))
					ReadSchemaLibrary(reader, settings);
				else if (IsName(name, -746395464))
					settings.HideSpellingErrors = reader.ReadBoolValue();
				else if (IsName(name, -746394256))
					settings.HideGrammaticalErrors = reader.ReadBoolValue();
				else if (IsName(name, -746395643) || IsName(name, -746395314))
					ShapeDefaultsReader.Read(reader, context.ShapeDefaults);
				else if (IsName(name, -746393667))
					context.ClickAndTypeStyle = reader.ReadStringValue();
				else if (IsName(name, -746393707))
					context.DefaultTableStyleName = reader.ReadStringValue();
				else if (IsName(name, -746394743))
					settings.DoNotAutoCompressPictures = reader.ReadBoolValue();
				else if (IsName(name, -746393786))
					settings.UpdateFields = reader.ReadBoolValue();
				else if (IsName(name, -746393807))
					settings.ForceUpgrade = reader.ReadBoolValue();
				else if (IsName(name, -746394284))
				{
					// Reading this element marks the part as using extended markup before its
					// value is stored; the same pattern is used by the other extended-markup
					// settings below.
					compliance.SetHasExtendedMarkup(true);
					settings.ChartTrackingRefBased = reader.ReadBoolValue();
				}
				else if (IsName(name, -746392973))
				{
					// Two document-id elements share one local name, so the namespace URI decides
					// which one this is. DocxNamespaces.Get returns the strict or the transitional
					// URI of each namespace according to the tracker's conformance, and the
					// element is compared only against the URIs for that conformance.
					if (reader.GetNamespaceUri() == DocxNamespaces.Get(MarkupNamespace.W15Markup, compliance.GetConformance() == OoxmlConformance.Strict))
					{
						compliance.SetHasExtendedMarkup(true);
						settings.W15DocId = reader.ReadStringValue();
					}
					else if (reader.GetNamespaceUri() == DocxNamespaces.Get(MarkupNamespace.W14Markup, compliance.GetConformance() == OoxmlConformance.Strict))
					{
						compliance.SetHasExtendedMarkup(true);
						settings.W14DocId = reader.ReadStringValue();
					}
					else
					{
						// A same-named element in any other namespace is skipped, with no warning
						// and no extended-markup flag.
						reader.Skip();
					}
				}
				else if (IsName(name, -746394049))
				{
					compliance.SetHasExtendedMarkup(true);
					settings.DiscardImageEditingData = reader.ReadBoolValue();
				}
				else if (IsName(name, -746395117))
				{
					// The DPI is stored exactly as ReadIntValue returns it; no range check is made
					// here.
					compliance.SetHasExtendedMarkup(true);
					settings.DefaultImageDpi = reader.ReadIntValue();
				}
				else if (IsName(name, -746392985))
					SettingsPartHelper.ReadRsids(reader, settings);
				else
					reader.Skip();
			}
			// Closes the part reader opened at the start; this line runs only when a reader was
			// opened and the loop finished.
			context.ClosePartReader();
		}

		/// <summary>
		/// Compares a local name with the string EncodedStrings returns for id, using C#'s ordinal
		/// string equality, so case and every character must match. The decoding is repeated on
		/// every call, including once for each failed branch in the long dispatch chains.
		/// </summary>
		private static bool IsName(string name, int id)
		{
			return name == EncodedStrings.Get(id);
		}

		/// <summary>
		/// Walks the attributes of the style pane filter element and sets one flag for each
		/// recognized name. Each recognized flag attribute marks the part as ISO 29500 markup. The
		/// attribute with id -746004502 is accepted silently and does not mark the part. Any other
		/// attribute is reported as unexpected content and also leaves the tracker untouched.
		/// </summary>
		private static void ReadStylePaneFormatFilter(DocxReader reader, StylePaneFormatFilter filter, DocxComplianceTracker compliance)
		{
			while (reader.MoveToNextAttribute())
			{
				// Reset for each attribute, so only the current attribute's outcome decides
				// whether the tracker is marked.
				bool isValOrUnknown = false;
				string name = reader.GetLocalName();
				if (IsName(name, -746392981))
					filter.SetAllStyles(reader.GetBoolValue());
				else if (IsName(name, -746392997))
					filter.SetAlternateStyleNames(reader.GetBoolValue());
				else if (IsName(name, -746393027))
					filter.SetClearFormatting(reader.GetBoolValue());
				else if (IsName(name, -746393087))
					filter.SetCustomStyles(reader.GetBoolValue());
				else if (IsName(name, -746392593))
					filter.SetDirectFormattingOnNumbering(reader.GetBoolValue());
				else if (IsName(name, -746392631))
					filter.SetDirectFormattingOnParagraphs(reader.GetBoolValue());
				else if (IsName(name, -746392684))
					filter.SetDirectFormattingOnRuns(reader.GetBoolValue());
				else if (IsName(name, -746392695))
					filter.SetDirectFormattingOnTables(reader.GetBoolValue());
				else if (IsName(name, -746392728))
					filter.SetHeadingStyles(reader.GetBoolValue());
				else if (IsName(name, -746392580))
					filter.SetLatentStyles(reader.GetBoolValue());
				else if (IsName(name, -746393045))
					filter.SetNumberingStyles(reader.GetBoolValue());
				else if (IsName(name, -746392784))
					filter.SetStylesInUse(reader.GetBoolValue());
				else if (IsName(name, -746392798))
					filter.SetTableStyles(reader.GetBoolValue());
				else if (IsName(name, -746392804))
					filter.SetTop3HeadingStyles(reader.GetBoolValue());
				else if (IsName(name, -746392764))
					filter.SetVisibleStyles(reader.GetBoolValue());
				else if (IsName(name, -746004502))
					isValOrUnknown = true;
				else
				{
					isValOrUnknown = true;
					reader.Warn(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetAttributeValue());
				}

				// Runs once per attribute; for example, three recognized flag attributes call
				// MarkIso29500Markup three times.
				if (!isValOrUnknown)
					compliance.MarkIso29500Markup();
			}
		}

		/// <summary>
		/// Returns the text of the attribute with id -746004502, or an empty string when that
		/// attribute is absent. The language attribute is written directly to
		/// settings.KinsokuLanguage. Because both the before and after elements come through here,
		/// whichever element is read last decides that language.
		/// </summary>
		private static string ReadNoLineBreaks(DocxReader reader, DocumentSettings settings)
		{
			string characters = string.Empty;
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (IsName(name, -746004502))
					characters = reader.GetAttributeValue();
				else if (IsName(name, -746347276))
					settings.KinsokuLanguage = (LanguageId)LanguageParser.Parse(reader.GetAttributeValue());
				else
					reader.Warn(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetAttributeValue());
			}
			// The caller assigns the returned text to NoLineBreaksAfter or NoLineBreaksBefore,
			// according to which element was read.
			return characters;
		}

		/// <summary>
		/// Walks the children of the schema library element, using the same id the main loop
		/// matched. Each child whose name matches id -746393356 yields one SchemaInfo built from up
		/// to four attributes; unknown attributes are warned about, and other children are skipped.
		/// </summary>
		private static void ReadSchemaLibrary(DocxReader reader, DocumentSettings settings)
		{
			string uri = null;
			string manifestLocation = null;
			string schemaLocation = null;
			string schemaLanguage = null;
			while (reader.ReadChild(EncodedStrings.Get(-746395310)))
			{
				if (reader.GetLocalName() == EncodedStrings.Get(-746393356))
				{
					while (reader.MoveToNextAttribute())
					{
						string name = reader.GetLocalName();
						if (IsName(name, -745980751))
							uri = reader.GetAttributeValue();
						else if (IsName(name, -746393351))
							manifestLocation = reader.GetAttributeValue();
						else if (IsName(name, -746393392))
							schemaLocation = reader.GetAttributeValue();
						else if (IsName(name, -746393395))
							schemaLanguage = reader.GetAttributeValue();
						else
							reader.Warn(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetAttributeValue());
					}

					// An entry is added for every matching child, whichever of the four attributes
					// it carried.
					settings.SchemaLibrary.Add(new SchemaInfo(uri, manifestLocation, schemaLocation, schemaLanguage));
				}
				else
				{
					// Children with any other name are skipped, with no warning.
					reader.Skip();
				}
			}
		}

		/// <summary>
		/// Reads each child of the math properties element into its matching setter. Enumerated
		/// values go through DocxEnumParser or DocxValueParser, lengths go through ReadMeasurement
		/// with the tracker, and unknown children are skipped without a warning.
		/// </summary>
		private static void ReadMathProperties(DocxReader reader, MathProperties properties, DocxComplianceTracker compliance)
		{
			while (reader.ReadChild(EncodedStrings.Get(-746394182)))
			{
				string name = reader.GetLocalName();
				if (IsName(name, -746393414))
					properties.SetBreakBinary(DocxEnumParser.ParseBreakBinary(reader.ReadStringValue()));
				else if (IsName(name, -746393471))
					properties.SetBreakBinarySubtraction(DocxEnumParser.ParseBreakBinarySubtraction(reader.ReadStringValue()));
				else if (IsName(name, -746393519))
					properties.SetDefaultJustification(DocxValueParser.ParseMathJustification(reader.ReadStringValue()));
				else if (IsName(name, -746393527))
					properties.SetDisplayDefault(reader.ReadBoolValue());
				else if (IsName(name, -746393537))
					properties.SetInterSpacing(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746393425))
					properties.SetIntegralLimitLocation(DocxValueParser.ParseLimitLocation(reader.ReadStringValue()));
				else if (IsName(name, -746393555))
					properties.SetIntraSpacing(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746393581))
					properties.SetLeftMargin(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746393115))
					properties.SetMathFont(reader.ReadStringValue());
				else if (IsName(name, -746393599))
					properties.SetNaryLimitLocation(DocxValueParser.ParseLimitLocation(reader.ReadStringValue()));
				else if (IsName(name, -746393444))
					properties.SetPostSpacing(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746393531))
					properties.SetPreSpacing(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746393097))
					properties.SetRightMargin(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746393487))
					properties.SetSmallFraction(reader.ReadBoolValue());
				else if (IsName(name, -746393132))
					properties.SetWrapIndent(reader.ReadMeasurement(compliance));
				else if (IsName(name, -746393503))
					properties.SetWrapRight(reader.ReadBoolValue());
				else
					reader.Skip();
			}
		}

		/// <summary>
		/// Takes a DocxPartReader rather than a DocxReader. The attribute with id -746004502 gives
		/// the zoom type, and the other recognized attribute gives the percentage, parsed by
		/// DocxReader.ParsePercent with the reader's own tracker. An unknown attribute raises a
		/// minor formatting loss warning that names it.
		/// </summary>
		private static void ReadZoom(DocxPartReader reader, ViewOptions options)
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (IsName(name, -746004502))
					options.ZoomType = DocxEnumParser.ParseZoomType(reader.GetAttributeValue());
				else if (IsName(name, -745837045))
					options.ZoomPercent = DocxReader.ParsePercent(reader.GetAttributeValue(), reader.GetComplianceTracker());
				else
					reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
			}
		}

		/// <summary>
		/// Reads the spelling and grammar proofing states from two attributes, both parsed by
		/// ParseProofState. Any other attribute is reported by its local name as minor formatting
		/// loss.
		/// </summary>
		private static void ReadProofState(DocxReader reader, DocumentSettings settings)
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (IsName(name, -746393147))
					settings.SpellingState = DocxEnumParser.ParseProofState(reader.GetAttributeValue());
				else if (IsName(name, -746393164))
					settings.GrammarState = DocxEnumParser.ParseProofState(reader.GetAttributeValue());
				else
					reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
			}
		}

		/// <summary>
		/// One attribute sets ReadOnlyRecommended. Every other attribute is treated as part of the
		/// write-protection password hash and handed to ReadPasswordAttribute, which ignores it,
		/// stores it or warns about it.
		/// </summary>
		private static void ReadWriteProtection(DocxReader reader, DocumentSettings settings, DocxComplianceTracker compliance)
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == EncodedStrings.Get(-746393158))
					settings.WriteProtection.ReadOnlyRecommended = reader.GetBoolValue();
				else
					ReadPasswordAttribute(reader, settings.WriteProtection.GetPasswordHash(), compliance);
			}
		}

		/// <summary>
		/// Protection type, formatting restriction and enforcement are set directly. Any other
		/// attribute is routed to ReadPasswordAttribute with protection.GetPasswordHash() rather
		/// than the write-protection hash.
		/// </summary>
		private static void ReadDocumentProtection(DocxReader reader, DocumentProtectionSettings protection, DocxComplianceTracker compliance)
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (IsName(name, -746393196))
					protection.SetProtectionType(DocxEnumParser.ParseProtectionType(reader.GetAttributeValue()));
				else if (IsName(name, -746349354))
					protection.SetFormattingRestricted(reader.GetBoolValue());
				else if (IsName(name, -746393185))
					protection.SetEnforced(reader.GetBoolValue());
				else
					ReadPasswordAttribute(reader, protection.GetPasswordHash(), compliance);
			}
		}

		/// <summary>
		/// Maps one password-related attribute onto the hash. Three names are dropped without
		/// effect. The rest come in pairs that fill the same field, and one member of each pair
		/// also marks ISO 29500 markup. A name outside all of these is reported as unexpected
		/// content.
		/// </summary>
		private static void ReadPasswordAttribute(DocxReader reader, PasswordHash hash, DocxComplianceTracker compliance)
		{
			string name = reader.GetLocalName();
			// Returning early leaves the hash unchanged and raises no warning for these three
			// attributes.
			if (IsName(name, -746393207) || IsName(name, -746393255) || IsName(name, -746393293))
				return;

			// The algorithm arrives either as an integer SID here or as a name converted below. If
			// both attributes appear, the one read later overwrites AlgorithmSid; the spin-count,
			// hash and salt pairs behave the same way.
			if (IsName(name, -746393247))
			{
				hash.AlgorithmSid = reader.GetIntValue();
				return;
			}
			if (IsName(name, -746393324))
			{
				// Only the named form marks ISO 29500 markup; the integer form above does not.
				compliance.MarkIso29500Markup();
				hash.AlgorithmSid = PasswordHash.AlgorithmSidFromName(reader.GetAttributeValue());
				return;
			}
			if (IsName(name, -746393344))
			{
				// The spin count is stored as GetIntValue returns it, with no bound applied here.
				hash.SpinCount = reader.GetIntValue();
				return;
			}
			if (IsName(name, -746391811))
			{
				compliance.MarkIso29500Markup();
				hash.SpinCount = reader.GetIntValue();
				return;
			}
			if (IsName(name, -746391859))
			{
				// ReadBase64Value returns null for input that decodes to no bytes, so an empty
				// hash or salt value sets the field to null and raises a warning.
				hash.HashValue = ReadBase64Value(reader);
				return;
			}
			if (IsName(name, -746391827))
			{
				compliance.MarkIso29500Markup();
				hash.HashValue = ReadBase64Value(reader);
				return;
			}
			if (IsName(name, -746391888))
			{
				hash.SaltValue = ReadBase64Value(reader);
				return;
			}
			if (IsName(name, -746391843))
			{
				compliance.MarkIso29500Markup();
				hash.SaltValue = ReadBase64Value(reader);
				return;
			}

			// Reached only when no branch above returned; the warning carries the attribute's
			// local name.
			reader.Warn(WarningType.UnexpectedContent, WarningSource.Docx, name);
		}

		/// <summary>
		/// Reads each child of the compatibility element, using the same id the main loop matched,
		/// as a boolean into its property. The one exception is the child that goes to
		/// ReadCompatSetting. Unknown children are skipped without a warning.
		/// </summary>
		private static void ReadCompatibilityOptions(DocxReader reader, CompatibilityOptions options, DocxComplianceTracker compliance)
		{
			while (reader.ReadChild(EncodedStrings.Get(-746394193)))
			{
				string name = reader.GetLocalName();
				if (IsName(name, -746391877))
					options.AdjustLineHeightInTable = reader.ReadBoolValue();
				else if (IsName(name, -746392047))
					options.AlignTablesRowByRow = reader.ReadBoolValue();
				else if (IsName(name, -746391623))
					options.AllowSpaceOfSameStyleInTable = reader.ReadBoolValue();
				else if (IsName(name, -746391742))
					options.ApplyBreakingRules = reader.ReadBoolValue();
				else if (IsName(name, -746391676))
					options.AutofitToFirstFixedWidthCell = reader.ReadBoolValue();
				else if (IsName(name, -746392053))
					options.AutoSpaceLikeWord95 = reader.ReadBoolValue();
				else if (IsName(name, -746392377))
					options.BalanceSingleByteDoubleByteWidth = reader.ReadBoolValue();
				else if (IsName(name, -746392517))
					options.CachedColBalance = reader.ReadBoolValue();
				else if (IsName(name, -746392558))
					options.ConvMailMergeEsc = reader.ReadBoolValue();
				else if (IsName(name, -746391911))
					options.DisplayHangulFixedWidth = reader.ReadBoolValue();
				else if (IsName(name, -746392567))
					options.DoNotAutofitConstrainedTables = reader.ReadBoolValue();
				else if (IsName(name, -746392402))
					options.DoNotBreakConstrainedForcedTable = reader.ReadBoolValue();
				else if (IsName(name, -746391937))
					options.DoNotBreakWrappedTables = reader.ReadBoolValue();
				else if (IsName(name, -746392143))
					options.DoNotExpandShiftReturn = reader.ReadBoolValue();
				else if (IsName(name, -746392286))
					options.DoNotLeaveBackslashAlone = reader.ReadBoolValue();
				else if (IsName(name, -746390841))
					options.DoNotSnapToGridInCell = reader.ReadBoolValue();
				else if (IsName(name, -746392319))
					options.DoNotSuppressIndentation = reader.ReadBoolValue();
				else if (IsName(name, -746392107))
					options.DoNotSuppressParagraphBorders = reader.ReadBoolValue();
				else if (IsName(name, -746390965))
					options.DoNotUseEastAsianBreakRules = reader.ReadBoolValue();
				else if (IsName(name, -746392459))
					options.DoNotUseHTMLParagraphAutoSpacing = reader.ReadBoolValue();
				else if (IsName(name, -746392484))
					options.DoNotUseIndentAsNumberingTabStop = reader.ReadBoolValue();
				else if (IsName(name, -746390816))
					options.DoNotVertAlignCellWithSp = reader.ReadBoolValue();
				else if (IsName(name, -746390537))
					options.DoNotVertAlignInTxbx = reader.ReadBoolValue();
				else if (IsName(name, -746392170))
					options.DoNotWrapTextWithPunct = reader.ReadBoolValue();
				else if (IsName(name, -746390853))
					options.FootnoteLayoutLikeWW8 = reader.ReadBoolValue();
				else if (IsName(name, -746392181))
					options.ForgetLastTabAlignment = reader.ReadBoolValue();
				else if (IsName(name, -746390629))
					options.GrowAutofit = reader.ReadBoolValue();
				else if (IsName(name, -746391571))
					options.LayoutRawTableWidth = reader.ReadBoolValue();
				else if (IsName(name, -746390550))
					options.LayoutTableRowsApart = reader.ReadBoolValue();
				else if (IsName(name, -746390703))
					options.LineWrapLikeWord6 = reader.ReadBoolValue();
				else if (IsName(name, -746390667))
					options.MWSmallCaps = reader.ReadBoolValue();
				else if (IsName(name, -746390759))
					options.NoColumnBalance = reader.ReadBoolValue();
				else if (IsName(name, -746391749))
					options.NoExtraLineSpacing = reader.ReadBoolValue();
				else if (IsName(name, -746391333))
					options.NoLeading = reader.ReadBoolValue();
				else if (IsName(name, -746390711))
					options.NoSpaceRaiseLower = reader.ReadBoolValue();
				else if (IsName(name, -746391349))
					options.NoTabHangInd = reader.ReadBoolValue();
				else if (IsName(name, -746391412))
					options.PrintBodyTextBeforeHeader = reader.ReadBoolValue();
				else if (IsName(name, -746391444))
					options.PrintColBlack = reader.ReadBoolValue();
				else if (IsName(name, -746391705))
					options.SelectFldWithFirstOrLastChar = reader.ReadBoolValue();
				else if (IsName(name, -746391780))
					options.ShapeLayoutLikeWW8 = reader.ReadBoolValue();
				else if (IsName(name, -746392331))
					options.ShowBreaksInFrames = reader.ReadBoolValue();
				else if (IsName(name, -746391520))
					options.SpaceForUL = reader.ReadBoolValue();
				else if (IsName(name, -746390579))
					options.SpacingInWholePoints = reader.ReadBoolValue();
				else if (IsName(name, -746391971))
					options.SplitPgBreakAndParaMark = reader.ReadBoolValue();
				else if (IsName(name, -746391464))
					options.SubFontBySize = reader.ReadBoolValue();
				else if (IsName(name, -746390881))
					options.SuppressBottomSpacing = reader.ReadBoolValue();
				else if (IsName(name, -746391535))
					options.SuppressSpacingAtTopOfPage = reader.ReadBoolValue();
				else if (IsName(name, -746392216))
					options.SuppressSpBfAfterPgBrk = reader.ReadBoolValue();
				else if (IsName(name, -746392338))
					options.SuppressTopSpacing = reader.ReadBoolValue();
				else if (IsName(name, -746390624))
					options.SuppressTopSpacingWP = reader.ReadBoolValue();
				else if (IsName(name, -746392243))
					options.SwapBordersFacingPgs = reader.ReadBoolValue();
				else if (IsName(name, -746391054))
					options.TruncateFontHeightsLikeWP6 = reader.ReadBoolValue();
				else if (IsName(name, -746391386))
					options.UlTrailSpace = reader.ReadBoolValue();
				else if (IsName(name, -746390925))
					options.UnderlineTabInNumList = reader.ReadBoolValue();
				else if (IsName(name, -746391019))
					options.UseAltKinsokuLineBreakRules = reader.ReadBoolValue();
				else if (IsName(name, -746391609))
					options.UseAnsiKerningPairs = reader.ReadBoolValue();
				else if (IsName(name, -746390681))
					options.UseFELayout = reader.ReadBoolValue();
				else if (IsName(name, -746390953))
					options.UseNormalStyleForList = reader.ReadBoolValue();
				else if (IsName(name, -746390751))
					options.UsePrinterMetrics = reader.ReadBoolValue();
				else if (IsName(name, -746391108))
					options.UseSingleBorderforContiguousCells = reader.ReadBoolValue();
				else if (IsName(name, -746391085))
					options.UseWord2002TableStyleRules = reader.ReadBoolValue();
				else if (IsName(name, -746392013))
					options.UseWord97LineBreakRules = reader.ReadBoolValue();
				else if (IsName(name, -746391305))
					options.WPJustification = reader.ReadBoolValue();
				else if (IsName(name, -746391407))
					options.WPSpaceWidth = reader.ReadBoolValue();
				else if (IsName(name, -746391315))
					options.WrapTrailSpaces = reader.ReadBoolValue();
				else if (IsName(name, -746391500))
					ReadCompatSetting(options, reader, compliance);
				else
					reader.Skip();
			}
		}

		/// <summary>
		/// Reads the name, uri and value attributes, each defaulting to an empty string, marks ISO
		/// 29500 markup and appends a CompatSetting with those values. When the name equals the
		/// string for id -746020449, the value is also parsed into the compatibility mode, so that
		/// setting is both applied and kept in the list.
		/// </summary>
		private static void ReadCompatSetting(CompatibilityOptions options, DocxReader reader, DocxComplianceTracker compliance)
		{
			string name = string.Empty, uri = string.Empty, val = string.Empty;
			while (reader.MoveToNextAttribute())
			{
				string attributeName = reader.GetLocalName();
				if (IsName(attributeName, -745893540))
					name = reader.GetAttributeValue();
				else if (IsName(attributeName, -745980751))
					uri = reader.GetAttributeValue();
				else if (IsName(attributeName, -746004502))
					val = reader.GetAttributeValue();
				else
					reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
			}
			// Marked once per setting element, after the attribute loop, whether or not any
			// attribute was recognized.
			compliance.MarkIso29500Markup();

			// The name is compared only after every attribute has been read, so the order of the
			// name and value attributes in the markup does not matter.
			if (name == EncodedStrings.Get(-746020449))
			{
				options.SetCompatibilityMode(DocxComplianceTracker.ParseCompatibilityMode(val));
			}

			// Appended for every element, including one with an empty or unrecognized name.
			options.GetCompatSettings().Add(new CompatSetting(name, uri, val));
		}

		/// <summary>
		/// Each child matching id -746391164 becomes one name and value pair. A child carrying the
		/// container's own name is read recursively into the same collection, and anything else is
		/// skipped.
		/// </summary>
		private static void ReadDocumentVariables(DocxReader reader, VariableCollection variables)
		{
			while (reader.ReadChild(EncodedStrings.Get(-746392947)))
			{
				if (reader.GetLocalName() == EncodedStrings.Get(-746391164))
				{
					string name = null;
					string value = null;
					while (reader.MoveToNextAttribute())
					{
						string attributeName = reader.GetLocalName();
						// The value goes through four replacements in sequence: two sequences are
						// each turned into one replacement string, then two more are turned into a
						// second one. Because they run left to right, text produced by an earlier
						// Replace can be matched by a later one.
						if (IsName(attributeName, -745893540))
							name = reader.GetAttributeValue();
						else if (IsName(attributeName, -746004502))
							value = reader
								.GetAttributeValue()
								.Replace(EncodedStrings.Get(-745680400), EncodedStrings.Get(-745841677))
								.Replace(EncodedStrings.Get(-745680410), EncodedStrings.Get(-745841677))
								.Replace(EncodedStrings.Get(-746391159), EncodedStrings.Get(-746391169))
								.Replace(EncodedStrings.Get(-746391193), EncodedStrings.Get(-746391169));
						else
							reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
					}

					// A variable without a name attribute is dropped. One with a name but no value
					// attribute is added with a null value.
					if (name != null)
						variables.Add(name, value);
				}
				else if (reader.GetLocalName() == EncodedStrings.Get(-746392947))
				{
					// The recursive call walks the nested container of the same name. When its
					// ReadChild loop ends, this loop continues with the outer container's next
					// child.
					ReadDocumentVariables(reader, variables);
				}
				else
				{
					reader.Skip();
				}
			}
		}

		private static void ReadRevisionView(DocxReader reader, DocumentSettings settings)
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (IsName(name, -745676905))
					settings.RevisionViewMarkup = reader.GetBoolValue();
				else if (IsName(name, -746349354))
					settings.RevisionViewFormatting = reader.GetBoolValue();
				else if (IsName(name, -746391211))
					settings.RevisionViewComments = reader.GetBoolValue();
				else if (IsName(name, -746391230))
					settings.RevisionViewInsertionsAndDeletions = reader.GetBoolValue();
				else if (IsName(name, -746391241))
					settings.RevisionViewInkAnnotations = reader.GetBoolValue();
				else
					reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
			}
		}

		/// <summary>
		/// The main loop passes the current local name. It selects footnote or endnote handling and
		/// also names the element whose children ReadChild walks. Each recognized child is stored
		/// in attributes under an integer key, and the key is offset by 100 for endnotes.
		/// </summary>
		internal static void ReadNoteProperties(DocxLoadContext context, string elementName, AttrCollection attributes)
		{
			DocxReader reader = context.GetCurrentReader();
			bool isEndnote = elementName == EncodedStrings.Get(-746396285);
			// For example, the restart child is stored under 2510 for footnotes and under 2510 +
			// 100 = 2610 for endnotes; keys 2500, 2520 and 2530 shift in the same way.
			int keyOffset = isEndnote ? 100 : 0;
			while (reader.ReadChild(elementName))
			{
				string name = reader.GetLocalName();
				if (IsName(name, -745970154))
				{
					// Endnote and footnote positions use different parsers, so each result is cast
					// to object to give both arms of the conditional one type.
					attributes.SetAttr(2500 + keyOffset, isEndnote
						? (object)NotePropertiesParser.ParseEndnotePosition(reader.ReadStringValue())
						: (object)NotePropertiesParser.ParseFootnotePosition(reader.ReadStringValue()));
				}
				else if (IsName(name, -746350465))
				{
					attributes.SetAttr(2530 + keyOffset, DocxValueParser.ParseNumberStyle(reader.ReadStringValue()));
				}
				else if (IsName(name, -746391260))
				{
					// Stored as the raw integer from ReadIntValue.
					attributes.SetAttr(2520 + keyOffset, reader.ReadIntValue());
				}
				else if (IsName(name, -746391253))
				{
					attributes.SetAttr(2510 + keyOffset, NotePropertiesParser.ParseNumberRestart(reader.ReadStringValue()));
				}
				else if (IsName(name, -746399732) || IsName(name, -746399245))
				{
					// The part name is chosen by this child's local name, not by isEndnote, so
					// each kind of child is checked against its own notes part.
					string partName = reader.GetLocalName() == EncodedStrings.Get(-746399732)
						? context.GetPartNames().GetFootnotesPartName()
						: context.GetPartNames().GetEndnotesPartName();
					// FindRelatedPart looks from the current part for a relationship to that part.
					// When none is found a warning is issued, but the element is ignored either
					// way and nothing is stored.
					if (context.FindRelatedPart(context.GetCurrentPart(), partName) == null)
						context.Warn(WarningType.UnexpectedContent, WarningSource.Docx, EncodedStrings.Get(-746391292));
					reader.IgnoreElement();
				}
				else
				{
					// Unknown children are skipped silently.
					reader.Skip();
				}
			}
		}

		/// <summary>
		/// Parses each language attribute with LanguageParser and casts it to LanguageId: one for
		/// East Asian text, one for bidirectional text, and the attribute with id -746004502 for
		/// the main language.
		/// </summary>
		private static void ReadThemeFontLanguages(DocxReader reader, ThemeFontLanguages languages)
		{
			while (reader.MoveToNextAttribute())
			{
				string name = reader.GetLocalName();
				if (IsName(name, -746397395))
					languages.EastAsianLanguage = (LanguageId)LanguageParser.Parse(reader.GetAttributeValue());
				else if (IsName(name, -745724695))
					languages.BidiLanguage = (LanguageId)LanguageParser.Parse(reader.GetAttributeValue());
				else if (IsName(name, -746004502))
					languages.Language = (LanguageId)LanguageParser.Parse(reader.GetAttributeValue());
				else
					reader.Warn(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
			}
		}

		/// <summary>
		/// Decodes the current attribute value with StringUtil.FromBase64. A decoded length of zero
		/// produces a warning and a null return, so callers store null instead of an empty array;
		/// otherwise the decoded bytes are returned.
		/// </summary>
		private static byte[] ReadBase64Value(DocxReader reader)
		{
			byte[] bytes = StringUtil.FromBase64(reader.GetAttributeValue());
			if (bytes.Length == 0)
			{
				reader.Warn(WarningType.UnexpectedContent, WarningSource.Docx, EncodedStrings.Get(-746389803));
				return null;
			}
			return bytes;
		}
	}
}

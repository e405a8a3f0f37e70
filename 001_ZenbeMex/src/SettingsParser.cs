/*
 * Loads the document's settings part into the document's settings state and into a few fields on
 * the reader context. ReadSettings opens the part, returns quietly when there is none, and then
 * walks the children of the root element. For each child it compares the local name with looked-up
 * strings and either assigns one property directly or passes the reader to a private helper that
 * reads that element's attributes or nested children. Unmatched elements are skipped to their end.
 * The helpers share the reader's position, so each one is expected to leave it where the outer
 * loop can move on to the next sibling. ClosePart runs after the loop.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Settings;

/// <summary>
/// Holds no state of its own. Every method is static and writes into the settings, options or
/// collections objects it is given, so the result of a parse lives entirely in the document and
/// context passed in.
/// </summary>
internal static class SettingsParser
{
    /// <summary>
    /// Entry point for the settings part. Child elements are handled in the order they appear in
    /// the part, so when the same element occurs twice, the later one overwrites the earlier
    /// assignment.
    /// </summary>
    internal static void ReadSettings(ReaderContext context)
    {
        // A null reader means the package has no part reached through the settings relationship,
        // and that case is not treated as an error.
        DocxReader reader = context.OpenPart(context.GetRelationshipTypes().SettingsRelationship());
        if (reader == null)
        {
            // Returning here leaves every setting at the value it had before the call. ClosePart
            // is not reached, which matches the fact that no part was opened.
            return;
        }

        DocumentBase document = context.GetDocument();
        DocumentSettingsState settings = document.GetSettingsState();
        ViewOptions viewOptions = settings.ViewOptions;
        CompatibilityOptions compatibility = settings.CompatibilityOptions;
        HyphenationOptions hyphenation = settings.HyphenationOptions;
        // The parse state is fetched once and reused for the point-value conversions and the
        // newer-feature markers below. Some branches fetch it again from the context instead.
        ParseState3 state = context.GetParseState();

        // These two defaults are written before the loop so that a matching element can override
        // them. UseWordPerfectStyles stays true unless the inverted toggle further down sets it,
        // and ViewType stays PageLayout unless a view-type element is present.
        settings.UseWordPerfectStyles = true;
        viewOptions.ViewType = ViewType.PageLayout;

        // ReadChild is passed the root element's name and keeps returning true while there is
        // another child inside it. The chain below is a plain string comparison per branch, tried
        // in order until one matches.
        while (reader.ReadChild(StringTable2.Lookup(-2076723168)))
        {
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076409023))
            {
                settings.UseLegacyLineBreaks = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076409285))
            {
                // Attributes on this element go to the write-protection data. Any attribute not
                // recognized there is treated as a password attribute.
                ReadWriteProtection(reader, settings, context.GetParseState());
            }
            else if (name == StringTable2.Lookup(-2076409141))
            {
                settings.PrintColorsAsBlack = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076409109))
            {
                settings.WidowControlDefault = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408469))
            {
                settings.WritingStyleData.SetAutoFormatOverride(reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076408758) ||
                     name == StringTable2.Lookup(-2076408640) ||
                     name == StringTable2.Lookup(-2076408014) ||
                     name == StringTable2.Lookup(-2076408026))
            {
                // Four different element names share this handler. The context is cast explicitly,
                // so it must be a DocumentWriter3 at this point, because an explicit cast to an
                // incompatible type throws.
                SettingsReader.ParseMultiplePages((DocumentWriter3)context, settings);
            }
            else if (name == StringTable2.Lookup(-2076407854))
            {
                // Stored as a raw integer, with no range check here.
                settings.BookFoldPrintingSheets = reader.ReadIntValue();
            }
            else if (name == StringTable2.Lookup(-2076408717))
            {
                settings.EmbedSystemFonts = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408261))
            {
                settings.PrintFractionalCharacterWidth = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408225))
            {
                settings.PrintPostScriptOverText = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408565))
            {
                settings.RemovePersonalInformation = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408153))
            {
                settings.UseLegacyIndent = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395177))
            {
                settings.ShowEnvelope = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408992))
            {
                // Inverted on purpose by the code. A true toggle stores false, so
                // ValidateAgainstSchema is true only when the element's toggle reads false.
                settings.ValidateAgainstSchema = !reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395088))
            {
                settings.UseAutoSpaceForHan = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076409299))
            {
                settings.UseAutoSpaceForAsian = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395483))
            {
                settings.ShowXmlTags = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408430))
            {
                settings.IgnoreMixedContent = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408113))
            {
                settings.SuppressSpaceBeforeAfter = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076409257))
            {
                // The raw value is not stored as read. It goes through ResolveRelationshipTarget
                // first, and the resolved result is what ends up on the settings.
                settings.DefaultLanguageName = context.ResolveRelationshipTarget(reader.ReadValue());
            }
            else if (name == StringTable2.Lookup(-2076395409))
            {
                // The value string is mapped to a ViewType by SettingsValueMaps. This replaces the
                // PageLayout default set before the loop.
                viewOptions.ViewType = SettingsValueMaps.ParseViewType(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076317205))
            {
                // The zoom element carries its data in attributes, which ReadZoom reads directly
                // from this reader.
                ReadZoom(reader, viewOptions);
            }
            else if (name == StringTable2.Lookup(-2076408953))
            {
                viewOptions.DoNotDisplayPageBoundaries = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076407811))
            {
                viewOptions.DisplayBackgroundShape = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395045))
            {
                settings.PrintFormsData = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408391))
            {
                settings.EmbedTrueTypeFonts = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076409223))
            {
                settings.SaveSubsetFonts = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076407990))
            {
                settings.SaveFormsData = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395420))
            {
                settings.AlignBordersAndEdges = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408922))
            {
                settings.BordersDoNotSurroundHeader = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408891))
            {
                settings.ForceRtlUserDefined = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395317))
            {
                settings.SuppressBlankLines = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408594))
            {
                settings.PrintReverseOrder = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395445))
            {
                settings.MultiplePagesEnabled = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395276))
            {
                // Both values of this element are read from its attributes by ReadProofState.
                ReadProofState(reader, settings);
            }
            else if (name == StringTable2.Lookup(-2076395399))
            {
                viewOptions.FormsDesign = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408732))
            {
                // Resolved through the context the same way as DefaultLanguageName above, rather
                // than being stored as the raw value.
                settings.DefaultTableStyle = context.ResolveRelationshipTarget(reader.ReadValue());
            }
            else if (name == StringTable2.Lookup(-2076394725))
            {
                settings.LinkStyles = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395196))
            {
                settings.DocumentType = SettingsValueMaps.ParseRct(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076394742))
            {
                // Mail-merge parsing goes through the factory's shared instance. It receives the
                // whole context rather than the local reader and fills settings.MailMergeOptions.
                BlockWriterFactory.GetInstance().ReadMailMerge(context, settings.MailMergeOptions);
            }
            else if (name == StringTable2.Lookup(-2076394694))
            {
                // The math-related children are written into settings.TableOptions. Points values
                // inside it are converted with the same parse state as the rest of the loop.
                ReadMathProperties(reader, settings.TableOptions, state);
            }
            else if (name == StringTable2.Lookup(-2076395058))
            {
                settings.UseSubFontBySize = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395023))
            {
                settings.DisplayBackgroundShape = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076394720))
            {
                // The filter arrives as a string. It is applied only when StringHelper.IsValid
                // accepts it, and it is read as a hexadecimal integer.
                string filter = reader.ReadValueString();
                if (StringHelper.IsValid(filter))
                {
                    settings.StylePaneFormatFilter.SetFlags(ValueConverter8.ParseHexInt(filter));
                }
                // The filter object is replaced by a new FlagSet seeded with the current flags.
                // This keeps any hex value parsed just above, and the attribute-level flags are
                // then layered on top.
                settings.StylePaneFormatFilter = new FlagSet(settings.StylePaneFormatFilter.GetFlags());
                // The per-flag attributes are read into the new object. The third argument is
                // reader.GetOptions(), passed where ReadFlagSet expects a parse state.
                ReadFlagSet(reader, settings.StylePaneFormatFilter, reader.GetOptions());
            }
            else if (name == StringTable2.Lookup(-2076408044))
            {
                // Unlike most enum-like values in this loop, this parse also receives the parse
                // state.
                settings.StylePaneSortMethod = SettingsValueMaps.ParseStyleValue(reader.ReadValueString(), context.GetParseState());
            }
            else if (name == StringTable2.Lookup(-2076395036))
            {
                settings.MirrorMargins = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076409245))
            {
                settings.HideSpellingErrors = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395391))
            {
                settings.HideGrammaticalErrors = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408416))
            {
                // Protection attributes are written into settings.WritingStyleData. Attributes
                // that are not recognized there fall through to the password reader.
                ReadDocumentProtection(reader, settings.WritingStyleData, context.GetParseState());
            }
            else if (name == StringTable2.Lookup(-2076395505))
            {
                // Length values go through ReadPointsValue with the shared parse state. The same
                // conversion is used for tab stop, hyphenation zone, indent, drawing grid and page
                // width below.
                settings.DefaultTabStop = reader.ReadPointsValue(state);
            }
            else if (name == StringTable2.Lookup(-2076409195))
            {
                hyphenation.AutoHyphenation = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408296))
            {
                // Passed through setters rather than plain assignments, so any limits the
                // hyphenation object applies come from those setters.
                hyphenation.SetConsecutiveHyphenLimit(reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076409153))
            {
                hyphenation.SetHyphenationZone(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076408369))
            {
                // Inverted: a true toggle turns HyphenateCaps off.
                hyphenation.HyphenateCaps = !reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408073))
            {
                settings.SplitPageBreakAndParagraphMark = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076394604))
            {
                settings.DefaultLeftIndent = reader.ReadPointsValue(state);
            }
            else if (name == StringTable2.Lookup(-2076408860))
            {
                settings.DrawingGridVerticalSpacing = reader.ReadPointsValue(state);
            }
            else if (name == StringTable2.Lookup(-2076394583))
            {
                settings.DisplayHorizontalDrawingGridEvery = reader.ReadIntValue();
            }
            else if (name == StringTable2.Lookup(-2076394559))
            {
                settings.DisplayVerticalDrawingGridEvery = reader.ReadIntValue();
            }
            else if (name == StringTable2.Lookup(-2076394981))
            {
                // Inverted like the one above: a true toggle sets AutoHyphenate to false.
                settings.AutoHyphenate = !reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076394959))
            {
                settings.PageWidthTwips = reader.ReadPointsValue(state);
            }
            else if (name == StringTable2.Lookup(-2076408533))
            {
                settings.DrawingGridVerticalOrigin = reader.ReadPointsValue(state);
            }
            else if (name == StringTable2.Lookup(-2076408330))
            {
                settings.DoNotShadeFormData = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395346))
            {
                // Inverted, and it overrides the true default set before the loop. If the element
                // is absent the value stays true; if its toggle reads true the value becomes
                // false.
                settings.UseWordPerfectStyles = !reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408199))
            {
                settings.CharacterSpacingControl = SettingsValueMaps.ParseJustification(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076408165))
            {
                settings.StrictFirstAndLastChars = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395233))
            {
                // ReadLanguageText returns the text attribute, and an empty string when the
                // element has none. It can also set settings.StyleSheetData as a side effect.
                settings.TitleText = ReadLanguageText(reader, settings);
            }
            else if (name == StringTable2.Lookup(-2076408803))
            {
                // Shares ReadLanguageText with the branch above. If both elements carry a language
                // attribute, whichever of the two comes later in the part decides StyleSheetData.
                settings.NoLineBreaksBefore = ReadLanguageText(reader, settings);
            }
            else if (name == StringTable2.Lookup(-2076409054) || name == StringTable2.Lookup(-2076409007))
            {
                // Two element names share one reader. The element's own name is passed on so the
                // helper knows which child elements end its loop and whether to add the endnote
                // key offset. ShapeOptions is cast to PropertyMap for this call.
                ReadDocumentProperties(context, reader.GetLocalName(), (PropertyMap)settings.ShapeOptions);
            }
            else if (name == StringTable2.Lookup(-2076394699))
            {
                ReadCompatibility(reader, compatibility, context.GetParseState());
            }
            else if (name == StringTable2.Lookup(-2076394921))
            {
                // Variables are stored on the document itself, not on the settings object.
                ReadDocumentVariables(reader, document.GetVariables());
            }
            else if (name == StringTable2.Lookup(-2076408691))
            {
                // This element sits at the root level but writes into the compatibility options
                // object, next to the values that ReadCompatibility fills.
                compatibility.UICompat97To2003 = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395159))
            {
                ReadRevisionView(reader, settings);
            }
            else if (name == StringTable2.Lookup(-2076407938))
            {
                ReadThemeFontLanguages(reader, settings.ThemeFontLanguages);
            }
            else if (name == StringTable2.Lookup(-2076408650) ||
                     name == StringTable2.Lookup(-2076407878) ||
                     name == StringTable2.Lookup(-2076407890) ||
                     name == StringTable2.Lookup(-2076408797))
            {
                // These four element names are not parsed into any setting. Each is handed to
                // reader.FlushWarning instead.
                reader.FlushWarning();
            }
            else if (name == StringTable2.Lookup(-2076395470))
            {
                // Only the element's value string is kept, added with a null second argument.
                settings.EndnoteOptions.Add(reader.ReadValueString(), (string)null);
            }
            else if (name == StringTable2.Lookup(-2076407966))
            {
                ReadSchemaLibrary(reader, settings);
            }
            else if (name == StringTable2.Lookup(-2076408828))
            {
                settings.UseLegacyPunctuation = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076394676))
            {
                settings.UseLegacyNumbering = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076408609) || name == StringTable2.Lookup(-2076407914))
            {
                // Two element names feed the shape-defaults dictionary held on the context. The
                // context's collection is cast to IDictionary for VariableReader.
                VariableReader.ReadShapeDefaults(reader, (IDictionary<string, LayoutMetrics4>)context.ShapeDefaults);
            }
            else if (name == StringTable2.Lookup(-2076395257))
            {
                // Stored on the context rather than on the settings, where code that runs later
                // can read it.
                context.ClickAndTypeStyle = reader.ReadValueString();
            }
            else if (name == StringTable2.Lookup(-2076395217))
            {
                // Also kept on the context, separate from settings.DefaultTableStyle, which is set
                // by a different element and goes through relationship resolution.
                context.DefaultTableStyleName = reader.ReadValueString();
            }
            else if (name == StringTable2.Lookup(-2076408501))
            {
                settings.UseLegacyBorders = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395106))
            {
                settings.UpdateFields = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395133))
            {
                settings.UseLegacyEndnotes = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076394648))
            {
                // The parse state is flagged before the value is read, so the flag is set even
                // when the toggle reads false.
                state.SetUsesNewerFeatures(true);
                settings.ChartTrackingRefBased = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076394943))
            {
                // The same local name is accepted from two namespaces. The URI is compared with
                // the W15 namespace first and then the W14 one, each looked up in its strict or
                // transitional form depending on the current compatibility mode, and the result
                // decides which settings field receives the value.
                if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.W15Markup, state.GetCompatMode() == CompatMode.Strict))
                {
                    state.SetUsesNewerFeatures(true);
                    settings.DocumentIdW15 = reader.ReadValueString();
                }
                else if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.W14Markup, state.GetCompatMode() == CompatMode.Strict))
                {
                    state.SetUsesNewerFeatures(true);
                    settings.DocumentIdW14 = reader.ReadValueString();
                }
                else
                {
                    // A matching local name from any other namespace is skipped without a warning.
                    reader.SkipToEnd();
                }
            }
            else if (name == StringTable2.Lookup(-2076408187))
            {
                // Like the other newer-feature branches, this marks the parse state before reading
                // the value.
                state.SetUsesNewerFeatures(true);
                settings.DiscardImageEditingData = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076409183))
            {
                state.SetUsesNewerFeatures(true);
                settings.DefaultImageDpi = reader.ReadIntValue();
            }
            else if (name == StringTable2.Lookup(-2076394883))
            {
                // Layout settings are read by SettingsReader, which takes the reader and the
                // settings object directly.
                SettingsReader.ParseLayoutSettings(reader, settings);
            }
            else
            {
                // Skipping to the end of the element keeps the loop aligned on the next sibling;
                // it happens without a warning.
                reader.SkipToEnd();
            }
        }

        // Pairs with the OpenPart call at the top. It is reached only when a part was actually
        // opened.
        context.ClosePart();
    }

    /// <summary>
    /// Reads one element's attributes into a FlagSet. Each recognized attribute name sets one flag
    /// from its boolean value. A recognized attribute marks extended content on the given state,
    /// while an unknown one raises a warning instead.
    /// </summary>
    private static void ReadFlagSet(ReaderBase2 reader, FlagSet flags, ParseState3 state)
    {
        while (reader.HasAttributes())
        {
            // Reset for each attribute, so a single unknown attribute does not stop the marking
            // for the others.
            bool skipped = false;
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076394903))
            {
                flags.SetFlag1(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394797))
            {
                flags.SetFlag2(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394816))
            {
                flags.SetFlag4(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394100))
            {
                flags.SetFlag8(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394124))
            {
                flags.SetFlag32(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394839))
            {
                flags.SetFlag64(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394062))
            {
                flags.SetFlag128(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394200))
            {
                flags.SetFlag256(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394229))
            {
                flags.SetFlag512(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394763))
            {
                flags.SetFlag1024(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394165))
            {
                flags.SetFlag2048(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394873))
            {
                flags.SetFlag4096(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394080))
            {
                flags.SetFlag8192(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394088))
            {
                flags.SetFlag16384(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076394855))
            {
                flags.SetFlag32768(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076800189))
            {
                // This name is the one other helpers treat as the element's main value attribute.
                // Here it is accepted silently: it sets no flag, raises no warning and does not
                // mark extended content.
                skipped = true;
            }
            else
            {
                skipped = true;
                // The warning detail is the attribute's value, whereas ReadZoom and several other
                // helpers report the attribute's name.
                reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetValue());
            }

            // Extended content is marked once for every recognized flag attribute. On an element
            // with three flag attributes, MarkExtendedContent runs three times.
            if (!skipped)
            {
                state.MarkExtendedContent();
            }
        }
    }

    /// <summary>
    /// Returns the value attribute's text, or an empty string when that attribute is missing. A
    /// language attribute is turned into a LanguageId through IdentifierLookup.GetPrimaryCode and
    /// written to settings.StyleSheetData, and any other attribute raises a warning.
    /// </summary>
    private static string ReadLanguageText(ReaderBase2 reader, DocumentSettingsState settings)
    {
        string text = string.Empty;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076800189))
            {
                // If the attribute repeats, the last occurrence is the one returned.
                text = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076327480))
            {
                settings.StyleSheetData = (LanguageId)IdentifierLookup.GetPrimaryCode(reader.GetValue());
            }
            else
            {
                reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetValue());
            }
        }
        return text;
    }

    /// <summary>
    /// Reads the schema library container. Each matching child becomes one ShapeIdentity appended
    /// to settings.FootnoteOptions, in document order, and other children are skipped.
    /// </summary>
    private static void ReadSchemaLibrary(ReaderBase2 reader, DocumentSettingsState settings)
    {
        while (reader.ReadChild(StringTable2.Lookup(-2076407966)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076394040))
            {
                // Missing attributes stay null, and the entry is still built and added. A child
                // with no attributes at all therefore adds an identity whose four fields are all
                // null.
                string uri = null;
                string manifestLocation = null;
                string schemaLocation = null;
                string schemaLanguage = null;

                while (reader.HasAttributes())
                {
                    string name = reader.GetLocalName();
                    if (name == StringTable2.Lookup(-2076743479))
                    {
                        uri = reader.GetValue();
                    }
                    else if (name == StringTable2.Lookup(-2076393989))
                    {
                        manifestLocation = reader.GetValue();
                    }
                    else if (name == StringTable2.Lookup(-2076394004))
                    {
                        schemaLocation = reader.GetValue();
                    }
                    else if (name == StringTable2.Lookup(-2076394473))
                    {
                        schemaLanguage = reader.GetValue();
                    }
                    else
                    {
                        reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetValue());
                    }
                }

                ShapeIdentity schema = new ShapeIdentity(uri, manifestLocation, schemaLocation, schemaLanguage);
                settings.FootnoteOptions.Add(schema);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Reads the math-related children into the given options object through its setters. Enum-like
    /// values go through SettingsValueMaps or EnumStringConverter, and lengths go through
    /// ReadPointsValue with the parse state. Unknown children are skipped without a warning.
    /// </summary>
    private static void ReadMathProperties(ReaderBase2 reader, MathFormatOptions options, ParseState3 state)
    {
        while (reader.ReadChild(StringTable2.Lookup(-2076394694)))
        {
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076394438))
            {
                options.SetScriptType(SettingsValueMaps.ParseGlq(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076394413))
            {
                options.SetFractionType(SettingsValueMaps.ParseJxo(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076394397))
            {
                options.SetJustification(EnumStringConverter.ParseOfficeMathJustification(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076394357))
            {
                options.SetShowPlaceholder(reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076394363))
            {
                options.SetLeftMargin(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076394443))
            {
                // Both this setter and SetLimitType below parse their value with ParseNumeralForm.
                options.SetLimitLocation(EnumStringConverter.ParseNumeralForm(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076394313))
            {
                options.SetRowSpacing(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076394335))
            {
                options.SetColumnSpacing(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076394241))
            {
                // Stored as the raw string, with no mapping.
                options.SetArgumentSeparator(reader.ReadValueString());
            }
            else if (name == StringTable2.Lookup(-2076394285))
            {
                options.SetLimitType(EnumStringConverter.ParseNumeralForm(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076394464))
            {
                options.SetLeftSpacing(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076394337))
            {
                options.SetRightSpacing(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076394291))
            {
                options.SetColumnGap(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076394429))
            {
                options.SetIsHidden(reader.ReadToggle());
            }
            else if (name == StringTable2.Lookup(-2076394264))
            {
                options.SetMaxWidth(reader.ReadPointsValue(state));
            }
            else if (name == StringTable2.Lookup(-2076394381))
            {
                options.SetIsStretched(reader.ReadToggle());
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Reads the zoom attributes into the view options. The main value attribute maps to ZoomType
    /// through SettingsValueMaps, and the second recognized attribute is parsed into ZoomPercent
    /// using the reader's options. Any other attribute raises a minor formatting-loss warning
    /// naming that attribute.
    /// </summary>
    private static void ReadZoom(DocxReader reader, ViewOptions viewOptions)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076800189))
            {
                viewOptions.ZoomType = SettingsValueMaps.ParseZoomType(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076887727))
            {
                // ParseIntMeasure is static on ReaderBase2 and receives the reader's options
                // explicitly, rather than being called on the reader instance.
                viewOptions.ZoomPercent = ReaderBase2.ParseIntMeasure(reader.GetValue(), reader.GetOptions());
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Maps two attributes through SettingsValueMaps.ParseFlag into settings.TabStops and
    /// settings.GrammarProofState. Any other attribute raises a minor formatting-loss warning.
    /// </summary>
    private static void ReadProofState(ReaderBase2 reader, DocumentSettingsState settings)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076393697))
            {
                settings.TabStops = SettingsValueMaps.ParseFlag(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076393720))
            {
                settings.GrammarProofState = SettingsValueMaps.ParseFlag(reader.GetValue());
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// One attribute sets ReadOnlyRecommended. Every other attribute, including unknown ones, is
    /// passed to ReadPasswordAttribute, which decides whether to store it, ignore it or warn.
    /// </summary>
    private static void ReadWriteProtection(ReaderBase2 reader, DocumentSettingsState settings, ParseState3 state)
    {
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076393670))
            {
                settings.WriteProtection.ReadOnlyRecommended = reader.ValueBool();
            }
            else
            {
                ReadPasswordAttribute(reader, settings.WriteProtection.GetPasswordData(), state);
            }
        }
    }

    /// <summary>
    /// Reads protection type, formatting and enforcement through the protection setters. Any other
    /// attribute goes to ReadPasswordAttribute together with this object's own password data, which
    /// is separate from the write-protection data above.
    /// </summary>
    private static void ReadDocumentProtection(ReaderBase2 reader, ProtectionSettings protection, ParseState3 state)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076393688))
            {
                protection.SetProtectionType(SettingsValueMaps.ParseProtectionType(reader.GetValue()));
            }
            else if (name == StringTable2.Lookup(-2076325394))
            {
                protection.SetFormatting(reader.ValueBool());
            }
            else if (name == StringTable2.Lookup(-2076393691))
            {
                protection.SetEnforcement(reader.ValueBool());
            }
            else
            {
                ReadPasswordAttribute(reader, protection.GetPasswordData(), state);
            }
        }
    }

    /// <summary>
    /// Handles exactly one attribute per call and relies on the caller's attribute loop to move on.
    /// Three names are ignored outright. The rest come in pairs for algorithm, spin count, hash and
    /// salt: one name of each pair also marks extended content on the state. When both names of a
    /// pair appear, the later attribute overwrites the field.
    /// </summary>
    private static void ReadPasswordAttribute(ReaderBase2 reader, HyphenationOptions2 password, ParseState3 state)
    {
        string name = reader.GetLocalName();

        if (name == StringTable2.Lookup(-2076393653) ||
            name == StringTable2.Lookup(-2076393573) ||
            name == StringTable2.Lookup(-2076393599))
        {
            // Returning here means these three attributes raise no warning and set no field.
            return;
        }

        if (name == StringTable2.Lookup(-2076393613))
        {
            // Here the algorithm is read as a number, while the paired name below is mapped from a
            // name string by HyphenationOptions2.ParseAlgorithmName. Both end up in the same
            // AlgorithmId field.
            password.AlgorithmId = reader.ValueInt();
        }
        else if (name == StringTable2.Lookup(-2076393560))
        {
            state.MarkExtendedContent();
            password.AlgorithmId = HyphenationOptions2.ParseAlgorithmName(reader.GetValue());
        }
        else if (name == StringTable2.Lookup(-2076393508))
        {
            password.SpinCount = reader.ValueInt();
        }
        else if (name == StringTable2.Lookup(-2076393529))
        {
            state.MarkExtendedContent();
            password.SpinCount = reader.ValueInt();
        }
        else if (name == StringTable2.Lookup(-2076393961))
        {
            // The hash is base64-decoded. ReadBase64Value returns null and warns when decoding
            // yields zero bytes, so the field can end up null.
            password.HashValue = ReadBase64Value(reader);
        }
        else if (name == StringTable2.Lookup(-2076393481))
        {
            state.MarkExtendedContent();
            password.HashValue = ReadBase64Value(reader);
        }
        else if (name == StringTable2.Lookup(-2076393972))
        {
            password.SaltValue = ReadBase64Value(reader);
        }
        else if (name == StringTable2.Lookup(-2076393497))
        {
            state.MarkExtendedContent();
            password.SaltValue = ReadBase64Value(reader);
        }
        else
        {
            reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, reader.GetLocalName());
        }
    }

    /// <summary>
    /// Reads the compatibility container. Each recognized child sets one toggle on the options
    /// object. The compat-setting child is parsed by ReadCompatSetting, and unknown children are
    /// skipped without a warning.
    /// </summary>
    private static void ReadCompatibility(ReaderBase2 reader, CompatibilityOptions options, ParseState3 state)
    {
        while (reader.ReadChild(StringTable2.Lookup(-2076394699)))
        {
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076393927))
            {
                options.AdjustLineHeightInTable = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076393821))
            {
                options.AlignTablesRowByRow = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397253))
            {
                options.AllowSpaceOfSameStyleInTable = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397166))
            {
                options.ApplyBreakingRules = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397224))
            {
                options.AutofitToFirstFixedWidthCell = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076393783))
            {
                options.AutoSpaceLikeWord95 = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397539))
            {
                options.BalanceSingleByteDoubleByteWidth = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397383))
            {
                options.CachedColBalance = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397406))
            {
                options.ConvMailMergeEsc = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076393893))
            {
                options.DisplayHangulFixedWidth = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397365))
            {
                options.DoNotAutofitConstrainedTables = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397514))
            {
                options.DoNotBreakConstrainedForcedTable = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076393915))
            {
                options.DoNotBreakWrappedTables = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396797))
            {
                options.DoNotExpandShiftReturn = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396622))
            {
                options.DoNotLeaveBackslashAlone = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397027))
            {
                options.DoNotSnapToGridInCell = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396589))
            {
                options.DoNotSuppressIndentation = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397329))
            {
                options.DoNotSuppressParagraphBorders = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396919))
            {
                options.DoNotUseEastAsianBreakRules = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397489))
            {
                options.DoNotUseHTMLParagraphAutoSpacing = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397472))
            {
                options.DoNotUseIndentAsNumberingTabStop = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396548))
            {
                options.DoNotVertAlignCellWithSp = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396851))
            {
                options.DoNotVertAlignInTxbx = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396754))
            {
                options.DoNotWrapTextWithPunct = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396999))
            {
                options.FootnoteLayoutLikeWW8 = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396727))
            {
                options.ForgetLastTabAlignment = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396199))
            {
                options.GrowAutofit = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076393737))
            {
                options.LayoutRawTableWidth = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396822))
            {
                options.LayoutTableRowsApart = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396189))
            {
                options.LineWrapLikeWord6 = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396209))
            {
                options.MWSmallCaps = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396069))
            {
                options.NoColumnBalance = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397127))
            {
                options.NoExtraLineSpacing = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396519))
            {
                options.NoLeading = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396149))
            {
                options.NoSpaceRaiseLower = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396535))
            {
                options.NoTabHangInd = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396464))
            {
                options.PrintBodyTextBeforeHeader = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396432))
            {
                options.PrintColBlack = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397187))
            {
                options.SelectFldWithFirstOrLastChar = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397152))
            {
                options.ShapeLayoutLikeWW8 = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397105))
            {
                options.ShowBreaksInFrames = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396356))
            {
                options.SpaceForUL = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396265))
            {
                options.SpacingInWholePoints = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076393881))
            {
                options.SplitPgBreakAndParaMark = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396444))
            {
                options.SubFontBySize = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397019))
            {
                options.SuppressBottomSpacing = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396381))
            {
                options.SuppressSpacingAtTopOfPage = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396684))
            {
                options.SuppressSpBfAfterPgBrk = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397066))
            {
                options.SuppressTopSpacing = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396228))
            {
                options.SuppressTopSpacingWP = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396649))
            {
                options.SwapBordersFacingPgs = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396350))
            {
                options.TruncateFontHeightsLikeWP6 = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396482))
            {
                options.UlTrailSpace = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396991))
            {
                options.UnderlineTabInNumList = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396881))
            {
                options.UseAltKinsokuLineBreakRules = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076397283))
            {
                options.UseAnsiKerningPairs = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396163))
            {
                options.UseFELayout = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396947))
            {
                options.UseNormalStyleForList = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396109))
            {
                options.UsePrinterMetrics = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076395776))
            {
                options.UseSingleBorderforContiguousCells = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396319))
            {
                options.UseWord2002TableStyleRules = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076393855))
            {
                options.UseWord97LineBreakRules = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396083))
            {
                options.WPJustification = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396509))
            {
                options.WPSpaceWidth = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396041))
            {
                options.WrapTrailSpaces = reader.ReadToggle();
            }
            else if (name == StringTable2.Lookup(-2076396408))
            {
                // This element carries its data in attributes rather than a toggle, so it gets its
                // own reader.
                ReadCompatSetting(options, reader, state);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Collects three attributes, each defaulting to an empty string when missing, then records the
    /// triple. One particular setting name also updates the compatibility mode.
    /// </summary>
    private static void ReadCompatSetting(CompatibilityOptions options, ReaderBase2 reader, ParseState3 state)
    {
        string name = string.Empty;
        string uri = string.Empty;
        string value = string.Empty;

        while (reader.HasAttributes())
        {
            string attributeName = reader.GetLocalName();
            if (attributeName == StringTable2.Lookup(-2076914704))
            {
                name = reader.GetValue();
            }
            else if (attributeName == StringTable2.Lookup(-2076743479))
            {
                uri = reader.GetValue();
            }
            else if (attributeName == StringTable2.Lookup(-2076800189))
            {
                value = reader.GetValue();
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
            }
        }

        // Runs unconditionally once the attributes are read, so every compat-setting element marks
        // extended content, even one with no attributes.
        state.MarkExtendedContent();
        // When the name matches, the value is parsed into the compatibility mode. That setting is
        // still appended to the list below, so it appears in both places.
        if (name == StringTable2.Lookup(-2076783032))
        {
            options.SetCompatibilityMode(ParseState3.ParseCompatibilityMode(value));
        }
        // Appended in document order. A repeated name adds a second entry here rather than
        // replacing the first.
        options.GetCompatSettings().Add(new PartReference(name, uri, value));
    }

    /// <summary>
    /// Reads the variables container into the document's collection. Variable children supply a
    /// name and a value attribute, and a nested container with the same name is read recursively
    /// into the same collection. Other children are skipped.
    /// </summary>
    private static void ReadDocumentVariables(ReaderBase2 reader, VariableCollection variables)
    {
        while (reader.ReadChild(StringTable2.Lookup(-2076394921)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076395688))
            {
                string name = null;
                string value = null;
                while (reader.HasAttributes())
                {
                    string attributeName = reader.GetLocalName();
                    if (attributeName == StringTable2.Lookup(-2076914704))
                    {
                        name = reader.GetValue();
                    }
                    else if (attributeName == StringTable2.Lookup(-2076800189))
                    {
                        // The value passes through four Replace calls in sequence, where two
                        // source strings map to one replacement and two others map to a second
                        // one. Because the calls run in order, text produced by an earlier
                        // replacement can be matched by a later one.
                        value = reader.GetValue()
                            .Replace(StringTable2.Lookup(-2076992400), StringTable2.Lookup(-2076900927))
                            .Replace(StringTable2.Lookup(-2076992414), StringTable2.Lookup(-2076900927))
                            .Replace(StringTable2.Lookup(-2076395701), StringTable2.Lookup(-2076395707))
                            .Replace(StringTable2.Lookup(-2076395651), StringTable2.Lookup(-2076395707));
                    }
                    else
                    {
                        reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
                    }
                }

                // A variable without a name attribute is dropped. One with a name but no value
                // attribute is added with a null value.
                if (name != null)
                {
                    variables.Add(name, value);
                }
            }
            else if (reader.GetLocalName() == StringTable2.Lookup(-2076394921))
            {
                // The recursive call consumes the nested container's children and returns, after
                // which this loop continues with the outer container's next child.
                ReadDocumentVariables(reader, variables);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Maps five boolean attributes one-to-one onto settings.PrintFlagOne through PrintFlagFive.
    /// The attribute order in the code does not follow the flag numbering. Anything else raises a
    /// minor formatting-loss warning.
    /// </summary>
    private static void ReadRevisionView(ReaderBase2 reader, DocumentSettingsState settings)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076993839))
            {
                settings.PrintFlagTwo = reader.ValueBool();
            }
            else if (name == StringTable2.Lookup(-2076325394))
            {
                settings.PrintFlagFour = reader.ValueBool();
            }
            else if (name == StringTable2.Lookup(-2076395665))
            {
                settings.PrintFlagFive = reader.ValueBool();
            }
            else if (name == StringTable2.Lookup(-2076395630))
            {
                settings.PrintFlagThree = reader.ValueBool();
            }
            else if (name == StringTable2.Lookup(-2076395635))
            {
                settings.PrintFlagOne = reader.ValueBool();
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Reads the children of either of two note-properties elements into integer-keyed properties.
    /// The endnote element adds 100 to each key. For example, a number-style child stores under
    /// 2530 for footnotes and 2630 for endnotes, and position stores under 2500 or 2600. The reader
    /// comes from the context, not from a parameter.
    /// </summary>
    internal static void ReadDocumentProperties(ReaderContext context, string elementName, PropertyMap properties)
    {
        ReaderBase2 reader = context.GetCurrentReader();
        bool isEndnote = elementName == StringTable2.Lookup(-2076409007);
        int keyOffset = isEndnote ? 100 : 0;

        while (reader.ReadChild(elementName))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076769932))
            {
                // The two position parsers return different types, so the first branch is cast to
                // object to give the conditional expression a single type.
                properties.SetValue(2500 + keyOffset, isEndnote
                    ? (object)DocumentEnumMapper.ParseEndnotePosition(reader.ReadValueString())
                    : DocumentEnumMapper.ParseFootnotePosition(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076322747))
            {
                properties.SetValue(2530 + keyOffset, EnumStringConverter.ParseNumberStyle(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076395592))
            {
                // Stored as the plain integer, under 2520 or 2620.
                properties.SetValue(2520 + keyOffset, reader.ReadIntValue());
            }
            else if (name == StringTable2.Lookup(-2076395607))
            {
                properties.SetValue(2510 + keyOffset, DocumentEnumMapper.ParseFootnoteNumbering(reader.ReadValueString()));
            }
            else if (name == StringTable2.Lookup(-2076404528) || name == StringTable2.Lookup(-2076404543))
            {
                // Picks the footnotes or the endnotes relationship type from which of the two
                // local names matched, independent of the container element's own name.
                string relationshipType = reader.GetLocalName() == StringTable2.Lookup(-2076404528)
                    ? context.GetRelationshipTypes().FootnotesRelationship()
                    : context.GetRelationshipTypes().EndnotesRelationship();
                // A warning is raised when the current part has no related part of that type. The
                // element is flushed either way.
                if (context.FindRelatedPart(context.GetCurrentPart(), relationshipType) == null)
                {
                    context.Warn(WarningType.UnexpectedContent, WarningSource.Docx, StringTable2.Lookup(-2076395560));
                }
                reader.FlushWarning();
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Turns three attributes into LanguageId values through IdentifierLookup.GetPrimaryCode,
    /// stored as StyleProof, GrammarProof and SpellingProof on the given proofing state. The main
    /// value attribute feeds SpellingProof. Any other attribute raises a minor formatting-loss
    /// warning.
    /// </summary>
    private static void ReadThemeFontLanguages(ReaderBase2 reader, ProofingState languages)
    {
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076405833))
            {
                languages.StyleProof = (LanguageId)IdentifierLookup.GetPrimaryCode(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2077015649))
            {
                languages.GrammarProof = (LanguageId)IdentifierLookup.GetPrimaryCode(reader.GetValue());
            }
            else if (name == StringTable2.Lookup(-2076800189))
            {
                languages.SpellingProof = (LanguageId)IdentifierLookup.GetPrimaryCode(reader.GetValue());
            }
            else
            {
                reader.EmitWarning(WarningType.MinorFormattingLoss, WarningSource.Docx, reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Decodes the current attribute value from base64. When the result is empty, it raises a
    /// warning and returns null rather than an empty array, so callers store null in that case.
    /// </summary>
    private static byte[] ReadBase64Value(ReaderBase2 reader)
    {
        byte[] bytes = StringHelper.FromBase64(reader.GetValue());
        if (bytes.Length == 0)
        {
            reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.Docx, StringTable2.Lookup(-2076395537));
            return null;
        }
        return bytes;
    }
}

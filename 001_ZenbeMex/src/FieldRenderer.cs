/*
 * Writes document fields into markup as a node visitor walks the tree, calling VisitFieldStart,
 * VisitFieldSeparator and VisitFieldEnd in document order for each field's start, separator and
 * end nodes. At a start, the code text between the start and its own separator or end is collected
 * into mFieldCode, and a per-type Translate method writes the field's element. Some of these
 * elements (hyperlink, reference, sequence, TOC/index) are left open and closed by CloseFieldEnd,
 * so a field's start and end must run in that order. Nesting is tracked through the writer's page
 * count, used here as a counter of open fields: a start seen while it is above zero is skipped,
 * and IsFieldEndWithNestedFields skips nested ends. Per-field state (code text, merge prefix and
 * suffix, last SET bookmark, rendered flag) lives in fields and is overwritten by the next start
 * that collects code. Listed types with no translator only raise a data-loss warning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Markup;

/// <summary>
/// Holds a single set of per-field state shared by the three visit handlers, so it serves one field
/// at a time and nested fields are skipped rather than rendered with their own state.
/// </summary>
internal sealed class FieldRenderer
{
    /// <summary>
    /// Creates new instance of this class.
    /// </summary>
    internal FieldRenderer(OdtWriter writer, IdProvider idProvider, PageWriter pageWriter,
        InlineExporter inlineExporter, RevisionExporter revisionExporter, ShapeWriter shapeWriter)
    {
        mWriter = writer;
        mIdProvider = idProvider;
        mPageWriter = pageWriter;
        mInlineExporter = inlineExporter;
        mRevisionExporter = revisionExporter;
        mShapeWriter = shapeWriter;
        // Starts true so that CheckFieldAsRawText does not reject a separator before any start has
        // run HasMatchingFieldEnd.
        mInOutputNodeState = true;
    }

    /// <summary>
    /// Called when a field start is encountered in the document.
    /// </summary>
    internal VisitorAction VisitFieldStart(FieldChar fieldChar)
    {
        // Output is switched on at every field start; VisitFieldSeparator and VisitFieldEnd may
        // switch it off again.
        mWriter.SetOutputStarted(true);

        // Kept for TranslateFieldDate and TranslateFieldDocVariable, which read the field object
        // rather than its code text; it is set even for nested starts.
        mField = fieldChar.GetField();

        // Index entries count as rendered even when the start is skipped below as nested, which
        // affects IsNeedToCancelField at the matching end.
        if (fieldChar.FieldType == FieldType.FieldIndexEntry)
            mFieldRendered = true;

        // Nested fields are not written.
        if (mWriter.GetPageCount() > 0)
        {
            // A nested start raises the counter only for the types that the normal path of
            // VisitFieldEnd lowers it for; hyperlinks and TOC/index fields are left out.
            if (ShouldTrackTextDepth(fieldChar))
                mWriter.SetPageCount(mWriter.GetPageCount() + 1);

            // Nested starts produce no output and leave mFieldCode, the prefix and the suffix as
            // the enclosing field set them.
            return VisitorAction.SkipThisNode;
        }

        // Read by IsOutdatedField now and by CheckFieldAsRawText at the separator; false when the
        // field's end does not lie later in this paragraph.
        mInOutputNodeState = HasMatchingFieldEnd(fieldChar);

        // Fields treated as outdated get no markup of their own and return before the counter is
        // raised; the visitor still continues into the following nodes.
        if (IsOutdatedField(fieldChar))
        {
            mWriter.UpdateCurrentNode(fieldChar, null);
            return VisitorAction.Continue;
        }

        // Set here and cleared in VisitFieldEnd; while it is set, IsNeedToCancelField turns output
        // off at any field end.
        if (fieldChar.FieldType == FieldType.FieldMergeField)
            mWriter.SetHasPendingBreak(true);

        // The header flag stays on for the SET field's span and is cleared at its end, both in
        // VisitFieldEnd and again in CloseFieldEnd.
        if (fieldChar.FieldType == FieldType.FieldSet)
            mWriter.SetIsInHeader(true);

        // Markup is written only for standalone paragraphs or when the writer is not in top-level
        // mode; VisitFieldSeparator and VisitFieldEnd apply the same test, so opening and closing
        // markup stay paired.
        if (fieldChar.ParentParagraph.IsStandalone() || !mWriter.IsTopLevelMode())
        {
            // The drawing flag stays set until VisitFieldEnd clears it at the TOC/index end; the
            // hyperlink, PAGEREF and separator helpers change their behaviour while it is set.
            if (WordValueConverter.IsTocOrIndexField(fieldChar))
                mWriter.SetIsInDrawing(true);

            // Must run before either parse path, because every Translate method reads mFieldCode
            // or the merge prefix and suffix that it fills.
            ParseFieldCode(fieldChar);

            // Text mode writes plain inline content; ListLabel mode writes nothing for the field
            // start.
            if (mWriter.IsTextMode())
            {
                ParseFieldAsSimpleText(fieldChar);
            }
            else if (mWriter.GetSaveMode() != ExportMode.ListLabel)
            {
                // The revision scope wraps only the start markup and is closed right after it.
                mRevisionExporter.OpenRevisionScope(fieldChar);
                ParseFieldAsRawText(fieldChar);
                mRevisionExporter.CloseRevisionScope(fieldChar);
            }
        }

        // Every start that is neither nested nor outdated reaches this point, whether or not
        // markup was written.
        mWriter.UpdateCurrentNode(fieldChar, null);
        if (ShouldTrackTextDepth(fieldChar))
            mWriter.SetPageCount(mWriter.GetPageCount() + 1);

        return VisitorAction.Continue;
    }

    /// <summary>
    /// Dispatches the field to its translator. mFieldRendered is set first and cleared only in the
    /// default branch, so an untranslated field makes IsNeedToCancelField true at its end.
    /// </summary>
    private void ParseFieldAsRawText(FieldChar fieldChar)
    {
        mFieldRendered = true;

        // The IsFieldAsRawText helpers both test the type and, on a match, already write its
        // markup; the switch below only sees types that none of them claimed.
        if (IsFieldAsRawText(fieldChar))
            return;

        // Several of these translators (hyperlink, REF/PAGEREF, SEQ, TOC/index) leave an element
        // open that CloseFieldEnd closes at the field end.
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldAdvance:
                TranslateFieldAdvance();
                break;
            case FieldType.FieldRef:
            case FieldType.FieldPageRef:
                TranslateFieldRef(fieldChar);
                break;
            case FieldType.FieldTemplate:
                TranslateFieldTemplate();
                break;
            case FieldType.FieldFileName:
                TranslateFieldFileName();
                break;
            case FieldType.FieldPage:
                TranslateFieldPage();
                break;
            case FieldType.FieldSequence:
                TranslateFieldSequence();
                break;
            case FieldType.FieldHyperlink:
                TranslateFieldHyperlink();
                break;
            case FieldType.FieldSet:
                TranslateFieldSet();
                break;
            case FieldType.FieldDocProperty:
                TranslateFieldDocProperty();
                break;
            case FieldType.FieldIndex:
            case FieldType.FieldTOC:
                TranslateFieldIndex(fieldChar);
                break;
            case FieldType.FieldIndexEntry:
                TranslateFieldIndexEntry();
                break;
            case FieldType.FieldDocVariable:
                TranslateFieldDocVariable();
                break;
            default:
                {
                    // Types not matched above get a data-loss warning; those outside
                    // IsFieldWithResult's list also get a paragraph begun here, which
                    // IsFieldNeedToCloseTag then ends at the field end because they are not in
                    // IsWrittenField.
                    TranslateFieldDefault(fieldChar);

                    mFieldRendered = false;

                    if (!IsFieldWithResult(fieldChar.FieldType))
                        mInlineExporter.BeginParagraph();

                    break;
                }
        }
    }

    private bool IsFieldAsRawText(FieldChar fieldChar)
    {
        // Short-circuits, so at most one helper writes; the five type groups do not overlap.
        return IsFieldAsRawTextComment(fieldChar) || IsFieldAsRawTextTime(fieldChar) || IsFieldAsRawTextMergeField(fieldChar)
               || IsFieldAsRawTextFormField(fieldChar) || IsFieldAsRawTextPages(fieldChar);
    }

    /// <summary>
    /// The text input and the drop-down take their FormField from FieldStart.GetFormField, while
    /// the check box searches the following siblings with FindFormField.
    /// </summary>
    private bool IsFieldAsRawTextFormField(FieldChar fieldChar)
    {
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldFormTextInput:
                TranslateFieldFormTextInput(((FieldStart)fieldChar).GetFormField());
                break;
            case FieldType.FieldFormDropDown:
                TranslateFieldFormDropDown(((FieldStart)fieldChar).GetFormField());
                break;
            case FieldType.FieldFormCheckBox:
                TranslateFieldFormCheckBox(fieldChar);
                break;
            default:
                return false;
        }

        return true;
    }

    private bool IsFieldAsRawTextPages(FieldChar fieldChar)
    {
        // NUMPAGES and NUMWORDS share TranslateFieldNumberPages and differ only in the element
        // name.
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldNumPages:
                TranslateFieldNumberPages(StringTable.Get(1247329664));
                break;
            case FieldType.FieldNumWords:
                TranslateFieldNumberPages(StringTable.Get(1247329694));
                break;
            default:
                return false;
        }

        return true;
    }

    private bool IsFieldAsRawTextMergeField(FieldChar fieldChar)
    {
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldMergeRec:
                TranslateFieldMergeRec();
                break;
            case FieldType.FieldNext:
                TranslateFieldNext();
                break;
            case FieldType.FieldMergeField:
                TranslateFieldMergeField();
                break;
            default:
                return false;
        }

        return true;
    }

    private bool IsFieldAsRawTextTime(FieldChar fieldChar)
    {
        // All five date and time types share TranslateFieldDate and differ only in the element
        // name.
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldDate:
                TranslateFieldDate(StringTable.Get(1247329642));
                break;
            case FieldType.FieldTime:
                TranslateFieldDate(StringTable.Get(1247329626));
                break;
            case FieldType.FieldPrintDate:
                TranslateFieldDate(StringTable.Get(1247329610));
                break;
            case FieldType.FieldSaveDate:
                TranslateFieldDate(StringTable.Get(1247329596));
                break;
            case FieldType.FieldCreateDate:
                TranslateFieldDate(StringTable.Get(1247329567));
                break;
            default:
                return false;
        }

        return true;
    }

    private bool IsFieldAsRawTextComment(FieldChar fieldChar)
    {
        // Document-information fields: the first seven write a fixed text inside their element,
        // while title, author and last-saved-by write an empty one (see WriteInfoField).
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldRevisionNum:
                WriteInfoField(StringTable.Get(1247744607), false);
                break;
            case FieldType.FieldEditTime:
                WriteInfoField(StringTable.Get(1247745944), false);
                break;
            case FieldType.FieldKeyword:
                WriteInfoField(StringTable.Get(1247744581), false);
                break;
            case FieldType.FieldSubject:
                WriteInfoField(StringTable.Get(1247744553), false);
                break;
            case FieldType.FieldComments:
                WriteInfoField(StringTable.Get(1247744542), false);
                break;
            case FieldType.FieldUserInitials:
                WriteInfoField(StringTable.Get(1247744488), false);
                break;
            case FieldType.FieldUserName:
                WriteInfoField(StringTable.Get(1247744519), false);
                break;
            case FieldType.FieldTitle:
                TranslateFieldRevisionPerson(StringTable.Get(1247744434));
                break;
            case FieldType.FieldAuthor:
                TranslateFieldRevisionPerson(StringTable.Get(1247744469));
                break;
            case FieldType.FieldLastSavedBy:
                TranslateFieldRevisionPerson(StringTable.Get(1247744417));
                break;
            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Text-mode rendering: mFieldRendered is reset and then set by each branch below that applies,
    /// and more than one branch can apply to the same field.
    /// </summary>
    private void ParseFieldAsSimpleText(FieldChar fieldChar)
    {
        // TOC and index fields start a new paragraph before their content in text mode;
        // RestartParagraph does the same at their end.
        if (WordValueConverter.IsTocOrIndexField(fieldChar))
            mPageWriter.WriteParagraphWithFlags(fieldChar.ParentParagraph, false, false);

        mFieldRendered = false;

        if (fieldChar.FieldType == FieldType.FieldMergeField)
            WriteMergeFieldText(fieldChar);

        if (IsDateField(fieldChar.FieldType))
        {
            mFieldRendered = true;
            // Only the quoted part of the field code is written as the instructions.
            mPageWriter.WriteFieldInstructions(WordValueConverter.ExtractQuotedValue(mFieldCode));
        }

        if (fieldChar.FieldType == FieldType.FieldFormCheckBox)
            WriteCheckBoxShape();

        // Types outside IsFieldWithResult's list are written inline from the field character
        // itself.
        if (!IsFieldWithResult(fieldChar.FieldType))
        {
            mFieldRendered = true;
            mPageWriter.WriteInline(fieldChar);
        }
    }

    /// <summary>
    /// The shape writer gets new properties with a name and an incremented use count; then a simple
    /// element with a new id is written, the shape content follows, and the element is closed
    /// through the content writer.
    /// </summary>
    private void WriteCheckBoxShape()
    {
        mFieldRendered = true;

        ShapeProperties2 properties = new ShapeProperties2();
        properties.Name = StringTable.Get(1247104922);
        properties.UseCount++;

        mShapeWriter.SetState(properties);
        mPageWriter.WriteSimpleElement(mIdProvider.NewId(), StringTable.Get(1247600415));
        mShapeWriter.WriteShapeContent(false);
        mWriter.GetContentWriter().WriteEndElement(StringTable.Get(1247333815));
    }

    /// <summary>
    /// Writes the field character once for a non-empty prefix and once for a non-empty suffix;
    /// mFieldRendered is set even when neither exists.
    /// </summary>
    private void WriteMergeFieldText(FieldChar fieldChar)
    {
        mFieldRendered = true;

        if (StringHelper.HasValue(mFieldMergeFieldPrefix))
            mPageWriter.WriteInline(fieldChar);

        if (StringHelper.HasValue(mFieldMergeFieldSuffix))
            mPageWriter.WriteInline(fieldChar);
    }

    /// <summary>
    /// The property name is compared in lower case against two keys, which go to
    /// TranslateFieldNumberPages with their own element names; any other name becomes a
    /// user-property element that carries the name in its original case.
    /// </summary>
    private void TranslateFieldDocProperty()
    {
        string propertyName = WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247230763));
        string key = propertyName.ToLower();

        if (key == StringTable.Get(1247329542))
            TranslateFieldNumberPages(StringTable.Get(1247329490));
        else if (key == StringTable.Get(1247329525))
            TranslateFieldNumberPages(StringTable.Get(1247329471));
        else
            TranslateFieldUserProperty(propertyName);
    }

    private void TranslateFieldFileName()
    {
        // Self-contained element: the paragraph is begun and ended here, and the attribute value
        // comes from the field code through GetDirectionSuffix.
        mInlineExporter.BeginParagraph();
        mWriter.GetContentWriter().OpenElement(StringTable.Get(1247744156));
        mWriter.GetContentWriter().AddAttribute(StringTable.Get(1247329444), WordValueConverter.GetDirectionSuffix(mFieldCode));
        mWriter.GetContentWriter().WriteValue(StringTable.Get(1246938240));
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// Picks one of two data-loss messages by type group. The third group stays silent because its
    /// types are claimed by their own translators before this is reached, and any type not listed
    /// gets no warning.
    /// </summary>
    private void TranslateFieldDefault(FieldChar fieldChar)
    {
        string objectName = FieldRules.GetFieldTypeText(fieldChar.FieldType);
        switch (fieldChar.FieldType)
        {
            case FieldType.FieldNone:
            case FieldType.FieldCannotParse:
            case FieldType.FieldRefNoKeyword:
            case FieldType.FieldIf:
            case FieldType.FieldStyleRef:
            case FieldType.FieldRefDoc:
            case FieldType.FieldInfo:
            case FieldType.FieldNumChars:
            case FieldType.FieldFormula:
            case FieldType.FieldQuote:
            case FieldType.FieldAsk:
            case FieldType.FieldNextIf:
            case FieldType.FieldSkipIf:
            case FieldType.FieldDDE:
            case FieldType.FieldPrint:
            case FieldType.FieldEquation:
            case FieldType.FieldGoToButton:
            case FieldType.FieldMacroButton:
            case FieldType.FieldAutoNumOutline:
            case FieldType.FieldAutoNumLegal:
            case FieldType.FieldAutoNum:
            case FieldType.FieldLink:
            case FieldType.FieldSymbol:
            case FieldType.FieldUserAddress:
            case FieldType.FieldBarcode:
            case FieldType.FieldDocVariable:
            case FieldType.FieldSection:
            case FieldType.FieldSectionPages:
            case FieldType.FieldIncludePicture:
            case FieldType.FieldIncludeText:
            case FieldType.FieldFileSize:
            case FieldType.FieldNoteRef:
            case FieldType.FieldTOAEntry:
            case FieldType.FieldMergeSeq:
            case FieldType.FieldPrivate:
            case FieldType.FieldAutoText:
            case FieldType.FieldCompare:
            case FieldType.FieldListNum:
            case FieldType.FieldHtmlActiveX:
            case FieldType.FieldBidiOutline:
            case FieldType.FieldAddressBlock:
            case FieldType.FieldGreetingLine:
            case FieldType.FieldDisplayBarcode:
            case FieldType.FieldMergeBarcode:
                // Both warnings share one format string; only the second argument differs between
                // the two groups.
                mWriter.Warn(WarningType.DataLoss, string.Format(StringTable.Get(1247329417), objectName, StringTable.Get(1247329374)));
                break;
            case FieldType.FieldFootnoteRef:
            case FieldType.FieldTOCEntry:
            case FieldType.FieldInclude:
            case FieldType.FieldFillIn:
            case FieldType.FieldData:
            case FieldType.FieldDDEAuto:
            case FieldType.FieldGlossary:
            case FieldType.FieldImport:
            case FieldType.FieldEmbed:
            case FieldType.FieldTOA:
            case FieldType.FieldDatabase:
            case FieldType.FieldAddin:
            case FieldType.FieldOcx:
            case FieldType.FieldAutoTextList:
            case FieldType.FieldShape:
            case FieldType.FieldCitation:
            case FieldType.FieldBibliography:
                mWriter.Warn(WarningType.DataLoss, string.Format(StringTable.Get(1247329417), objectName, StringTable.Get(1247329345)));
                break;
            case FieldType.FieldRef:
            case FieldType.FieldIndexEntry:
            case FieldType.FieldSet:
            case FieldType.FieldIndex:
            case FieldType.FieldSequence:
            case FieldType.FieldTOC:
            case FieldType.FieldTitle:
            case FieldType.FieldSubject:
            case FieldType.FieldAuthor:
            case FieldType.FieldKeyword:
            case FieldType.FieldComments:
            case FieldType.FieldLastSavedBy:
            case FieldType.FieldCreateDate:
            case FieldType.FieldSaveDate:
            case FieldType.FieldPrintDate:
            case FieldType.FieldRevisionNum:
            case FieldType.FieldEditTime:
            case FieldType.FieldNumPages:
            case FieldType.FieldNumWords:
            case FieldType.FieldFileName:
            case FieldType.FieldTemplate:
            case FieldType.FieldDate:
            case FieldType.FieldTime:
            case FieldType.FieldPage:
            case FieldType.FieldPageRef:
            case FieldType.FieldNext:
            case FieldType.FieldMergeRec:
            case FieldType.FieldMergeField:
            case FieldType.FieldUserName:
            case FieldType.FieldUserInitials:
            case FieldType.FieldFormTextInput:
            case FieldType.FieldFormCheckBox:
            case FieldType.FieldFormDropDown:
            case FieldType.FieldAdvance:
            case FieldType.FieldDocProperty:
            case FieldType.FieldHyperlink:
                // These fields are written elsewhere.
                break;
        }
    }

    /// <summary>
    /// Removes two StringTable tokens from the field code, trims spaces and splits on ':'. Split
    /// always yields at least one part, so the first branch always runs. The attribute written last
    /// always takes the last level: one part goes straight to it; with two parts, part 0 goes to
    /// another attribute; with four parts 'a:b:c:d', 'a' and 'b' go to two other attributes and 'c'
    /// and 'd' are combined into it.
    /// </summary>
    private void TranslateFieldIndexEntry()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        string[] indexes = mFieldCode.Replace(StringTable.Get(1247231857), string.Empty).Replace(StringTable.Get(1247037905), string.Empty).Trim(new[] { ' ' }).Split(':');
        int indexLength = indexes.Length;

        writer.WriteStartElement(StringTable.Get(1247745615));

        if (indexLength > 0)
        {
            writer.WriteAttribute(indexLength == 1 ? StringTable.Get(1247329291) : StringTable.Get(1247329307), indexes[0]);

            if (indexLength > 1)
            {
                writer.WriteAttribute(indexLength == 2 ? StringTable.Get(1247329291) : StringTable.Get(1247327219), indexes[1]);

                if (indexLength > 2)
                {
                    int i;
                    string accumulator = indexes[2];
                    // Folds every part from index 3 onward into the accumulator, one StringTable
                    // format call per part.
                    for (i = 3; i < indexLength; i++)
                        accumulator = string.Format(StringTable.Get(1247188995), accumulator, indexes[i]);

                    writer.WriteAttribute(StringTable.Get(1247329291), accumulator);
                }
            }
        }

        writer.WriteEndElement(StringTable.Get(1247745615));
    }

    /// <summary>
    /// Opens a TOC or index block. If the field is not first in its paragraph, the open paragraph
    /// element is closed first so that the block does not sit inside it. The body element stays
    /// open for the field's content until CloseFieldIndex runs at the field end.
    /// </summary>
    private void TranslateFieldIndex(FieldChar fieldChar)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        Paragraph paragraph = fieldChar.ParentParagraph;
        string paragraphRole = mWriter.GetParagraphRole(paragraph);
        // Advances the provider's index counter once per TOC or index block.
        mIdProvider.NextIndex();

        string elementName = StringTable.Get(1247327203);
        if (fieldChar.FieldType == FieldType.FieldIndex)
            elementName = StringTable.Get(1247327183);

        if (!fieldChar.IsFirstInParagraph())
            writer.WriteEndElement(paragraphRole);

        writer.WriteStartElement(elementName);
        TranslateFieldTocIndex(fieldChar, elementName);
        writer.WriteStartElement(StringTable.Get(1247327145));

        mWriter.WriteParagraphStyle(paragraph, paragraphRole);
    }

    /// <summary>
    /// Writes the source element. The value extracted from the field code is stripped of quotes and
    /// split on '-', and only the part after the first '-' is used as the level count: '1-3' gives
    /// 3 templates, which for a TOC use style identifiers 19, 20 and 21. Without a '-' the count
    /// stays 9.
    /// </summary>
    private void TranslateFieldTocIndex(FieldChar fieldChar, string elementName)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        string sourceName = string.Format(StringTable.Get(1247337823), elementName);
        string templateName = string.Format(StringTable.Get(1247337806), elementName);
        string[] switches = WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247024185)).Trim('"').Split('-');
        int tocLevelCount = 9;
        // Style identifiers of the first TOC level and of the first index level.
        int styleBase = fieldChar.FieldType == FieldType.FieldTOC ? 19 : 10;
        writer.WriteStartElement(sourceName);

        if (switches.Length > 1)
        {
            // The count attribute is written as the raw text here and as the number in the default
            // branch.
            writer.WriteAttribute(StringTable.Get(1247327123), switches[1]);
            tocLevelCount = FormatHelper.ParseInt(switches[1]);
        }
        else
            writer.WriteAttribute(StringTable.Get(1247327123), tocLevelCount);

        writer.WriteEmptyElement(StringTable.Get(1247327098));

        for (int i = 0; i < tocLevelCount; i++)
            TranslateFieldTocIndexElement(templateName, i, styleBase);

        writer.WriteEndElement(sourceName);
    }

    /// <summary>
    /// Writes the template for one level: the level attribute is iteration + 1 and the style is the
    /// document style at styleBase + iteration, so index level 0 uses identifier 10 and TOC
    /// iteration 8 uses 27. The remaining children are fixed.
    /// </summary>
    private void TranslateFieldTocIndexElement(string templateName, int iteration, int styleBase)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        writer.WriteStartElement(templateName);
        writer.WriteAttribute(StringTable.Get(1247327123), iteration + 1);
        writer.WriteAttribute(StringTable.Get(1247327066), DocumentCodeTables.StyleToIdentifier(mWriter.GetDocument().Styles[(StyleIdentifier)(styleBase + iteration)]));
        writer.WriteEmptyElement(StringTable.Get(1247327052));
        writer.WriteEmptyElement(StringTable.Get(1247327021));
        writer.WriteStartElement(StringTable.Get(1247326985));
        writer.WriteAttribute(StringTable.Get(1247326953), StringTable.Get(1247259727));
        writer.WriteAttribute(StringTable.Get(1247326936), StringTable.Get(1247084107));
        writer.WriteEndElement(StringTable.Get(1247326985));
        writer.WriteEmptyElement(StringTable.Get(1247326912));
        writer.WriteEndElement(templateName);
    }

    /// <summary>
    /// Counterpart of TranslateFieldIndex at the field end: closes the paragraph if the end is not
    /// first in it, then closes the body element and the block element opened there, and writes the
    /// paragraph style again.
    /// </summary>
    private void CloseFieldIndex(FieldChar fieldChar)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        Paragraph paragraph = fieldChar.ParentParagraph;
        string paragraphRole = mWriter.GetParagraphRole(paragraph);

        if (!fieldChar.IsFirstInParagraph())
            writer.WriteEndElement(paragraphRole);

        writer.WriteEndElement(StringTable.Get(1247327145));
        // The unnamed close ends the TOC or index element, whose name depends on the field type.
        writer.WriteEndElement();

        mWriter.WriteParagraphStyle(paragraph, paragraphRole);
    }

    /// <summary>
    /// Opens a reference element that EndRefField closes at the field end. When this field directly
    /// follows the end of a SET field for the same bookmark, nothing is written, and
    /// mRefAlreadyOutput makes EndRefField and ShouldCloseFieldSeparator skip as well.
    /// </summary>
    private void TranslateFieldRef(FieldChar fieldChar)
    {
        string refID = GetCurrentRef();
        FieldEnd fieldEnd = fieldChar.PreviousSibling as FieldEnd;

        // mCurrentRef is the bookmark that TranslateFieldSet wrote last, so a SET for 'x' followed
        // immediately by a REF to 'x' takes this branch.
        if (fieldEnd != null && fieldEnd.FieldType == FieldType.FieldSet && refID == mCurrentRef)
        {
            mRefAlreadyOutput = true;
            return;
        }

        mRefAlreadyOutput = false;

        MarkupWriter writer = mWriter.GetContentWriter();
        writer.OpenElement(StringTable.Get(1247745403));

        // PAGEREF gets one fixed attribute value; other references get a second value when the
        // field code contains a particular token, otherwise a third.
        if (fieldChar.FieldType == FieldType.FieldPageRef)
            writer.AddAttribute(StringTable.Get(1247745379), StringTable.Get(1247259847));
        else if (mFieldCode.IndexOf(StringTable.Get(1247326885), StringComparison.Ordinal) != -1)
            writer.AddAttribute(StringTable.Get(1247745379), StringTable.Get(1247103195));
        else
            writer.AddAttribute(StringTable.Get(1247745379), StringTable.Get(1247207609));

        writer.SetAttribute(StringTable.Get(1247326867), refID);
    }

    /// <summary>
    /// Combines the text of the nodes after the separator into one string with a StringTable format
    /// and writes it as text. VisitFieldSeparator passes the separator's own type, so the loop
    /// stops at the first FieldEnd it meets or when GetNextNode returns null.
    /// </summary>
    private void WriteFieldResult(FieldChar fieldChar, FieldType fieldType)
    {
        Node currentNode = fieldChar.NextSibling;
        string result = string.Empty;

        while (currentNode != null && !(currentNode is FieldEnd && fieldType == fieldChar.FieldType))
        {
            result = string.Format(StringTable.Get(1247028110), result, currentNode.GetText());
            currentNode = currentNode.GetNextNode();
        }

        mWriter.GetContentWriter().WriteText(result);
    }

    /// <summary>
    /// Resets and refills the per-field code state; the prefix and suffix stay empty for every type
    /// except MERGEFIELD, which WriteMergeFieldText, TranslateFieldMergeField and CloseFieldEnd
    /// depend on.
    /// </summary>
    private void ParseFieldCode(FieldChar fieldChar)
    {
        mFieldMergeFieldPrefix = string.Empty;
        mFieldMergeFieldSuffix = string.Empty;
        mFieldCode = string.Empty;

        CollectFieldCode(fieldChar);

        if (fieldChar.FieldType == FieldType.FieldMergeField)
        {
            mFieldMergeFieldPrefix = WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247189111)).Trim('"');
            mFieldMergeFieldSuffix = WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247189112)).Trim('"');
        }
    }

    /// <summary>
    /// Appends the text of the top-level siblings between the field start and its own separator or
    /// end. depth counts nested field starts, whose contents are skipped, and whitespace-only nodes
    /// are dropped: siblings 'A', ' ', [start, 'x', end], 'B', separator give 'AB'. The text that
    /// is kept is appended untrimmed.
    /// </summary>
    private void CollectFieldCode(FieldChar fieldChar)
    {
        int depth = 0;
        for (Node node = fieldChar.NextSibling; IsInsideFieldCode(node, depth); node = node.NextSibling)
        {
            if (node.NodeType == NodeType.FieldStart)
            {
                depth++;
                continue;
            }

            if (node.NodeType == NodeType.FieldEnd)
            {
                depth--;
                continue;
            }

            if (IsFieldCodeText(depth, node))
                mFieldCode += node.GetText();
        }
    }

    private static bool IsInsideFieldCode(Node node, int depth)
    {
        // Keeps walking while nodes remain and the node is neither a separator nor an end, or
        // while inside a nested field, so a nested field's own separator and end do not stop the
        // walk.
        return node != null && (node.NodeType != NodeType.FieldSeparator && node.NodeType != NodeType.FieldEnd || depth != 0);
    }

    private static bool IsFieldCodeText(int depth, Node node)
    {
        // Text counts only at depth zero, never from a separator, and only when it is not blank
        // after trimming spaces.
        return depth == 0 && node.NodeType != NodeType.FieldSeparator && StringHelper.HasValue(node.GetText().Trim(' '));
    }

    private void TranslateFieldTemplate()
    {
        // Chooses between two names by whether a token occurs in the field code, then writes the
        // result as an empty info field.
        string templateFullName = mFieldCode.IndexOf(StringTable.Get(1247239777), StringComparison.Ordinal) == -1
            ? StringTable.Get(1247761463)
            : StringTable.Get(1247761438);

        WriteInfoField(string.Format(StringTable.Get(1247326855), templateFullName), true);
    }

    /// <summary>
    /// The prefix is exported as a run before the element, with output-started switched off during
    /// that export and back on afterwards; CloseFieldEnd exports the suffix after the field end.
    /// The element carries the field name both as an attribute and in formatted text.
    /// </summary>
    private void TranslateFieldMergeField()
    {
        string fieldName = WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247230365)).Trim('"').Trim(' ');
        MarkupWriter writer = mWriter.GetContentWriter();

        if (StringHelper.HasValue(mFieldMergeFieldPrefix))
        {
            mWriter.SetOutputStarted(false);
            mInlineExporter.ExportInline(new Run(mWriter.GetDocument(), mFieldMergeFieldPrefix));
            mWriter.SetOutputStarted(true);
        }

        mInlineExporter.BeginParagraph();
        writer.OpenElement(StringTable.Get(1247746008));
        writer.AddAttribute(StringTable.Get(1247326803), fieldName);

        TranslateGenericField();
        mWriter.GetContentWriter().WriteText(string.Format(StringTable.Get(1246938450), fieldName));
        writer.CloseElement(StringTable.Get(1247746008));
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// No paragraph is begun or ended for NEXT; IsFieldWithResult lists it, so CloseFieldEnd does
    /// not end one either.
    /// </summary>
    private void TranslateFieldNext()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        writer.OpenElement(StringTable.Get(1247744003));
        TranslateGenericField();
        writer.CloseElement(StringTable.Get(1247744003));
    }

    /// <summary>
    /// Same shape as TranslateFieldNext with a different element name; MERGEREC is also in
    /// IsFieldWithResult's list.
    /// </summary>
    private void TranslateFieldMergeRec()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        writer.OpenElement(StringTable.Get(1247744034));
        TranslateGenericField();
        writer.CloseElement(StringTable.Get(1247744034));
    }

    /// <summary>
    /// Adds the attributes shared by the merge-related elements. The first one is left out when
    /// math is suppressed or the writer is inside a footnote, and SetAttribute comes after the
    /// AddAttribute calls.
    /// </summary>
    private void TranslateGenericField()
    {
        MarkupWriter writer = mWriter.GetContentWriter();

        if (!mWriter.GetSuppressMath() && !mWriter.GetIsInFootnote())
            writer.AddAttribute(StringTable.Get(1247326788), string.Empty);

        writer.AddAttribute(StringTable.Get(1247326755), string.Empty);
        writer.SetAttribute(StringTable.Get(1247326741), StringTable.Get(1247037764));
    }

    /// <summary>
    /// Handles the end of a field.
    /// </summary>
    internal VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
    {
        MarkupWriter writer = mWriter.GetContentWriter();

        // At a field end, output is switched off when the counter is at most one, when nothing was
        // rendered for the field, or while a MERGEFIELD is open.
        if (IsNeedToCancelField())
            mWriter.SetOutputStarted(false);

        // Nested ends lower the counter and produce nothing; TOC and index ends never take this
        // path.
        if (IsFieldEndWithNestedFields(fieldEnd))
        {
            mWriter.SetPageCount(mWriter.GetPageCount() - 1);
            return VisitorAction.SkipThisNode;
        }

        FieldType savedFieldType = fieldEnd.FieldType;

        if (savedFieldType == FieldType.FieldSet)
            mWriter.SetIsInHeader(false);

        // Passes the end through without markup in Styles mode, inside a smart tag, or when no
        // start of the same type precedes it in the paragraph (TOC/index excepted), which are the
        // end-side counterparts of IsOutdatedField's tests; the counter is not lowered on this
        // path.
        if (ShouldCloseFieldEndWithNestedFields(fieldEnd))
        {
            mWriter.UpdateCurrentNode(fieldEnd, null);
            return VisitorAction.Continue;
        }

        // Same placement test as in VisitFieldStart; in text or ListLabel mode only TOC/index ends
        // write anything, a new paragraph.
        if (fieldEnd.ParentParagraph.IsStandalone() || !mWriter.IsTopLevelMode())
        {
            if (!mWriter.IsTextMode() && mWriter.GetSaveMode() != ExportMode.ListLabel)
            {
                mRevisionExporter.OpenRevisionScope(fieldEnd);
                CloseFieldEnd(fieldEnd, writer);
                mRevisionExporter.CloseRevisionScope(fieldEnd);
            }
            else
                RestartParagraph(fieldEnd);
        }

        mWriter.UpdateCurrentNode(fieldEnd, null);
        if (savedFieldType == FieldType.FieldMergeField)
            mWriter.SetHasPendingBreak(false);

        // Lowered for the same types that VisitFieldStart raised it for.
        if (savedFieldType != FieldType.FieldHyperlink && !WordValueConverter.IsTocOrIndexField(fieldEnd))
            mWriter.SetPageCount(mWriter.GetPageCount() - 1);

        // Clears the text-box flag that VisitFieldSeparator set for PAGEREF.
        if (savedFieldType == FieldType.FieldPageRef)
            mWriter.SetIsInTextBox(false);

        // Clears the drawing flag set at the TOC/index start.
        if (WordValueConverter.IsTocOrIndexField(fieldEnd))
            mWriter.SetIsInDrawing(false);

        return VisitorAction.Continue;
    }

    private void RestartParagraph(FieldEnd fieldEnd)
    {
        if (WordValueConverter.IsTocOrIndexField(fieldEnd))
            mPageWriter.WriteParagraphWithFlags(fieldEnd.ParentParagraph, false, false);
    }

    /// <summary>
    /// Closes what the start's translator left open, by type: the hyperlink (only when its URL
    /// resolves, as at the start), the reference, the sequence and the TOC/index block. It then
    /// ends the paragraph when IsFieldNeedToCloseTag is true and finally exports the MERGEFIELD
    /// suffix as a run. All checks read mFieldCode as it was collected at the start.
    /// </summary>
    private void CloseFieldEnd(FieldEnd fieldEnd, MarkupWriter writer)
    {
        if (fieldEnd.FieldType == FieldType.FieldHyperlink && WordValueConverter.ResolveRelativePath(mFieldCode, mWriter.GetDocument().GetBasePath(), false) != null)
            writer.CloseElement(StringTable.Get(1247326719));

        if (fieldEnd.FieldType == FieldType.FieldPageRef || fieldEnd.FieldType == FieldType.FieldRef)
            EndRefField();

        if (fieldEnd.FieldType == FieldType.FieldSequence)
            writer.CloseElement(StringTable.Get(1247745773));

        if (fieldEnd.FieldType == FieldType.FieldSet)
            mWriter.SetIsInHeader(false);

        if (fieldEnd.FieldType == FieldType.FieldTOC || fieldEnd.FieldType == FieldType.FieldIndex)
            CloseFieldIndex(fieldEnd);

        if (IsFieldNeedToCloseTag(fieldEnd))
            mInlineExporter.EndParagraph();

        if (StringHelper.HasValue(mFieldMergeFieldSuffix))
            mInlineExporter.ExportInline(new Run(mWriter.GetDocument(), mFieldMergeFieldSuffix));
    }

    /// <summary>
    /// True for types not in IsWrittenField, with a hyperlink counted only when its URL resolves:
    /// SEQ is not listed, so the paragraph begun in TranslateFieldSequence ends here, while a
    /// hyperlink inside a drawing counts as written, matching TranslateFieldHyperlink beginning no
    /// paragraph there.
    /// </summary>
    private bool IsFieldNeedToCloseTag(FieldEnd fieldEnd)
    {
        string url = WordValueConverter.ResolveRelativePath(mFieldCode, mWriter.GetDocument().GetBasePath(), false);
        return !IsWrittenField(fieldEnd.FieldType) && (url != null || fieldEnd.FieldType != FieldType.FieldHyperlink);
    }

    /// <summary>
    /// Closes the reference element from TranslateFieldRef, unless that call wrote nothing because
    /// the SET field had already output the bookmark; the flag is reset only after an actual close.
    /// </summary>
    private void EndRefField()
    {
        if (CheckRefEndField())
            return;

        mWriter.GetContentWriter().CloseElement(StringTable.Get(1247745403));
        mRefAlreadyOutput = false;
    }

    private bool CheckRefEndField()
    {
        return GetCurrentRef() == mCurrentRef && mRefAlreadyOutput;
    }

    private bool IsNeedToCancelField()
    {
        return mWriter.GetPageCount() <= 1 || !mFieldRendered || mWriter.GetHasPendingBreak();
    }

    /// <summary>
    /// The counter already includes this field, so a value above one means an enclosing field is
    /// open; hyperlinks are not counted at their start, so for them any positive value means they
    /// are nested.
    /// </summary>
    private bool IsFieldEndWithNestedFields(FieldEnd fieldEnd)
    {
        return !WordValueConverter.IsTocOrIndexField(fieldEnd) &&
            (mWriter.GetPageCount() > 1 || fieldEnd.FieldType == FieldType.FieldHyperlink && mWriter.GetPageCount() > 0);
    }

    /// <summary>
    /// Returns true when the end should be passed through without markup.
    /// </summary>
    private bool ShouldCloseFieldEndWithNestedFields(FieldEnd fieldEnd)
    {
        if (mWriter.GetSaveMode() != ExportMode.Styles)
        {
            if (HasMatchingFieldStart(fieldEnd) || WordValueConverter.IsTocOrIndexField(fieldEnd))
                return fieldEnd.ParentNode is SmartTag;
        }

        return true;
    }

    /// <summary>
    /// Handles the separator between the field code and the field result.
    /// </summary>
    internal VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
    {
        // Together the first two tests require the counter to be exactly two, that is, one field
        // open inside another; the separator is then skipped unless a drawing is open.
        if (mWriter.GetPageCount() > 1 && !mWriter.GetIsInDrawing() && mWriter.GetPageCount() == 2)
            return VisitorAction.SkipThisNode;

        // No separator markup in Styles mode, or for non-standalone paragraphs in top-level mode.
        if (mWriter.GetSaveMode() == ExportMode.Styles || !fieldSeparator.ParentParagraph.IsStandalone() && mWriter.IsTopLevelMode())
            return VisitorAction.Continue;

        // Cleared again when the PAGEREF end is visited.
        if (fieldSeparator.FieldType == FieldType.FieldPageRef)
            mWriter.SetIsInTextBox(true);

        // Output continues into the field result only for the types CheckFieldAsRawText accepts,
        // and only if the field's end was found in its paragraph.
        mWriter.SetOutputStarted(CheckFieldAsRawText(fieldSeparator.FieldType));

        // REF and PAGEREF results (unless already output with the SET field) and SEQ results are
        // written here as text, outside a drawing only.
        if (ShouldCloseFieldSeparator(fieldSeparator))
            WriteFieldResult(fieldSeparator, fieldSeparator.FieldType);

        mWriter.UpdateCurrentNode(fieldSeparator, null);

        // Closes the revision scope for the separator under the same placement and mode tests that
        // VisitFieldStart uses around the start markup.
        if (fieldSeparator.ParentParagraph.IsStandalone() || !mWriter.IsTopLevelMode())
        {
            if (!mWriter.IsTextMode() && mWriter.GetSaveMode() != ExportMode.ListLabel)
                mRevisionExporter.CloseRevisionScope(fieldSeparator);
        }

        return VisitorAction.Continue;
    }

    private bool ShouldCloseFieldSeparator(FieldSeparator fieldSeparator)
    {
        if (IsFieldSeparatorTypeRefAndPageRef(fieldSeparator.FieldType) && !CheckRefEndField() ||
            fieldSeparator.FieldType == FieldType.FieldSequence)
        {
            if (!mWriter.IsTextMode() && mWriter.GetSaveMode() != ExportMode.ListLabel)
                return !mWriter.GetIsInDrawing();
        }

        return false;
    }

    private static bool IsFieldSeparatorTypeRefAndPageRef(FieldType fieldType)
    {
        return FieldType.FieldRef == fieldType || FieldType.FieldPageRef == fieldType;
    }

    /// <summary>
    /// Scans the later siblings in the start's paragraph. depth rises at each later start and falls
    /// after each end, so an end of the same type matches only once every start in between has
    /// closed: for start A, start B, end B, end A, end B is seen at depth 1 and end A at depth 0,
    /// giving true. Reaching the paragraph's end returns false, as does meeting a start for which
    /// Matches holds.
    /// </summary>
    private static bool HasMatchingFieldEnd(FieldChar fieldChar)
    {
        Paragraph paragraph = fieldChar.ParentParagraph;
        int index = paragraph.GetChildNodes(NodeType.Any, false).IndexOf(fieldChar);
        int depth = 0;

        for (int i = index + 1; i < paragraph.GetChildNodes(NodeType.Any, false).Count; i++)
        {
            Node node = paragraph.GetChildNodes(NodeType.Any, false)[i];

            if (node.NodeType == NodeType.FieldStart)
                depth++;

            if (node.NodeType == NodeType.FieldStart && node.Matches(fieldChar))
                return false;

            if (IsMatchingFieldEnd(fieldChar, node, depth))
                return true;

            if (node.NodeType == NodeType.FieldEnd)
                depth--;
        }

        return false;
    }

    private static bool IsMatchingFieldEnd(FieldChar fieldChar, Node node, int depth)
    {
        return node.NodeType == NodeType.FieldEnd && ((FieldEnd)node).FieldType == fieldChar.FieldType && depth == 0;
    }

    /// <summary>
    /// Backward counterpart of HasMatchingFieldEnd: ends raise depth, starts lower it, and a start
    /// of the same type at depth zero matches.
    /// </summary>
    private static bool HasMatchingFieldStart(FieldChar fieldChar)
    {
        Paragraph paragraph = fieldChar.ParentParagraph;
        int index = paragraph.GetChildNodes(NodeType.Any, false).IndexOf(fieldChar);
        int depth = 0;

        for (int i = index - 1; i >= 0; i--)
        {
            Node node = paragraph.GetChildNodes(NodeType.Any, false)[i];

            if (node.NodeType == NodeType.FieldEnd)
                depth++;

            if (node.NodeType == NodeType.FieldEnd && node.Matches(fieldChar))
                return false;

            if (IsMatchingFieldStart(fieldChar, node, depth))
                return true;

            if (node.NodeType == NodeType.FieldStart)
                depth--;
        }

        return false;
    }

    private static bool IsMatchingFieldStart(FieldChar fieldChar, Node node, int depth)
    {
        return node.NodeType == NodeType.FieldStart && ((FieldStart)node).FieldType == fieldChar.FieldType && depth == 0;
    }

    /// <summary>
    /// Writes the bookmark element with the name and value taken from the field code, then stores
    /// the name in mCurrentRef so that a REF directly after this field's end can be skipped by
    /// TranslateFieldRef.
    /// </summary>
    private void TranslateFieldSet()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        string bookmarkName = WordValueConverter.ExtractFileNameArgument(mFieldCode);

        mInlineExporter.BeginParagraph();
        writer.OpenElement(StringTable.Get(1247745246));
        writer.AddAttribute(StringTable.Get(1247330850), bookmarkName);
        writer.SetAttribute(StringTable.Get(1247326698), StringTable.Get(1247194372));
        writer.WriteText(WordValueConverter.ExtractFieldArgument(mFieldCode, bookmarkName));
        writer.CloseElement(StringTable.Get(1247745246));
        mInlineExporter.EndParagraph();

        mCurrentRef = bookmarkName;
    }

    /// <summary>
    /// A null form field writes nothing. The result text is split into whitespace and
    /// non-whitespace runs, and whitespace runs go through WriteSpaces, whose output depends on
    /// whether the run is first or last.
    /// </summary>
    private void TranslateFieldFormTextInput(FormField formField)
    {
        if (formField == null)
            return;

        MarkupWriter writer = mWriter.GetContentWriter();
        mInlineExporter.BeginParagraph();
        writer.OpenElement(StringTable.Get(1247326674));
        writer.SetAttribute(StringTable.Get(1247744542), formField.GetStatus().ToText());

        List<string> parts = SplitByWhiteSpace(formField.Result);
        for (int i = 0; i < parts.Count; i++)
        {
            string part = parts[i];
            if (StringHelper.IsWhiteSpace(part))
                WriteSpaces(part.Length, i == 0, i == parts.Count - 1);
            else
                writer.WriteText(part);
        }

        writer.CloseElement(StringTable.Get(1247326674));
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// Splits text into maximal runs of whitespace and non-whitespace: 'a  b' gives 'a', '  ', 'b',
    /// and ' x' gives ' ', 'x'. Empty text gives no parts, and joining the parts reproduces the
    /// input.
    /// </summary>
    private static List<string> SplitByWhiteSpace(string text)
    {
        List<string> parts = new List<string>();
        if (text.Length == 0)
            return parts;

        StringBuilder part = new StringBuilder();
        part.Append(text[0]);

        for (int i = 1; i < text.Length; i++)
        {
            char current = text[i];
            char previous = text[i - 1];

            // A new part starts wherever whitespace and non-whitespace meet.
            if (char.IsWhiteSpace(current) != char.IsWhiteSpace(previous))
            {
                parts.Add(part.ToString());
                part.Length = 0;
            }

            part.Append(current);
        }

        if (part.Length > 0)
            parts.Add(part.ToString());

        return parts;
    }

    /// <summary>
    /// Only the run's length is used, not its characters. A single-character run becomes the fixed
    /// text in the middle and the empty element at either end. Longer runs at the start become one
    /// element with a count attribute; elsewhere they become the fixed text plus an element
    /// counting one fewer, so a run of 3 in the middle or at the end gives the text and an element
    /// carrying 2.
    /// </summary>
    private void WriteSpaces(int count, bool isFirst, bool isLast)
    {
        if (count <= 0)
            return;

        MarkupWriter writer = mWriter.GetContentWriter();

        if (count == 1)
        {
            if (isFirst || isLast)
            {
                writer.WriteEmptyElement(StringTable.Get(1247340850));
                return;
            }

            writer.WriteText(StringTable.Get(1247032340));
            return;
        }

        if (isFirst)
        {
            writer.WriteEmptyElementWithAttributes(StringTable.Get(1247340850), new object[] { StringTable.Get(1247742907), count });
            return;
        }

        writer.WriteText(StringTable.Get(1247032340));
        writer.WriteEmptyElementWithAttributes(StringTable.Get(1247340850), new object[] { StringTable.Get(1247742907), count - 1 });
    }

    private void TranslateFieldRevisionPerson(string headerText)
    {
        WriteInfoField(headerText, true);
    }

    /// <summary>
    /// When isEmpty is false the element gets a fixed StringTable text before its value; when it is
    /// true the text is empty. The paragraph is begun and ended here.
    /// </summary>
    private void WriteInfoField(string elementName, bool isEmpty)
    {
        string text = !isEmpty ? StringTable.Get(1247326660) : string.Empty;

        mInlineExporter.BeginParagraph();
        mWriter.GetContentWriter().OpenElement(elementName);
        mWriter.GetContentWriter().WriteText(text);
        mWriter.GetContentWriter().WriteValue(StringTable.Get(1246938240));
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// Writes nothing for a null form field or when IsStrictSchema11 is set; IsFieldWithResult
    /// treats the drop-down as having a result under the same option. Each item becomes an element
    /// with the item text as an attribute, and the selected text follows.
    /// </summary>
    private void TranslateFieldFormDropDown(FormField formField)
    {
        if (formField == null || mWriter.GetSaveOptions().IsStrictSchema11)
            return;

        MarkupWriter writer = mWriter.GetContentWriter();
        mInlineExporter.BeginParagraph();
        writer.WriteValue(StringTable.Get(1247326626));

        foreach (string item in formField.DropDownItems)
        {
            writer.OpenElement(StringTable.Get(1247326603));
            writer.SetAttribute(StringTable.Get(1247326586), item);
            writer.CloseElement(StringTable.Get(1247326603));
        }

        writer.WriteText(formField.GetSelectedText());
        writer.CloseElement(StringTable.Get(1247326569));
        mInlineExporter.EndParagraph();
    }

    private void TranslateFieldFormCheckBox(FieldChar formFieldChar)
    {
        // VisitFieldStart only reaches this after IsOutdatedField returned false, which for a
        // check box requires FindFormField to find a form field.
        FormField formField = FindFormField(formFieldChar);
        MarkupWriter writer = mWriter.GetContentWriter();

        // The stored size is used only when IsCheckBoxExactSize is set; otherwise the size is 9.
        string size = mWriter.FormatDimension(formField.IsCheckBoxExactSize ? formField.CheckBoxSize : 9d);

        mInlineExporter.BeginParagraph();
        writer.OpenElement(StringTable.Get(1247326556));
        writer.AddAttribute(StringTable.Get(1247326529), mIdProvider.NewId());
        writer.AddAttribute(StringTable.Get(1247326507), size);
        writer.AddAttribute(StringTable.Get(1247326491), size);
        writer.AddAttribute(StringTable.Get(1247339235), StringTable.Get(1247748258));
        writer.SetAttribute(StringTable.Get(1247326556), string.Format(StringTable.Get(1247326474), mWriter.GetShapeDepth()));
        writer.CloseElement(StringTable.Get(1247326556));
        mInlineExporter.EndParagraph();

        // Raised after each check box, so each later box gets a higher depth in its formatted
        // attribute.
        mWriter.SetShapeDepth(mWriter.GetShapeDepth() + 1);
    }

    /// <summary>
    /// A locked field also carries its stored result as a fixed value: the text is parsed with the
    /// invariant culture, falling back to DateTime.MinValue when parsing fails, and reformatted
    /// with GetDateFormat. A quoted format in the field code gets a new data-style id; otherwise a
    /// fixed value is written. The stored result text is written in every case.
    /// </summary>
    private void TranslateFieldDate(string headerText)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        mInlineExporter.BeginParagraph();
        writer.OpenElement(headerText);

        if (mField.IsLocked)
        {
            DateTime date;
            // NoCurrentDateDefault keeps a time-only result from taking today's date;
            // AdjustToUniversal converts to UTC when the text carries a time-zone offset.
            if (!DateTime.TryParse(mField.Result, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault | DateTimeStyles.AdjustToUniversal, out date))
                date = DateTime.MinValue;

            string value = date.ToString(GetDateFormat(), CultureInfo.InvariantCulture);
            writer.AddAttribute(StringTable.Get(1247326457), value);
            writer.AddAttribute(StringTable.Get(1247745731), StringTable.Get(1247031850));
        }

        if (StringHelper.HasValue(WordValueConverter.ExtractQuotedValue(mFieldCode)))
            writer.SetAttribute(StringTable.Get(1247326435), mIdProvider.NewDataStyleId());
        else
            writer.WriteValue(StringTable.Get(1247037665));

        writer.WriteValue(mField.Result);
        writer.CloseElement(headerText);
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// Chooses between two format strings by the positions of two tokens in the quoted part of the
    /// field code; when the first lookup is not below the second, including when both return the
    /// same value, the first format is used.
    /// </summary>
    private string GetDateFormat()
    {
        string format = WordValueConverter.ExtractQuotedValue(mFieldCode);
        int firstIndex = StringHelper.IndexOf(format, StringTable.Get(1247031847));
        int secondIndex = StringHelper.IndexOf(format, StringTable.Get(1247024465));

        if (firstIndex >= secondIndex)
            return StringTable.Get(1247032241);

        return StringTable.Get(1247326415);
    }

    /// <summary>
    /// Starts a link for a HYPERLINK field.
    /// </summary>
    private void TranslateFieldHyperlink()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        // No link is written when the URL does not resolve; CloseFieldEnd and
        // IsFieldNeedToCloseTag resolve it the same way, so nothing is closed either.
        string url = WordValueConverter.ResolveRelativePath(mFieldCode, mWriter.GetDocument().GetBasePath(), false);

        if (url == null)
            return;

        // Inside a drawing no paragraph is begun, and because IsFieldWithResult then treats the
        // hyperlink as written, none is ended.
        if (!mWriter.GetIsInDrawing())
            mInlineExporter.BeginParagraph();

        writer.OpenElement(StringTable.Get(1247326719));
        writer.AddAttribute(StringTable.Get(1247326389), StringTable.Get(1247802135));

        // The target attribute is added only when the field code gives a non-blank one; the link
        // element stays open until CloseFieldEnd.
        string target = WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247189139)).Trim('"').Trim(' ');
        if (StringHelper.HasValue(target))
            writer.AddAttribute(StringTable.Get(1247326372), target);

        writer.SetAttribute(StringTable.Get(1247210880), url);
    }

    /// <summary>
    /// Opens the sequence element, which stays open until CloseFieldEnd closes it; the paragraph
    /// begun here is ended there because SEQ is not in IsWrittenField. A non-null identifier adds
    /// its name and a second attribute formatted from it.
    /// </summary>
    private void TranslateFieldSequence()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        string identifier = WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247230036));

        mInlineExporter.BeginParagraph();
        writer.OpenElement(StringTable.Get(1247745773));

        if (identifier != null)
        {
            writer.AddAttribute(StringTable.Get(1247330850), identifier);
            writer.AddAttribute(StringTable.Get(1247326341), string.Format(StringTable.Get(1247326314), identifier));
        }

        writer.SetAttribute(StringTable.Get(1247326297), WordValueConverter.DetectImageFormat(mFieldCode));
    }

    /// <summary>
    /// Self-contained page-number element whose format attribute comes from the field code through
    /// DetectImageFormat.
    /// </summary>
    private void TranslateFieldPage()
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        mInlineExporter.BeginParagraph();
        writer.OpenElement(StringTable.Get(1247742858));
        writer.AddAttribute(StringTable.Get(1247326297), WordValueConverter.DetectImageFormat(mFieldCode));
        writer.SetAttribute(StringTable.Get(1247326274), StringTable.Get(1246930944));
        writer.CloseElement(StringTable.Get(1247742858));
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// Shared by NUMPAGES, NUMWORDS and the two matching DOCPROPERTY keys; only the element name
    /// changes.
    /// </summary>
    private void TranslateFieldNumberPages(string headerText)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        mInlineExporter.BeginParagraph();
        writer.OpenElement(headerText);
        writer.SetAttribute(StringTable.Get(1247326297), WordValueConverter.DetectImageFormat(mFieldCode));
        writer.CloseElement(headerText);
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// Self-contained element that carries the document property name.
    /// </summary>
    private void TranslateFieldUserProperty(string name)
    {
        MarkupWriter writer = mWriter.GetContentWriter();
        mInlineExporter.BeginParagraph();
        writer.OpenElement(StringTable.Get(1247745836));
        writer.SetAttribute(StringTable.Get(1247330850), name);
        writer.CloseElement(StringTable.Get(1247745836));
        mInlineExporter.EndParagraph();
    }

    /// <summary>
    /// Reads the variable name from the field object rather than the code text, and the cast
    /// requires mField to be a FieldDocVariable. No paragraph is begun, and DOCVARIABLE is in
    /// IsFieldWithResult's list, so none is ended.
    /// </summary>
    private void TranslateFieldDocVariable()
    {
        string refItemName = ((FieldDocVariable)mField).VariableName;

        MarkupWriter writer = mWriter.GetContentWriter();
        writer.WriteStartElement(StringTable.Get(1247744206));
        writer.WriteAttribute(StringTable.Get(1247330850), refItemName);
        writer.WriteEndElement();
    }

    /// <summary>
    /// Searches the following siblings for a FormField, returning null if a field end comes first
    /// or the siblings run out.
    /// </summary>
    private static FormField FindFormField(FieldChar fieldChar)
    {
        Node node = fieldChar.NextSibling;

        while (node != null && node.NodeType != NodeType.FormField)
        {
            if (node.NodeType == NodeType.FieldEnd)
                return null;

            node = node.NextSibling;
        }

        return (FormField)node;
    }

    /// <summary>
    /// Bookmark name from the field code, trimmed of quotes and then spaces; TranslateFieldRef and
    /// CheckRefEndField compare it with mCurrentRef.
    /// </summary>
    private string GetCurrentRef()
    {
        return WordValueConverter.ExtractAttributeValue(mFieldCode, StringTable.Get(1247230099)).Trim('"').Trim(' ');
    }

    /// <summary>
    /// Warns on every ADVANCE field; the text after its keyword is written only when it is present
    /// and has no backslash.
    /// </summary>
    private void TranslateFieldAdvance()
    {
        mWriter.Warn(WarningType.DataLoss, StringTable.Get(1247326251));

        if (!HasAdvanceText())
            return;

        mInlineExporter.BeginParagraph();
        mWriter.GetContentWriter().WriteText(GetAdvanceText());
        mInlineExporter.EndParagraph();
    }

    private bool HasAdvanceText()
    {
        string text = GetAdvanceText();
        return StringHelper.HasValue(text) && text.IndexOf('\\') == -1;
    }

    private string GetAdvanceText()
    {
        // Takes the text from 7 characters past where the token is found in the lower-cased code,
        // then trims spaces.
        return mFieldCode.Substring(mFieldCode.ToLower().IndexOf(StringTable.Get(1247328236), StringComparison.Ordinal) + 7).Trim(' ');
    }

    /// <summary>
    /// Hyperlinks and TOC/index fields are not counted in the writer's open-field counter.
    /// </summary>
    private static bool ShouldTrackTextDepth(FieldChar fieldChar)
    {
        return fieldChar.FieldType != FieldType.FieldHyperlink && !WordValueConverter.IsTocOrIndexField(fieldChar);
    }

    private static bool IsDateField(FieldType fieldType)
    {
        return fieldType == FieldType.FieldSaveDate || fieldType == FieldType.FieldCreateDate || fieldType == FieldType.FieldPrintDate ||
               fieldType == FieldType.FieldDate || fieldType == FieldType.FieldTime;
    }

    /// <summary>
    /// Returns false, so the start is rendered, only outside Styles mode, when the end was found in
    /// the paragraph or the field is TOC/index, the start is not inside a smart tag, and the field
    /// is not a check box without its FormField; every other case returns true.
    /// </summary>
    private bool IsOutdatedField(FieldChar fieldChar)
    {
        if (mWriter.GetSaveMode() != ExportMode.Styles)
        {
            if (mInOutputNodeState || WordValueConverter.IsTocOrIndexField(fieldChar))
            {
                if (!(fieldChar.ParentNode is SmartTag))
                    return fieldChar.FieldType == FieldType.FieldFormCheckBox && FindFormField(fieldChar) == null;
            }
        }

        return true;
    }

    /// <summary>
    /// Types for which the default branch of ParseFieldAsRawText begins no paragraph and which
    /// count as written at the end. Three depend on current state: a hyperlink inside a drawing, a
    /// drop-down when IsStrictSchema11 is set, and an ADVANCE without writable text.
    /// </summary>
    private bool IsFieldWithResult(FieldType fieldType)
    {
        switch (fieldType)
        {
            case FieldType.FieldHyperlink:
                return mWriter.GetIsInDrawing();
            case FieldType.FieldFormDropDown:
                return mWriter.GetSaveOptions().IsStrictSchema11;
            case FieldType.FieldAdvance:
                return !HasAdvanceText();
            case FieldType.FieldNone:
            case FieldType.FieldCannotParse:
            case FieldType.FieldRefNoKeyword:
            case FieldType.FieldRef:
            case FieldType.FieldIndexEntry:
            case FieldType.FieldIf:
            case FieldType.FieldIndex:
            case FieldType.FieldTOCEntry:
            case FieldType.FieldStyleRef:
            case FieldType.FieldRefDoc:
            case FieldType.FieldTOC:
            case FieldType.FieldInfo:
            case FieldType.FieldNumChars:
            case FieldType.FieldFormula:
            case FieldType.FieldQuote:
            case FieldType.FieldPageRef:
            case FieldType.FieldAsk:
            case FieldType.FieldFillIn:
            case FieldType.FieldNext:
            case FieldType.FieldNextIf:
            case FieldType.FieldSkipIf:
            case FieldType.FieldMergeRec:
            case FieldType.FieldDDE:
            case FieldType.FieldGlossary:
            case FieldType.FieldPrint:
            case FieldType.FieldGoToButton:
            case FieldType.FieldMacroButton:
            case FieldType.FieldAutoNumOutline:
            case FieldType.FieldAutoNumLegal:
            case FieldType.FieldAutoNum:
            case FieldType.FieldLink:
            case FieldType.FieldSymbol:
            case FieldType.FieldUserInitials:
            case FieldType.FieldUserAddress:
            case FieldType.FieldBarcode:
            case FieldType.FieldDocVariable:
            case FieldType.FieldSection:
            case FieldType.FieldSectionPages:
            case FieldType.FieldIncludeText:
            case FieldType.FieldFileSize:
            case FieldType.FieldNoteRef:
            case FieldType.FieldTOA:
            case FieldType.FieldTOAEntry:
            case FieldType.FieldMergeSeq:
            case FieldType.FieldPrivate:
            case FieldType.FieldAutoText:
            case FieldType.FieldCompare:
            case FieldType.FieldAutoTextList:
            case FieldType.FieldListNum:
            case FieldType.FieldHtmlActiveX:
            case FieldType.FieldBidiOutline:
            case FieldType.FieldAddressBlock:
            case FieldType.FieldGreetingLine:
            case FieldType.FieldDisplayBarcode:
            case FieldType.FieldMergeBarcode:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Adds to IsFieldWithResult's list the types whose translators end their own paragraph or
    /// write none; true means CloseFieldEnd does not end a paragraph.
    /// </summary>
    private bool IsWrittenField(FieldType fieldType)
    {
        if (IsFieldWithResult(fieldType))
            return true;

        switch (fieldType)
        {
            case FieldType.FieldSet:
            case FieldType.FieldTitle:
            case FieldType.FieldSubject:
            case FieldType.FieldAuthor:
            case FieldType.FieldKeyword:
            case FieldType.FieldComments:
            case FieldType.FieldLastSavedBy:
            case FieldType.FieldCreateDate:
            case FieldType.FieldSaveDate:
            case FieldType.FieldPrintDate:
            case FieldType.FieldRevisionNum:
            case FieldType.FieldEditTime:
            case FieldType.FieldNumPages:
            case FieldType.FieldNumWords:
            case FieldType.FieldFileName:
            case FieldType.FieldTemplate:
            case FieldType.FieldDate:
            case FieldType.FieldTime:
            case FieldType.FieldPage:
            case FieldType.FieldMergeField:
            case FieldType.FieldUserName:
            case FieldType.FieldUserInitials:
            case FieldType.FieldFormTextInput:
            case FieldType.FieldFormCheckBox:
            case FieldType.FieldFormDropDown:
            case FieldType.FieldAdvance:
            case FieldType.FieldDocProperty:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Decides at the separator whether output stays on for the field result: never when the
    /// field's end was not found in its paragraph, for PAGEREF only outside a drawing, and
    /// otherwise only for the listed types.
    /// </summary>
    private bool CheckFieldAsRawText(FieldType fieldType)
    {
        if (!mInOutputNodeState)
            return false;

        switch (fieldType)
        {
            case FieldType.FieldPageRef:
                return !mWriter.GetIsInDrawing();
            case FieldType.FieldRef:
            case FieldType.FieldSet:
            case FieldType.FieldIf:
            case FieldType.FieldSequence:
            case FieldType.FieldTitle:
            case FieldType.FieldSubject:
            case FieldType.FieldAuthor:
            case FieldType.FieldKeyword:
            case FieldType.FieldComments:
            case FieldType.FieldLastSavedBy:
            case FieldType.FieldCreateDate:
            case FieldType.FieldSaveDate:
            case FieldType.FieldPrintDate:
            case FieldType.FieldRevisionNum:
            case FieldType.FieldEditTime:
            case FieldType.FieldNumPages:
            case FieldType.FieldNumWords:
            case FieldType.FieldFileName:
            case FieldType.FieldTemplate:
            case FieldType.FieldDate:
            case FieldType.FieldTime:
            case FieldType.FieldPage:
            case FieldType.FieldNext:
            case FieldType.FieldMergeRec:
            case FieldType.FieldDDE:
            case FieldType.FieldMergeField:
            case FieldType.FieldUserName:
            case FieldType.FieldUserInitials:
            case FieldType.FieldDocVariable:
            case FieldType.FieldFormTextInput:
            case FieldType.FieldFormCheckBox:
            case FieldType.FieldPrivate:
            case FieldType.FieldFormDropDown:
            case FieldType.FieldDocProperty:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Set when markup was written for the current field start; when it is false,
    /// IsNeedToCancelField turns output off at the end.
    /// </summary>
    private bool mFieldRendered;

    /// <summary>True if the current field has a matching field end in its paragraph.</summary>
    private bool mInOutputNodeState;
    /// <summary>
    /// Field object of the most recent start, nested starts included.
    /// </summary>
    private Field mField;
    /// <summary>
    /// Code text of the last start that ran ParseFieldCode; read by the translators and again at
    /// the separator and the end.
    /// </summary>
    private string mFieldCode;
    /// <summary>
    /// MERGEFIELD prefix and suffix as extracted from the code, trimmed of quotes; empty for other
    /// types.
    /// </summary>
    private string mFieldMergeFieldPrefix;
    private string mFieldMergeFieldSuffix;
    /// <summary>
    /// Bookmark name written by the last SET field, compared with the name of a following REF.
    /// </summary>
    private string mCurrentRef;

    /// <summary>
    /// True if the reference field refers to the bookmark set just before it.
    /// </summary>
    private bool mRefAlreadyOutput;
    /// <summary>
    /// Shared writer: besides producing markup, its page count serves as the open-field counter,
    /// and its flags (drawing, header, text box, pending break, output started) carry state between
    /// the three visit handlers.
    /// </summary>
    [ZenbeMex.XAttr.XBackEntity]
    private readonly OdtWriter mWriter;
    /// <summary>
    /// Supplies new element ids and data-style ids, and the TOC/index counter.
    /// </summary>
    private readonly IdProvider mIdProvider;
    private readonly PageWriter mPageWriter;
    private readonly InlineExporter mInlineExporter;
    private readonly RevisionExporter mRevisionExporter;
    private readonly ShapeWriter mShapeWriter;
}

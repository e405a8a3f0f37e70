/// <summary>
/// Converts the start, separator and end markers of document fields into output elements, with
/// VisitFieldStart, VisitFieldSeparator and VisitFieldEnd called for each marker in document order.
/// At a top-level start it collects the field's code text into fieldCode. It then either writes the
/// field as code on paginated output or hands the field type to a writer that opens a span and
/// usually an element. The separator may copy the displayed result of reference and sequence
/// fields, and the end closes what the start left open. Field depth, first-pass mode and several
/// flags live on the shared writer. Per-field state such as fieldCode, the merge-field affixes,
/// currentField and the last SET name lives here, so a field's start, separator and end must reach
/// the same instance in that order.
/// </summary>
internal sealed class FieldHtmlVisitor
{
    /// <summary>
    /// Set when a field writer produced output and cleared by WriteFieldAsCode and the
    /// unsupported-type branch. ShouldClearFirstPass reads it at a field end, so a false value
    /// turns first-pass mode off there even while nested.
    /// </summary>
    private bool hasFieldOutput;
    /// <summary>
    /// Whether the current top-level field's end lies in the same paragraph as its start.
    /// VisitFieldStart sets it before ShouldSkipStart reads it, and IsFirstPassType reads it again
    /// when the separator is visited.
    /// </summary>
    private bool endsInParagraph;
    /// <summary>
    /// Replaced at every start, nested or not, because it is assigned before the depth check.
    /// WriteDateField reads its result and lock state, and WriteDocVariable casts it, both during
    /// the same start visit.
    /// </summary>
    private ZenbeMex.Fields.Field currentField;

    /// <summary>
    /// Concatenated code text of the last top-level start passed to ReadFieldCode. Nested starts
    /// return before reading, so it keeps the outer field's code. Start writers parse switches and
    /// names from it, and WriteFieldEnd and ClosesSpan reread it at the end.
    /// </summary>
    private string fieldCode;

    /// <summary>
    /// Text placed before a merge field's value, parsed from its code. ReadFieldCode resets it to
    /// empty for every other type, which turns the affix checks into no-ops.
    /// </summary>
    private string textBefore;

    /// <summary>
    /// Text placed after a merge field's value. WriteFieldEnd opens an extra span holding it
    /// whenever it is non-empty.
    /// </summary>
    private string textAfter;

    /// <summary>
    /// Name written by the most recent SET field. StartReference and IsSkippedReference compare
    /// bookmark names against it, and nothing here clears it.
    /// </summary>
    private string lastSetName;
    /// <summary>
    /// True when StartReference wrote nothing for a reference that directly follows a SET of the
    /// same name. EndReference then leaves out the closing element.
    /// </summary>
    private bool referenceSkipped;

    /// <summary>
    /// Shared writer holding state that spans fields: depth, first-pass mode,
    /// heading/section/picture-note flags, current node, layout mode and the content writer.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor writer;
    private readonly AttributeSource attributeSource;
    private readonly DocumentWriter2 documentWriter;
    private readonly GroupWriter groupWriter;
    private readonly ImageContext imageContext;
    private readonly FlagStack flagStack;

    internal FieldHtmlVisitor(OdtWriterVisitor writer, AttributeSource attributeSource, DocumentWriter2 documentWriter, GroupWriter groupWriter, ImageContext imageContext, FlagStack flagStack)
    {
        this.writer = writer;

        this.attributeSource = attributeSource;

        this.documentWriter = documentWriter;

        this.groupWriter = groupWriter;

        this.imageContext = imageContext;

        this.flagStack = flagStack;

        // Starts true, so IsFirstPassType treats a field as ending in its paragraph until a
        // top-level start computes the real value.
        endsInParagraph = true;
    }

    internal ZenbeMex.VisitorAction VisitFieldStart(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // First-pass mode is switched on for every start, nested ones included; VisitFieldEnd may
        // switch it off and the separator sets it per type.
        writer.SetFirstPass(true);

        currentField = fieldChar.GetField();

        // Index entries count as output even when nested or skipped, so ShouldClearFirstPass sees
        // output at their end.
        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldIndexEntry)
        {
            hasFieldOutput = true;
        }

        // Nested start: only depth changes. Example: a REF holding a nested PAGE takes depth 0 to
        // 1 at the REF start. The PAGE start then sees depth 1, raises it to 2 and returns
        // SkipThisNode without writing.
        if (writer.GetFieldDepth() > 0)
        {
            if (CountsDepth(fieldChar))
            {
                writer.SetFieldDepth(writer.GetFieldDepth() + 1);
            }
            return ZenbeMex.VisitorAction.SkipThisNode;
        }

        // Must be computed before ShouldSkipStart, which reads it. It stays in place for
        // IsFirstPassType at the separator.
        endsInParagraph = HasEndInParagraph(fieldChar);

        // A skipped start returns before the depth increment at the bottom. ShouldSkipEnd makes
        // the matching end return before its decrement, so depth stays balanced when both markers
        // are skipped.
        if (ShouldSkipStart(fieldChar))
        {
            writer.SetCurrentNode(fieldChar, null);
            return ZenbeMex.VisitorAction.Continue;
        }

        // The picture-note flag stays on from a merge field's start until VisitFieldEnd clears it,
        // and ShouldClearFirstPass reads it meanwhile.
        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldMergeField)
        {
            writer.SetPictureNote(true);
        }

        // Section-open is raised for SET and lowered again in VisitFieldEnd and WriteFieldEnd.
        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldSet)
        {
            writer.SetSectionOpen(true);
        }

        // Output is written for body paragraphs, or for any paragraph when the layout isn't flow.
        // Otherwise the start is only recorded as current node and counted in depth.
        if (fieldChar.ParentParagraph.IsInBody() || !writer.IsFlowLayout())
        {
            if (FormatHelper3.IsTocOrIndexField(fieldChar))
            {
                writer.SetHeadingOpen(true);
            }
            // ReadFieldCode must run before both writers, since they parse fieldCode and the
            // merge-field affixes it fills.
            ReadFieldCode(fieldChar);
            // Paginated output writes the field as code. Otherwise, unless the mode is
            // results-only, the type-specific writer runs between imageContext BeginNode and
            // EndNode.
            if (writer.IsPaginated())
            {
                WriteFieldAsCode(fieldChar);
            }
            else if (writer.GetLayoutMode() != ExportFlags3.FieldResultsOnly)
            {
                imageContext.BeginNode(fieldChar);

                WriteFieldStart(fieldChar);

                imageContext.EndNode(fieldChar);
            }
        }

        writer.SetCurrentNode(fieldChar, null);

        // Hyperlink, TOC and index starts leave depth unchanged. Fields inside a TOC therefore
        // arrive at depth 0 and are written as top-level fields: a PAGEREF inside a TOC takes
        // depth 0 to 1, not 1 to 2.
        if (CountsDepth(fieldChar))
        {
            writer.SetFieldDepth(writer.GetFieldDepth() + 1);
        }

        return ZenbeMex.VisitorAction.Continue;
    }

    private void WriteFieldStart(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // Marked before dispatch; the unsupported-type branch below resets it to false.
        hasFieldOutput = true;

        // Self-contained simple fields are tried first. The switch then handles references,
        // sequences, hyperlinks and TOC/index, whose starts leave elements open for WriteFieldEnd,
        // plus a few self-contained writers.
        if (TryWriteSimpleField(fieldChar))
        {
            return;
        }

        switch (fieldChar.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldAdvance:
                WriteAdvance();

                break;
            case ZenbeMex.Fields.FieldType.FieldPageRef:
            case ZenbeMex.Fields.FieldType.FieldRef:
                StartReference(fieldChar);

                break;
            case ZenbeMex.Fields.FieldType.FieldTemplate:
                WriteTemplate();

                break;
            case ZenbeMex.Fields.FieldType.FieldFileName:
                WriteFileName();

                break;
            case ZenbeMex.Fields.FieldType.FieldPage:
                WritePageNumber();

                break;
            case ZenbeMex.Fields.FieldType.FieldSequence:
                StartSequence();

                break;
            case ZenbeMex.Fields.FieldType.FieldHyperlink:
                StartHyperlink();

                break;
            case ZenbeMex.Fields.FieldType.FieldSet:
                WriteSetField();

                break;
            case ZenbeMex.Fields.FieldType.FieldDocProperty:
                WriteDocProperty();

                break;
            case ZenbeMex.Fields.FieldType.FieldIndex:
            case ZenbeMex.Fields.FieldType.FieldTOC:
                StartTocOrIndex(fieldChar);

                break;
            case ZenbeMex.Fields.FieldType.FieldIndexEntry:
                WriteIndexEntry();

                break;
            case ZenbeMex.Fields.FieldType.FieldDocVariable:
                WriteDocVariable();

                break;
            default:
                // Unlisted types warn, count as no output and open a bare span unless IsOmitted
                // says otherwise. None of these types is in IsHandled's own list, so ClosesSpan
                // ends exactly the spans opened here.
                WarnUnsupportedField(fieldChar);

                {
                    hasFieldOutput = false;

                    if (!IsOmitted(fieldChar.FieldType))
                    {
                        groupWriter.BeginSpan();
                    }
                }

                break;
        }
    }

    private bool TryWriteSimpleField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // The five helpers cover disjoint type sets and return false for everything else, so the
        // order of the chain doesn't change which writer runs; the first true stops it.
        return TryWriteDocumentInfoField(fieldChar) || TryWriteDateField(fieldChar) || TryWriteMailMergeField(fieldChar) || TryWriteFormField(fieldChar) || TryWriteStatisticField(fieldChar);
    }

    /// <summary>
    /// Text inputs and drop-downs take their FormField from the start node, so the casts assume a
    /// FieldStart. Check boxes search the following siblings instead.
    /// </summary>
    private bool TryWriteFormField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        switch (fieldChar.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
                WriteTextInput(((ZenbeMex.Fields.FieldStart)fieldChar).GetFormField());

                break;
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
                WriteDropDown(((ZenbeMex.Fields.FieldStart)fieldChar).GetFormField());

                break;
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
                WriteCheckBox(fieldChar);

                break;
            default:
                return false;
        }
        return true;
    }

    private bool TryWriteStatisticField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // Both statistics share WriteStatistic and differ only in the element name passed.
        switch (fieldChar.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldNumPages:
                WriteStatistic(StringTable2.Lookup(-2076580118));

                break;
            case ZenbeMex.Fields.FieldType.FieldNumWords:
                WriteStatistic(StringTable2.Lookup(-2076580160));
                break;

            default:
                return false;
        }

        return true;
    }

    private bool TryWriteMailMergeField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // Each of the three mail-merge writers adds the same database attributes through
        // WriteDatabaseAttributes.
        switch (fieldChar.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldMergeRec:
                WriteMergeRecord();

                break;
            case ZenbeMex.Fields.FieldType.FieldNext:
                WriteNextRecord();

                break;
            case ZenbeMex.Fields.FieldType.FieldMergeField:
                WriteMergeField();
                break;

            default:
                return false;
        }

        return true;
    }

    private bool TryWriteDateField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // The five date-like types differ only in element name. IsDateType lists the same five for
        // the paginated path.
        switch (fieldChar.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldDate:
                WriteDateField(StringTable2.Lookup(-2076600036));
                break;
            case ZenbeMex.Fields.FieldType.FieldTime:
                WriteDateField(StringTable2.Lookup(-2076600052));
                break;
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
                WriteDateField(StringTable2.Lookup(-2076600004));
                break;
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
                WriteDateField(StringTable2.Lookup(-2076600026));
                break;
            case ZenbeMex.Fields.FieldType.FieldCreateDate:
                WriteDateField(StringTable2.Lookup(-2076599999));
                break;
            default:
                return false;
        }

        return true;
    }

    private bool TryWriteDocumentInfoField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // Seven types pass isFixed false and get looked-up body text. Title, Author and
        // LastSavedBy go through WriteFixedInfoField and get empty text.
        switch (fieldChar.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldRevisionNum:
                WriteInfoField(StringTable2.Lookup(-2076296663), false);
                break;
            case ZenbeMex.Fields.FieldType.FieldEditTime:
                WriteInfoField(StringTable2.Lookup(-2076295958), false);
                break;
            case ZenbeMex.Fields.FieldType.FieldKeyword:
                WriteInfoField(StringTable2.Lookup(-2076296617), false);
                break;
            case ZenbeMex.Fields.FieldType.FieldSubject:
                WriteInfoField(StringTable2.Lookup(-2076296581), false);
                break;
            case ZenbeMex.Fields.FieldType.FieldComments:
                WriteInfoField(StringTable2.Lookup(-2076296600), false);
                break;
            case ZenbeMex.Fields.FieldType.FieldUserInitials:
                WriteInfoField(StringTable2.Lookup(-2076296518), false);
                break;
            case ZenbeMex.Fields.FieldType.FieldUserName:
                WriteInfoField(StringTable2.Lookup(-2076296559), false);
                break;
            case ZenbeMex.Fields.FieldType.FieldTitle:
                WriteFixedInfoField(StringTable2.Lookup(-2076296500));
                break;
            case ZenbeMex.Fields.FieldType.FieldAuthor:
                WriteFixedInfoField(StringTable2.Lookup(-2076296537));
                break;
            case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
                WriteFixedInfoField(StringTable2.Lookup(-2076296461));
                break;
            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// Paginated path. hasFieldOutput is cleared first, and each branch that writes sets it again.
    /// A paginated PAGE field is not omitted, so WriteInline runs and the flag ends true. A
    /// paginated REF is omitted and not a date, so nothing is written and the flag stays false.
    /// </summary>
    private void WriteFieldAsCode(ZenbeMex.Fields.FieldChar fieldChar)
    {
        if (FormatHelper3.IsTocOrIndexField(fieldChar))
        {
            // TOC and index fields first write their paragraph with both flags false; IsOmitted is
            // true for them, so nothing more follows.
            documentWriter.WriteParagraphWithFlags(fieldChar.ParentParagraph, false, false);
        }

        hasFieldOutput = false;

        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldMergeField)
        {
            WriteMergeFieldAffixes(fieldChar);
        }

        if (IsDateType(fieldChar.FieldType))
        {
            hasFieldOutput = true;

            // Date fields pass the quoted picture found in their code to WriteFieldCode.
            documentWriter.WriteFieldCode(FormatHelper3.ExtractQuotedValue(fieldCode));
        }

        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldFormCheckBox)
        {
            WriteCheckBoxShape();
        }

        if (!IsOmitted(fieldChar.FieldType))
        {
            hasFieldOutput = true;

            documentWriter.WriteInline(fieldChar);
        }
    }

    /// <summary>
    /// Pushes a new ShapeFormat and then false onto flagStack, around the attribute element.
    /// Nothing here pops them. zIndex is one above the value a fresh ShapeFormat starts with.
    /// </summary>
    private void WriteCheckBoxShape()
    {
        hasFieldOutput = true;

        ShapeFormat shapeFormat = new ShapeFormat();

        shapeFormat.textPath = StringTable2.Lookup(-2076939414);
        shapeFormat.zIndex++;

        flagStack.Push(shapeFormat);

        documentWriter.WriteAttributeElement(attributeSource.NextControlName(), StringTable2.Lookup(-2076313213));

        flagStack.Push(false);

        writer.GetContentWriter().EndTag(StringTable2.Lookup(-2076576039));
    }

    /// <summary>
    /// Each non-empty affix causes one more inline write of the field char. hasFieldOutput is set
    /// even when both affixes are empty.
    /// </summary>
    private void WriteMergeFieldAffixes(ZenbeMex.Fields.FieldChar fieldChar)
    {
        hasFieldOutput = true;
        if (StringHelper.IsValid(textBefore))
        {
            documentWriter.WriteInline(fieldChar);
        }

        if (StringHelper.IsValid(textAfter))
        {
            documentWriter.WriteInline(fieldChar);
        }
    }

    private void WriteDocProperty()
    {
        // The property name is matched through its lowercase form against two names that map to
        // statistic elements. Any other name becomes a user-defined property and keeps its
        // original casing.
        string propertyName = FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076810101));

        string lowerName = propertyName.ToLower();

        if (lowerName == StringTable2.Lookup(-2076599960))
        {
            WriteStatistic(StringTable2.Lookup(-2076599932));

            return;
        }

        if (lowerName == StringTable2.Lookup(-2076599905))
        {
            WriteStatistic(StringTable2.Lookup(-2076599903));

            return;
        }

        WriteUserDefinedProperty(propertyName);
    }

    /// <summary>
    /// Self-contained in one span. The attribute value comes from GetRowHeightRule applied to the
    /// field code, and the raw text is the same one WriteInfoField appends.
    /// </summary>
    private void WriteFileName()
    {
        groupWriter.BeginSpan();

        writer.GetContentWriter().StartElement(StringTable2.Lookup(-2076295698));

        writer.GetContentWriter().AddAttribute(StringTable2.Lookup(-2076599858), FormatHelper3.GetRowHeightRule(fieldCode));

        writer.GetContentWriter().WriteRaw(StringTable2.Lookup(-2076973731));

        groupWriter.EndSpan();
    }

    /// <summary>
    /// Reached only from WriteFieldStart's default branch. The first two groups raise a DataLoss
    /// warning built from the same format with different second arguments. The last group is silent
    /// and lists types that the switch or the Try helpers already handle.
    /// </summary>
    private void WarnUnsupportedField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        string keyword = FieldTypes.GetFieldKeyword(fieldChar.FieldType);
        switch (fieldChar.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldNone:
            case ZenbeMex.Fields.FieldType.FieldCannotParse:
            case ZenbeMex.Fields.FieldType.FieldRefNoKeyword:
            case ZenbeMex.Fields.FieldType.FieldIf:
            case ZenbeMex.Fields.FieldType.FieldStyleRef:
            case ZenbeMex.Fields.FieldType.FieldRefDoc:
            case ZenbeMex.Fields.FieldType.FieldInfo:
            case ZenbeMex.Fields.FieldType.FieldNumChars:
            case ZenbeMex.Fields.FieldType.FieldFormula:
            case ZenbeMex.Fields.FieldType.FieldQuote:
            case ZenbeMex.Fields.FieldType.FieldAsk:
            case ZenbeMex.Fields.FieldType.FieldNextIf:
            case ZenbeMex.Fields.FieldType.FieldSkipIf:
            case ZenbeMex.Fields.FieldType.FieldDDE:
            case ZenbeMex.Fields.FieldType.FieldPrint:
            case ZenbeMex.Fields.FieldType.FieldEquation:
            case ZenbeMex.Fields.FieldType.FieldGoToButton:
            case ZenbeMex.Fields.FieldType.FieldMacroButton:
            case ZenbeMex.Fields.FieldType.FieldAutoNumOutline:
            case ZenbeMex.Fields.FieldType.FieldAutoNumLegal:
            case ZenbeMex.Fields.FieldType.FieldAutoNum:
            case ZenbeMex.Fields.FieldType.FieldLink:
            case ZenbeMex.Fields.FieldType.FieldSymbol:
            case ZenbeMex.Fields.FieldType.FieldUserAddress:
            case ZenbeMex.Fields.FieldType.FieldBarcode:
            case ZenbeMex.Fields.FieldType.FieldDocVariable:
            case ZenbeMex.Fields.FieldType.FieldSection:
            case ZenbeMex.Fields.FieldType.FieldSectionPages:
            case ZenbeMex.Fields.FieldType.FieldIncludePicture:
            case ZenbeMex.Fields.FieldType.FieldIncludeText:
            case ZenbeMex.Fields.FieldType.FieldFileSize:
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
            case ZenbeMex.Fields.FieldType.FieldTOAEntry:
            case ZenbeMex.Fields.FieldType.FieldMergeSeq:
            case ZenbeMex.Fields.FieldType.FieldPrivate:
            case ZenbeMex.Fields.FieldType.FieldAutoText:
            case ZenbeMex.Fields.FieldType.FieldCompare:
            case ZenbeMex.Fields.FieldType.FieldListNum:
            case ZenbeMex.Fields.FieldType.FieldHtmlActiveX:
            case ZenbeMex.Fields.FieldType.FieldBidiOutline:
            case ZenbeMex.Fields.FieldType.FieldAddressBlock:
            case ZenbeMex.Fields.FieldType.FieldGreetingLine:
            case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
            case ZenbeMex.Fields.FieldType.FieldMergeBarcode:
                writer.RaiseWarning(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076599821), keyword, StringTable2.Lookup(-2076600320)));

                break;
            case ZenbeMex.Fields.FieldType.FieldFootnoteRef:
            case ZenbeMex.Fields.FieldType.FieldTOCEntry:
            case ZenbeMex.Fields.FieldType.FieldInclude:
            case ZenbeMex.Fields.FieldType.FieldFillIn:
            case ZenbeMex.Fields.FieldType.FieldData:
            case ZenbeMex.Fields.FieldType.FieldDDEAuto:
            case ZenbeMex.Fields.FieldType.FieldGlossary:
            case ZenbeMex.Fields.FieldType.FieldImport:
            case ZenbeMex.Fields.FieldType.FieldEmbed:
            case ZenbeMex.Fields.FieldType.FieldTOA:
            case ZenbeMex.Fields.FieldType.FieldDatabase:
            case ZenbeMex.Fields.FieldType.FieldAddin:
            case ZenbeMex.Fields.FieldType.FieldOcx:
            case ZenbeMex.Fields.FieldType.FieldAutoTextList:
            case ZenbeMex.Fields.FieldType.FieldShape:
            case ZenbeMex.Fields.FieldType.FieldCitation:
            case ZenbeMex.Fields.FieldType.FieldBibliography:
                writer.RaiseWarning(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076599821), keyword, StringTable2.Lookup(-2076600277)));

                break;
            case ZenbeMex.Fields.FieldType.FieldRef:
            case ZenbeMex.Fields.FieldType.FieldIndexEntry:
            case ZenbeMex.Fields.FieldType.FieldSet:
            case ZenbeMex.Fields.FieldType.FieldIndex:
            case ZenbeMex.Fields.FieldType.FieldSequence:
            case ZenbeMex.Fields.FieldType.FieldTOC:
            case ZenbeMex.Fields.FieldType.FieldTitle:
            case ZenbeMex.Fields.FieldType.FieldSubject:
            case ZenbeMex.Fields.FieldType.FieldAuthor:
            case ZenbeMex.Fields.FieldType.FieldKeyword:
            case ZenbeMex.Fields.FieldType.FieldComments:
            case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
            case ZenbeMex.Fields.FieldType.FieldCreateDate:
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
            case ZenbeMex.Fields.FieldType.FieldRevisionNum:
            case ZenbeMex.Fields.FieldType.FieldEditTime:
            case ZenbeMex.Fields.FieldType.FieldNumPages:
            case ZenbeMex.Fields.FieldType.FieldNumWords:
            case ZenbeMex.Fields.FieldType.FieldFileName:
            case ZenbeMex.Fields.FieldType.FieldTemplate:
            case ZenbeMex.Fields.FieldType.FieldDate:
            case ZenbeMex.Fields.FieldType.FieldTime:
            case ZenbeMex.Fields.FieldType.FieldPage:
            case ZenbeMex.Fields.FieldType.FieldPageRef:
            case ZenbeMex.Fields.FieldType.FieldNext:
            case ZenbeMex.Fields.FieldType.FieldMergeRec:
            case ZenbeMex.Fields.FieldType.FieldMergeField:
            case ZenbeMex.Fields.FieldType.FieldUserName:
            case ZenbeMex.Fields.FieldType.FieldUserInitials:
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
            case ZenbeMex.Fields.FieldType.FieldAdvance:
            case ZenbeMex.Fields.FieldType.FieldDocProperty:
            case ZenbeMex.Fields.FieldType.FieldHyperlink:
                break;
        }
    }

    private void WriteIndexEntry()
    {
        AttributeWriter2 content = writer.GetContentWriter();
        // Two looked-up markers are removed, spaces trimmed and the rest split on ':'. Split
        // returns at least one element even for empty input, so count > 0 holds for any field
        // code.
        string[] parts = fieldCode.Replace(StringTable2.Lookup(-2076829615), string.Empty).Replace(StringTable2.Lookup(-2076873935), string.Empty).Trim(' ').Split(':');

        int count = parts.Length;

        content.OpenTag(StringTable2.Lookup(-2076295591));

        // Example "Main:Sub:Leaf:X" gives count 4. parts[0] goes under the many-level key and
        // parts[1] under the middle key. Then "Leaf" and "X" are joined by the looked-up format
        // and written under the same key a one-part entry uses for its only value.
        if (count > 0)
        {
            content.WriteAttribute(count == 1 ? StringTable2.Lookup(-2076600195) : StringTable2.Lookup(-2076600243), parts[0]);

            if (count > 1)
            {
                content.WriteAttribute(count == 2 ? StringTable2.Lookup(-2076600195) : StringTable2.Lookup(-2076600219), parts[1]);

                if (count > 2)
                {
                    string rest = parts[2];

                    for (int i = 3; i < count; i++)
                    {
                        rest = string.Format(StringTable2.Lookup(-2076723146), rest, parts[i]);
                    }

                    content.WriteAttribute(StringTable2.Lookup(-2076600195), rest);
                }
            }
        }
        content.EndTag(StringTable2.Lookup(-2076295591));
    }

    /// <summary>
    /// When the field is not first in its paragraph, the tag named by the paragraph's style is
    /// closed before the TOC/index element opens. The style is written again after the body tag
    /// opens, so the following runs sit inside the body. EndTocOrIndex mirrors these steps at the
    /// field end.
    /// </summary>
    private void StartTocOrIndex(ZenbeMex.Fields.FieldChar fieldChar)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        ZenbeMex.Paragraph paragraph = fieldChar.ParentParagraph;

        string styleName = writer.GetParagraphStyleName(paragraph);

        // attributeSource advances once per TOC or index start, before any of its tags are
        // written.
        attributeSource.Advance();

        string elementName = StringTable2.Lookup(-2076600171);

        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldIndex)
        {
            elementName = StringTable2.Lookup(-2076600143);
        }

        if (!fieldChar.IsFirstInParagraph())
        {
            content.EndTag(styleName);
        }

        content.OpenTag(elementName);

        WriteTocSource(fieldChar, elementName);

        content.OpenTag(StringTable2.Lookup(-2076600109));

        writer.WriteParagraphStyle(paragraph, styleName);
    }

    private void WriteTocSource(ZenbeMex.Fields.FieldChar fieldChar, string elementName)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        string sourceName = string.Format(StringTable2.Lookup(-2076575487), elementName);
        string levelName = string.Format(StringTable2.Lookup(-2076575440), elementName);

        // Reads the level switch value, drops quotes and splits on '-'. Example "1-3" gives
        // {"1","3"}.
        string[] levelRange = FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076887546)).Trim('"').Split('-');

        // Default when the code has no dash-separated range: nine levels.
        int levelCount = 9;

        // Level styles are found by adding the zero-based level to Toc1 or Index1. This relies on
        // consecutive StyleIdentifier values and on the document's Styles holding each one.
        ZenbeMex.StyleIdentifier firstStyle = fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldTOC ? ZenbeMex.StyleIdentifier.Toc1 : ZenbeMex.StyleIdentifier.Index1;

        content.OpenTag(sourceName);

        // With a range, the attribute gets the upper bound text as written, and the loop count
        // comes from parsing it. The lower bound is not used, so levels are written from 1: "1-3"
        // gives three levels, 1 to 3.
        if (levelRange.Length > 1)
        {
            content.WriteAttribute(StringTable2.Lookup(-2076600123), levelRange[1]);
            levelCount = NumberFormatter3.ParseInt(levelRange[1]);
        }
        else
        {
            content.WriteAttribute(StringTable2.Lookup(-2076600123), levelCount);
        }

        content.WriteEmptyTag(StringTable2.Lookup(-2076600084));

        for (int level = 0; level < levelCount; level++)
        {
            WriteTocLevel(levelName, level, firstStyle);
        }

        content.EndTag(sourceName);
    }

    /// <summary>
    /// level is zero-based. Level 0 writes attribute value 1 and the style name of firstStyle
    /// itself; level 2 writes 3 and firstStyle + 2. The child tags and attribute values are the
    /// same for every level.
    /// </summary>
    private void WriteTocLevel(string elementName, int level, ZenbeMex.StyleIdentifier firstStyle)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        content.OpenTag(elementName);
        content.WriteAttribute(StringTable2.Lookup(-2076600123), level + 1);
        content.WriteAttribute(StringTable2.Lookup(-2076599540), ValueConverter2.GetStyleName(writer.GetDocument().Styles[firstStyle + level]));
        content.WriteEmptyTag(StringTable2.Lookup(-2076599498));
        content.WriteEmptyTag(StringTable2.Lookup(-2076599465));

        content.OpenTag(StringTable2.Lookup(-2076599437));
        content.WriteAttribute(StringTable2.Lookup(-2076599405), StringTable2.Lookup(-2076799633));
        content.WriteAttribute(StringTable2.Lookup(-2076599422), StringTable2.Lookup(-2076844885));

        content.EndTag(StringTable2.Lookup(-2076599437));
        content.WriteEmptyTag(StringTable2.Lookup(-2076599382));

        content.EndTag(elementName);
    }

    /// <summary>
    /// Mirrors StartTocOrIndex. It closes the paragraph tag if the field isn't first, ends the body
    /// tag, closes the outer TOC/index element with CloseTag, then reopens the paragraph style.
    /// </summary>
    private void EndTocOrIndex(ZenbeMex.Fields.FieldChar fieldChar)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        ZenbeMex.Paragraph paragraph = fieldChar.ParentParagraph;

        string styleName = writer.GetParagraphStyleName(paragraph);

        if (!fieldChar.IsFirstInParagraph())
        {
            content.EndTag(styleName);
        }

        content.EndTag(StringTable2.Lookup(-2076600109));

        content.CloseTag();

        writer.WriteParagraphStyle(paragraph, styleName);
    }

    /// <summary>
    /// A reference placed directly after the end of a SET naming the same bookmark writes nothing.
    /// Example: SET x followed at once by REF x sets referenceSkipped and returns. Otherwise an
    /// element is started with one of three attribute values and the bookmark, and EndReference
    /// closes it.
    /// </summary>
    private void StartReference(ZenbeMex.Fields.FieldChar fieldChar)
    {
        string bookmarkName = GetBookmarkName();

        if (fieldChar.PreviousSibling is ZenbeMex.Fields.FieldEnd previousEnd && previousEnd.FieldType == ZenbeMex.Fields.FieldType.FieldSet && bookmarkName == lastSetName)
        {
            referenceSkipped = true;

            return;
        }

        referenceSkipped = false;

        AttributeWriter2 content = writer.GetContentWriter();

        content.StartElement(StringTable2.Lookup(-2076298987));

        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldPageRef)
        {
            content.AddAttribute(StringTable2.Lookup(-2076298947), StringTable2.Lookup(-2076800281));
        }
        else if (fieldCode.IndexOf(StringTable2.Lookup(-2076599345), System.StringComparison.Ordinal) != -1)
        {
            content.AddAttribute(StringTable2.Lookup(-2076298947), StringTable2.Lookup(-2076940242));
        }
        else
        {
            content.AddAttribute(StringTable2.Lookup(-2076298947), StringTable2.Lookup(-2076721033));
        }

        content.WriteElement(StringTable2.Lookup(-2076599355), bookmarkName);
    }

    private void WriteReferenceResult(ZenbeMex.Fields.FieldChar fieldChar, ZenbeMex.Fields.FieldType fieldType)
    {
        // Concatenates the text of nodes after the separator, walking with NextNode. As called
        // from VisitFieldSeparator, fieldType equals the separator's own type, so the walk stops
        // at the first FieldEnd it reaches, whichever field that end belongs to.
        ZenbeMex.Node node = fieldChar.NextSibling;

        string result = string.Empty;

        {
            for (; node != null && (!(node is ZenbeMex.Fields.FieldEnd) || fieldType != fieldChar.FieldType); node = node.NextNode())
            {
                result = string.Format(StringTable2.Lookup(-2076897589), result, node.GetText());
            }
        }

        writer.GetContentWriter().WriteText(result);
    }

    /// <summary>
    /// The three fields are reset first, so values from an earlier field never carry over. Only
    /// merge fields get affixes, taken from two switches with their quotes trimmed.
    /// </summary>
    private void ReadFieldCode(ZenbeMex.Fields.FieldChar fieldChar)
    {
        textBefore = string.Empty;

        textAfter = string.Empty;

        fieldCode = string.Empty;

        CollectFieldCode(fieldChar);

        if (fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldMergeField)
        {
            textBefore = FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076722726)).Trim('"');
            textAfter = FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076722781)).Trim('"');
        }
    }

    /// <summary>
    /// Walks siblings after the start, stopping at this field's separator or end. Nested start/end
    /// markers only change nesting, and only top-level text that isn't blank is appended. Example:
    /// { A { B | C } D | R } collects "A" + "D" with no space between them, since separate nodes
    /// are joined directly.
    /// </summary>
    private void CollectFieldCode(ZenbeMex.Fields.FieldChar fieldChar)
    {
        int nesting = 0;

        for (ZenbeMex.Node node = fieldChar.NextSibling; IsInFieldCode(node, nesting); node = node.NextSibling)
        {
            switch (node.NodeType)
            {
                case ZenbeMex.NodeType.FieldStart:
                    nesting++;
                    continue;

                case ZenbeMex.NodeType.FieldEnd:
                    nesting--;
                    continue;
            }

            if (IsCodeText(nesting, node))
            {
                fieldCode += node.GetText();
            }
        }
    }

    private static bool IsInFieldCode(ZenbeMex.Node node, int nesting)
    {
        // Separators and ends stop the walk only at nesting 0. A nested field's separator and end
        // are passed through.
        return node != null && ((node.NodeType != ZenbeMex.NodeType.FieldSeparator && node.NodeType != ZenbeMex.NodeType.FieldEnd) || nesting != 0);
    }

    private static bool IsCodeText(int nesting, ZenbeMex.Node node)
    {
        // Nodes whose text is only spaces are dropped, and text inside nested fields is excluded.
        return nesting == 0 && node.NodeType != ZenbeMex.NodeType.FieldSeparator && StringHelper.IsValid(node.GetText().Trim(' '));
    }

    private void WriteTemplate()
    {
        // Whether the code contains a looked-up switch picks one of two display values, which is
        // then formatted into the element name passed on with isFixed true.
        string display = fieldCode.IndexOf(StringTable2.Lookup(-2076804287), System.StringComparison.Ordinal) == -1 ? StringTable2.Lookup(-2076282815) : StringTable2.Lookup(-2076282776);

        WriteInfoField(string.Format(StringTable2.Lookup(-2076599319), display), true);
    }

    private void WriteMergeField()
    {
        // Column name is read from a switch, with quotes and spaces trimmed.
        string columnName = FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076809667)).Trim('"').Trim(' ');

        AttributeWriter2 content = writer.GetContentWriter();

        // The before-text span is begun with first-pass off and first-pass is restored right
        // after, so only that span is written outside first-pass mode.
        if (StringHelper.IsValid(textBefore))
        {
            writer.SetFirstPass(false);

            groupWriter.BeginSpan(new ZenbeMex.Run(writer.GetDocument(), textBefore));

            writer.SetFirstPass(true);
        }

        groupWriter.BeginSpan();

        content.StartElement(StringTable2.Lookup(-2076296022));

        content.AddAttribute(StringTable2.Lookup(-2076599803), columnName);

        WriteDatabaseAttributes();

        // The element's body is formatted from the column name, so the column name appears in the
        // output in place of merged data.
        writer.GetContentWriter().WriteText(string.Format(StringTable2.Lookup(-2076974481), columnName));

        content.EndElement(StringTable2.Lookup(-2076296022));

        groupWriter.EndSpan();
    }

    /// <summary>
    /// Next-record and merge-record fields write an element that holds only the database
    /// attributes.
    /// </summary>
    private void WriteNextRecord()
    {
        AttributeWriter2 content = writer.GetContentWriter();

        content.StartElement(StringTable2.Lookup(-2076296035));

        WriteDatabaseAttributes();

        content.EndElement(StringTable2.Lookup(-2076296035));
    }

    private void WriteMergeRecord()
    {
        AttributeWriter2 content = writer.GetContentWriter();

        content.StartElement(StringTable2.Lookup(-2076296068));

        WriteDatabaseAttributes();

        content.EndElement(StringTable2.Lookup(-2076296068));
    }

    /// <summary>
    /// The first attribute is added only when neither round-trip nor fixed layout is active. The
    /// second attribute and the element are always written, with empty or fixed values.
    /// </summary>
    private void WriteDatabaseAttributes()
    {
        AttributeWriter2 content = writer.GetContentWriter();

        if (!writer.IsRoundTrip() && !writer.IsFixedLayout())
        {
            content.AddAttribute(StringTable2.Lookup(-2076599762), string.Empty);
        }

        content.AddAttribute(StringTable2.Lookup(-2076599723), string.Empty);

        content.WriteElement(StringTable2.Lookup(-2076599681), StringTable2.Lookup(-2076873820));
    }

    internal ZenbeMex.VisitorAction VisitFieldEnd(ZenbeMex.Fields.FieldEnd fieldEnd)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        // Checked before the nested test, so nested ends can also switch first-pass mode off.
        // Example: depth 2 with hasFieldOutput true and no picture note keeps it on; depth 1
        // switches it off.
        if (ShouldClearFirstPass())
        {
            writer.SetFirstPass(false);
        }

        // Nested end: only depth changes. Continuing the REF/PAGE example, the PAGE end sees depth
        // 2, lowers it to 1 and returns SkipThisNode.
        if (IsNestedEnd(fieldEnd))
        {
            if (CountsDepth(fieldEnd))
            {
                writer.SetFieldDepth(writer.GetFieldDepth() - 1);
            }

            return ZenbeMex.VisitorAction.SkipThisNode;
        }

        switch (fieldEnd.FieldType)
        {
            // SET clears section-open for every top-level end, including ones ShouldSkipEnd then
            // skips.
            case ZenbeMex.Fields.FieldType.FieldSet:
                writer.SetSectionOpen(false);
                break;
        }

        // Skipped ends return before the depth decrement, pairing with a skipped start that never
        // incremented.
        if (ShouldSkipEnd(fieldEnd))
        {
            writer.SetCurrentNode(fieldEnd, null);

            return ZenbeMex.VisitorAction.Continue;
        }

        if (fieldEnd.ParentParagraph.IsInBody() || !writer.IsFlowLayout())
        {
            // Same mode split as the start. Paginated or results-only output goes through
            // WriteFieldEndAsCode, which acts only for TOC and index fields.
            if (!writer.IsPaginated() && writer.GetLayoutMode() != ExportFlags3.FieldResultsOnly)
            {
                imageContext.BeginNode(fieldEnd);

                WriteFieldEnd(fieldEnd, content);

                imageContext.EndNode(fieldEnd);
            }
            else
            {
                WriteFieldEndAsCode(fieldEnd);
            }
        }

        writer.SetCurrentNode(fieldEnd, null);

        switch (fieldEnd.FieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldMergeField:
                writer.SetPictureNote(false);
                break;
        }

        // Mirrors CountsDepth. In the REF example the REF end sees depth 1, is not nested, is
        // written, and this lowers depth to 0.
        if (fieldEnd.FieldType != ZenbeMex.Fields.FieldType.FieldHyperlink && !FormatHelper3.IsTocOrIndexField(fieldEnd))
        {
            writer.SetFieldDepth(writer.GetFieldDepth() - 1);
        }

        if (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldPageRef)
        {
            writer.SetSpaceBefore(false);
        }

        if (FormatHelper3.IsTocOrIndexField(fieldEnd))
        {
            writer.SetHeadingOpen(false);
        }

        return ZenbeMex.VisitorAction.Continue;
    }

    private void WriteFieldEndAsCode(ZenbeMex.Fields.FieldEnd fieldEnd)
    {
        if (FormatHelper3.IsTocOrIndexField(fieldEnd))
        {
            documentWriter.WriteParagraphWithFlags(fieldEnd.ParentParagraph, false, false);
        }
    }

    /// <summary>
    /// Closes what the start opened, in a fixed order: hyperlink element, reference element,
    /// sequence element, TOC/index. Then the span, and last the after-text span for merge fields.
    /// The hyperlink test repeats StartHyperlink's target check, so an element is closed only when
    /// one was started.
    /// </summary>
    private void WriteFieldEnd(ZenbeMex.Fields.FieldEnd fieldEnd, AttributeWriter2 content)
    {
        if (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink && FormatHelper3.ResolveLinkTarget(fieldCode, writer.GetDocument().GetOriginalPath(), false) != null)
        {
            content.EndElement(StringTable2.Lookup(-2076599711));
        }

        if (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldPageRef || fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldRef)
        {
            EndReference();
        }

        if (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldSequence)
        {
            content.EndElement(StringTable2.Lookup(-2076295233));
        }

        if (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldSet)
        {
            writer.SetSectionOpen(false);
        }

        if (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldTOC || fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldIndex)
        {
            EndTocOrIndex(fieldEnd);
        }

        if (ClosesSpan(fieldEnd))
        {
            groupWriter.EndSpan();
        }

        // textAfter is non-empty only after a merge field. Its span opens once the field's own
        // span has been handled.
        if (StringHelper.IsValid(textAfter))
        {
            groupWriter.BeginSpan(new ZenbeMex.Run(writer.GetDocument(), textAfter));
        }
    }

    /// <summary>
    /// Ends the span that a start writer left open. IsHandled covers omitted types, for which no
    /// span was opened, and types whose writers close their own span. A hyperlink whose target
    /// doesn't resolve opened no span and is excluded too. Example: a sequence field is neither, so
    /// its span from StartSequence ends here.
    /// </summary>
    private bool ClosesSpan(ZenbeMex.Fields.FieldEnd fieldEnd)
    {
        string target = FormatHelper3.ResolveLinkTarget(fieldCode, writer.GetDocument().GetOriginalPath(), false);

        return !IsHandled(fieldEnd.FieldType) && (target != null || !(fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink));
    }

    /// <summary>
    /// A skipped reference wrote no element, so nothing is closed and referenceSkipped stays set.
    /// </summary>
    private void EndReference()
    {
        if (IsSkippedReference())
        {
            return;
        }

        writer.GetContentWriter().EndElement(StringTable2.Lookup(-2076298987));

        referenceSkipped = false;
    }

    private bool IsSkippedReference()
    {
        // Re-derives the bookmark from fieldCode and requires it to still match lastSetName as
        // well as the skip flag.
        return GetBookmarkName() == lastSetName && referenceSkipped;
    }

    private bool ShouldClearFirstPass()
    {
        return writer.GetFieldDepth() <= 1 || !hasFieldOutput || writer.IsPictureNote();
    }

    private bool IsNestedEnd(ZenbeMex.Fields.FieldEnd fieldEnd)
    {
        // TOC and index ends are never nested. Other ends are nested above depth 1, and hyperlink
        // ends already at depth 1, since a hyperlink never raised the depth itself.
        return !FormatHelper3.IsTocOrIndexField(fieldEnd)
            && (writer.GetFieldDepth() > 1 || (fieldEnd.FieldType == ZenbeMex.Fields.FieldType.FieldHyperlink && writer.GetFieldDepth() > 0));
    }

    private bool ShouldSkipEnd(ZenbeMex.Fields.FieldEnd fieldEnd)
    {
        // Mirrors ShouldSkipStart but looks backward for the start with HasStartInParagraph. It
        // has no check-box exception, and an end inside a SmartTag is skipped.
        if (writer.GetLayoutMode() != ExportFlags3.IgnoreFields && (HasStartInParagraph(fieldEnd) || FormatHelper3.IsTocOrIndexField(fieldEnd)))
        {
            return fieldEnd.ParentNode is ZenbeMex.Markup.SmartTag;
        }

        return true;
    }

    internal ZenbeMex.VisitorAction VisitFieldSeparator(ZenbeMex.Fields.FieldSeparator separator)
    {
        // Skips the separator of a field nested one level inside a counted top-level field, unless
        // a TOC or index heading is open. Deeper separators pass this test.
        if (writer.GetFieldDepth() > 1 && !writer.IsHeadingOpen() && writer.GetFieldDepth() == 2)
        {
            return ZenbeMex.VisitorAction.SkipThisNode;
        }

        // With fields ignored, or outside the body in flow layout, nothing is changed.
        if (writer.GetLayoutMode() == ExportFlags3.IgnoreFields || !separator.ParentParagraph.IsInBody() && writer.IsFlowLayout())
        {
            return ZenbeMex.VisitorAction.Continue;
        }

        if (separator.FieldType == ZenbeMex.Fields.FieldType.FieldPageRef)
        {
            writer.SetSpaceBefore(true);
        }

        // Sets first-pass mode for the result part according to the field type and whether the
        // field ends in this paragraph.
        writer.SetFirstPass(IsFirstPassType(separator.FieldType));

        // Reference and sequence results are copied as text here, because their start writers left
        // an element open to hold it.
        if (ShouldWriteReferenceResult(separator))
        {
            WriteReferenceResult(separator, separator.FieldType);
        }

        writer.SetCurrentNode(separator, null);

        if (separator.ParentParagraph.IsInBody() || !writer.IsFlowLayout())
        {
            if (!writer.IsPaginated() && writer.GetLayoutMode() != ExportFlags3.FieldResultsOnly)
            {
                // Only EndNode is called, on the same mode test the start used around its writer.
                imageContext.EndNode(separator);
            }
        }

        return ZenbeMex.VisitorAction.Continue;
    }

    private bool ShouldWriteReferenceResult(ZenbeMex.Fields.FieldSeparator separator)
    {
        // Requires a reference that wasn't skipped, or a sequence, outside paginated and
        // results-only modes. A heading being open then rules it out.
        if (((IsReferenceType(separator.FieldType) && !IsSkippedReference()) || separator.FieldType == ZenbeMex.Fields.FieldType.FieldSequence) && !writer.IsPaginated() && writer.GetLayoutMode() != ExportFlags3.FieldResultsOnly)
        {
            return !writer.IsHeadingOpen();
        }

        return false;
    }

    private static bool IsReferenceType(ZenbeMex.Fields.FieldType fieldType)
    {
        return fieldType == ZenbeMex.Fields.FieldType.FieldRef || fieldType == ZenbeMex.Fields.FieldType.FieldPageRef;
    }

    /// <summary>
    /// Scans the paragraph's direct children after the field char. Each start raises nesting before
    /// it is checked, and each end is checked before it lowers nesting. Example: [START REF, START
    /// PAGE, END PAGE, END REF] reaches END PAGE at nesting 1 (no match), drops to 0, then END REF
    /// matches by type at 0 and returns true.
    /// </summary>
    private static bool HasEndInParagraph(ZenbeMex.Fields.FieldChar fieldChar)
    {
        ZenbeMex.Paragraph paragraph = fieldChar.ParentParagraph;

        int nesting = 0;

        for (int i = paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false).IndexOf(fieldChar) + 1; i < paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false).Count; i++)
        {
            ZenbeMex.Node node = paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false)[i];

            if (node.NodeType == ZenbeMex.NodeType.FieldStart)
            {
                nesting++;
            }

            // Reaching a start that Matches the field char ends the scan with false.
            if ((node.NodeType == ZenbeMex.NodeType.FieldStart) && node.Matches(fieldChar))
            {
                return false;
            }

            if (IsMatchingEnd(fieldChar, node, nesting))
            {
                return true;
            }

            if (node.NodeType == ZenbeMex.NodeType.FieldEnd)
            {
                nesting--;
            }
        }
        return false;
    }

    private static bool IsMatchingEnd(ZenbeMex.Fields.FieldChar fieldChar, ZenbeMex.Node node, int nesting)
    {
        return node.NodeType == ZenbeMex.NodeType.FieldEnd && ((ZenbeMex.Fields.FieldEnd)node).FieldType == fieldChar.FieldType && nesting == 0;
    }

    /// <summary>
    /// Backward mirror of HasEndInParagraph, with ends raising nesting and starts checked before
    /// lowering it. A match needs a start of the same type at nesting 0.
    /// </summary>
    private static bool HasStartInParagraph(ZenbeMex.Fields.FieldChar fieldChar)
    {
        ZenbeMex.Paragraph paragraph = fieldChar.ParentParagraph;

        int nesting = 0;

        for (int i = paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false).IndexOf(fieldChar) - 1; i >= 0; i--)
        {
            ZenbeMex.Node node = paragraph.GetChildNodes(ZenbeMex.NodeType.Any, false)[i];

            if (node.NodeType == ZenbeMex.NodeType.FieldEnd)
            {
                nesting++;
            }

            if ((node.NodeType == ZenbeMex.NodeType.FieldEnd) && node.Matches(fieldChar))
            {
                return false;
            }

            if (IsMatchingStart(fieldChar, node, nesting))
            {
                return true;
            }

            if (node.NodeType == ZenbeMex.NodeType.FieldStart)
            {
                nesting--;
            }
        }
        return false;
    }

    private static bool IsMatchingStart(ZenbeMex.Fields.FieldChar fieldChar, ZenbeMex.Node node, int nesting)
    {
        return node.NodeType == ZenbeMex.NodeType.FieldStart && ((ZenbeMex.Fields.FieldStart)node).FieldType == fieldChar.FieldType && nesting == 0;
    }

    /// <summary>
    /// Writes a self-contained element with the leading name and the parameter value taken from the
    /// code. The name is recorded so a reference to it directly after this field is skipped.
    /// </summary>
    private void WriteSetField()
    {
        AttributeWriter2 content = writer.GetContentWriter();

        string name = FormatHelper3.ExtractLeadingValue(fieldCode);

        groupWriter.BeginSpan();

        content.StartElement(StringTable2.Lookup(-2076298840));

        content.AddAttribute(StringTable2.Lookup(-2076579244), name);

        content.WriteElement(StringTable2.Lookup(-2076599652), StringTable2.Lookup(-2076734161));

        content.WriteText(FormatHelper3.ExtractParameterValue(fieldCode, name));

        content.EndElement(StringTable2.Lookup(-2076298840));

        groupWriter.EndSpan();

        lastSetName = name;
    }

    /// <summary>
    /// A missing form field writes nothing, not even a span. The result text is split into
    /// alternating whitespace and non-whitespace runs; text runs are written directly, whitespace
    /// runs go to WriteSpaces with their position.
    /// </summary>
    private void WriteTextInput(ZenbeMex.Fields.FormField formField)
    {
        if (formField == null)
        {
            return;
        }

        AttributeWriter2 content = writer.GetContentWriter();

        groupWriter.BeginSpan();

        content.StartElement(StringTable2.Lookup(-2076599676));

        content.WriteElement(StringTable2.Lookup(-2076296600), formField.GetHelpInfo().GetText());

        var parts = SplitByWhitespace(formField.Result);

        for (int i = 0; i < parts.Count; i++)
        {
            string part = parts[i];
            if (StringHelper.IsWhiteSpace(part))
            {
                WriteSpaces(part.Length, i == 0, i == parts.Count - 1);
            }
            else
            {
                content.WriteText(part);
            }
        }

        content.EndElement(StringTable2.Lookup(-2076599676));

        groupWriter.EndSpan();
    }

    /// <summary>
    /// Cuts text at each switch between whitespace and non-whitespace, so joining the parts gives
    /// back the input. Example "  ab c" gives {"  ", "ab", " ", "c"}. Empty input gives an empty
    /// list.
    /// </summary>
    private static System.Collections.Generic.List<string> SplitByWhitespace(string text)
    {
        var parts = new System.Collections.Generic.List<string>();

        if (text.Length == 0)
        {
            return parts;
        }

        System.Text.StringBuilder current = new System.Text.StringBuilder();

        current.Append(text[0]);

        for (int i = 1; i < text.Length; i++)
        {
            char ch = text[i];
            char previous = text[i - 1];
            if (char.IsWhiteSpace(ch) != char.IsWhiteSpace(previous))
            {
                parts.Add(current.ToString());
                current.Length = 0;
            }

            current.Append(ch);
        }

        if (current.Length > 0)
        {
            parts.Add(current.ToString());
        }

        return parts;
    }

    /// <summary>
    /// A single whitespace character becomes an empty tag at either edge and looked-up text inside.
    /// Longer runs: a leading run of 3 becomes one tag with count 3. An inner or trailing run of 3
    /// becomes the text plus a tag with count 2. The character itself is not kept; only its count
    /// matters.
    /// </summary>
    private void WriteSpaces(int count, bool isFirst, bool isLast)
    {
        if (count <= 0)
        {
            return;
        }

        AttributeWriter2 content = writer.GetContentWriter();

        if (count == 1)
        {
            if (isFirst || isLast)

            {
                content.WriteEmptyTag(StringTable2.Lookup(-2076584628));
            }
            else
            {
                content.WriteText(StringTable2.Lookup(-2076895500));
            }
        }
        else
        {
            if (isFirst)
            {
                content.WriteEmptyTagWithAttributes(StringTable2.Lookup(-2076584628), StringTable2.Lookup(-2076299051), count);
            }
            else
            {
                content.WriteText(StringTable2.Lookup(-2076895500));

                content.WriteEmptyTagWithAttributes(StringTable2.Lookup(-2076584628), StringTable2.Lookup(-2076299051), count - 1);
            }
        }
    }

    private void WriteFixedInfoField(string elementName)
    {
        WriteInfoField(elementName, true);
    }

    /// <summary>
    /// Non-fixed fields get looked-up body text and fixed fields empty text. Both end with the same
    /// raw text inside one span.
    /// </summary>
    private void WriteInfoField(string elementName, bool isFixed)
    {
        string text = !isFixed ? StringTable2.Lookup(-2076599634) : string.Empty;

        groupWriter.BeginSpan();

        writer.GetContentWriter().StartElement(elementName);

        writer.GetContentWriter().WriteText(text);

        writer.GetContentWriter().WriteRaw(StringTable2.Lookup(-2076973731));

        groupWriter.EndSpan();
    }

    /// <summary>
    /// Writes nothing without a form field or under the strict schema option. IsOmitted uses the
    /// same schema test for drop-downs. Each item becomes a child element, followed by the selected
    /// text.
    /// </summary>
    private void WriteDropDown(ZenbeMex.Fields.FormField formField)
    {
        if (formField == null)
        {
            return;
        }

        if (writer.GetSaveOptions().IsStrictSchema11)
        {
            return;
        }

        AttributeWriter2 content = writer.GetContentWriter();

        groupWriter.BeginSpan();

        content.WriteRaw(StringTable2.Lookup(-2076599596));

        foreach (string item in formField.DropDownItems)
        {
            content.StartElement(StringTable2.Lookup(-2076599555));

            content.WriteElement(StringTable2.Lookup(-2076599572), item);

            content.EndElement(StringTable2.Lookup(-2076599555));
        }

        content.WriteText(formField.GetSelectedText());

        content.EndElement(StringTable2.Lookup(-2076599021));

        groupWriter.EndSpan();
    }

    private void WriteCheckBox(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // ShouldSkipStart skips a check box whose form field can't be found, so formField is
        // non-null on this path.
        ZenbeMex.Fields.FormField formField = FindFormField(fieldChar);

        AttributeWriter2 content = writer.GetContentWriter();

        // Without an exact size the default 9 is formatted as the length, and the same value goes
        // into two attributes.
        string size = writer.FormatLengthValue(formField.IsCheckBoxExactSize ? formField.CheckBoxSize : 9);

        groupWriter.BeginSpan();

        content.StartElement(StringTable2.Lookup(-2076599034));

        content.AddAttribute(StringTable2.Lookup(-2076598997), attributeSource.NextControlName());

        content.AddAttribute(StringTable2.Lookup(-2076598947), size);

        content.AddAttribute(StringTable2.Lookup(-2076598963), size);

        content.AddAttribute(StringTable2.Lookup(-2076587075), StringTable2.Lookup(-2076307972));

        // The value from GetTableDepth is written into the element and then incremented, so
        // successive check boxes get successive numbers.
        content.WriteElement(StringTable2.Lookup(-2076599034), string.Format(StringTable2.Lookup(-2076598916), writer.GetTableDepth()));

        content.EndElement(StringTable2.Lookup(-2076599034));

        groupWriter.EndSpan();

        writer.SetTableDepth(writer.GetTableDepth() + 1);
    }

    private void WriteDateField(string elementName)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        groupWriter.BeginSpan();

        content.StartElement(elementName);

        // Locked fields also carry their stored result as a parsed date. It is read with invariant
        // culture and adjusted to UTC, and text that doesn't parse becomes DateTime.MinValue,
        // which is still formatted and written.
        if (currentField.IsLocked)
        {
            if (!System.DateTime.TryParse(currentField.Result, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault | System.Globalization.DateTimeStyles.AdjustToUniversal, out var value))
            {
                value = System.DateTime.MinValue;
            }

            string formatted = value.ToString(GetDateFormat(), System.Globalization.CultureInfo.InvariantCulture);
            content.AddAttribute(StringTable2.Lookup(-2076598941), formatted);

            content.AddAttribute(StringTable2.Lookup(-2076295203), StringTable2.Lookup(-2076897078));
        }

        // A quoted picture in the code links the element to a new data style name; otherwise fixed
        // raw text is written. The field's stored result follows either way.
        if (StringHelper.IsValid(FormatHelper3.ExtractQuotedValue(fieldCode)))
        {
            content.WriteElement(StringTable2.Lookup(-2076598891), attributeSource.NextDataStyleName());
        }
        else
        {
            content.WriteRaw(StringTable2.Lookup(-2076874239));
        }
        content.WriteText(currentField.Result);

        content.EndElement(elementName);

        groupWriter.EndSpan();
    }

    /// <summary>
    /// Compares where two looked-up markers first occur in the quoted picture. When the first is
    /// not before the second, the first format is returned.
    /// </summary>
    private string GetDateFormat()
    {
        string pattern = FormatHelper3.ExtractQuotedValue(fieldCode);

        int firstIndex = StringHelper.IndexOf(pattern, StringTable2.Lookup(-2076897081));
        int secondIndex = StringHelper.IndexOf(pattern, StringTable2.Lookup(-2076887266));
        if (firstIndex >= secondIndex)
        {
            return StringTable2.Lookup(-2076896943);
        }

        return StringTable2.Lookup(-2076598863);
    }

    /// <summary>
    /// An unresolvable target writes nothing, and WriteFieldEnd and ClosesSpan repeat the same
    /// test. No span is opened while a heading is open, matching IsOmitted for hyperlinks. The
    /// element stays open until the field end.
    /// </summary>
    private void StartHyperlink()
    {
        AttributeWriter2 content = writer.GetContentWriter();

        string target = FormatHelper3.ResolveLinkTarget(fieldCode, writer.GetDocument().GetOriginalPath(), false);

        if (target == null)
        {
            return;
        }

        if (!writer.IsHeadingOpen())
        {
            groupWriter.BeginSpan();
        }

        content.StartElement(StringTable2.Lookup(-2076599711));

        content.AddAttribute(StringTable2.Lookup(-2076598817), StringTable2.Lookup(-2076255345));

        string targetFrame = FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076722810)).Trim('"').Trim(' ');

        if (StringHelper.IsValid(targetFrame))
        {
            content.AddAttribute(StringTable2.Lookup(-2076598834), targetFrame);
        }

        content.WriteElement(StringTable2.Lookup(-2076717652), target);
    }

    /// <summary>
    /// The span and element stay open; the separator copies the result into them, and WriteFieldEnd
    /// and ClosesSpan close both. Without a name switch the two name attributes are left out.
    /// </summary>
    private void StartSequence()
    {
        AttributeWriter2 content = writer.GetContentWriter();

        string name = FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076829324));

        groupWriter.BeginSpan();

        content.StartElement(StringTable2.Lookup(-2076295233));

        if (name != null)
        {
            content.AddAttribute(StringTable2.Lookup(-2076579244), name);

            content.AddAttribute(StringTable2.Lookup(-2076598801), string.Format(StringTable2.Lookup(-2076599268), name));
        }

        content.WriteElement(StringTable2.Lookup(-2076599293), FormatHelper3.MapFontCategory(fieldCode));
    }

    /// <summary>
    /// Self-contained: the element takes its format attribute from MapFontCategory applied to the
    /// code.
    /// </summary>
    private void WritePageNumber()
    {
        AttributeWriter2 content = writer.GetContentWriter();

        groupWriter.BeginSpan();

        content.StartElement(StringTable2.Lookup(-2076299036));

        content.AddAttribute(StringTable2.Lookup(-2076599293), FormatHelper3.MapFontCategory(fieldCode));

        content.WriteElement(StringTable2.Lookup(-2076599244), StringTable2.Lookup(-2076997155));

        content.EndElement(StringTable2.Lookup(-2076299036));

        groupWriter.EndSpan();
    }

    /// <summary>
    /// Self-contained span and element, with the MapFontCategory value as its only child.
    /// </summary>
    private void WriteStatistic(string elementName)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        groupWriter.BeginSpan();

        content.StartElement(elementName);

        content.WriteElement(StringTable2.Lookup(-2076599293), FormatHelper3.MapFontCategory(fieldCode));

        content.EndElement(elementName);

        groupWriter.EndSpan();
    }

    /// <summary>
    /// Self-contained span and element carrying the property name as written in the code.
    /// </summary>
    private void WriteUserDefinedProperty(string propertyName)
    {
        AttributeWriter2 content = writer.GetContentWriter();

        groupWriter.BeginSpan();

        content.StartElement(StringTable2.Lookup(-2076295298));

        content.WriteElement(StringTable2.Lookup(-2076579244), propertyName);

        content.EndElement(StringTable2.Lookup(-2076295298));

        groupWriter.EndSpan();
    }

    /// <summary>
    /// currentField must be a FieldDocVariable, since the cast throws otherwise. No span is opened,
    /// which matches IsOmitted returning true for this type.
    /// </summary>
    private void WriteDocVariable()
    {
        string variableName = ((ZenbeMex.Fields.FieldDocVariable)currentField).VariableName;

        AttributeWriter2 content = writer.GetContentWriter();

        content.OpenTag(StringTable2.Lookup(-2076295720));

        content.WriteAttribute(StringTable2.Lookup(-2076579244), variableName);

        content.CloseTag();
    }

    /// <summary>
    /// Searches following siblings for the form field, stopping with null at the first field end or
    /// when siblings run out.
    /// </summary>
    private static ZenbeMex.Fields.FormField FindFormField(ZenbeMex.Fields.FieldChar fieldChar)
    {
        ZenbeMex.Node node = fieldChar.NextSibling;

        for (; node != null && node.NodeType != ZenbeMex.NodeType.FormField; node = node.NextSibling)
        {
            if (node.NodeType == ZenbeMex.NodeType.FieldEnd)
            {
                return null;
            }
        }

        return (ZenbeMex.Fields.FormField)node;
    }

    private string GetBookmarkName()
    {
        // Bookmark name from a switch in the code, quotes and spaces trimmed. Start and end of a
        // reference both call this, and fieldCode must still hold that field's code when they do.
        return FormatHelper3.ExtractFieldValue(fieldCode, StringTable2.Lookup(-2076829389)).Trim('"').Trim(' ');
    }

    /// <summary>
    /// The data-loss warning is raised for every advance field. Text is written only when
    /// HasAdvanceText allows it.
    /// </summary>
    private void WriteAdvance()
    {
        writer.RaiseWarning(ZenbeMex.WarningType.DataLoss, StringTable2.Lookup(-2076599203));

        if (!HasAdvanceText())
        {
            return;
        }

        groupWriter.BeginSpan();

        writer.GetContentWriter().WriteText(GetAdvanceText());

        groupWriter.EndSpan();
    }

    private bool HasAdvanceText()
    {
        string text = GetAdvanceText();

        // Text containing a backslash counts as absent, so advance codes with further switches
        // write nothing.
        return StringHelper.IsValid(text) && text.IndexOf('\\') == -1;
    }

    private string GetAdvanceText()
    {
        // The text after the looked-up key, found case-insensitively through the lowercase copy;
        // seven characters past the match start are skipped, then spaces trimmed.
        return fieldCode.Substring(fieldCode.ToLower().IndexOf(StringTable2.Lookup(-2076599146), System.StringComparison.Ordinal) + 7).Trim(' ');
    }

    private static bool CountsDepth(ZenbeMex.Fields.FieldChar fieldChar)
    {
        // Hyperlink, TOC and index fields don't change depth at start or end, so the fields inside
        // them are visited as top-level fields.
        return fieldChar.FieldType != ZenbeMex.Fields.FieldType.FieldHyperlink && !FormatHelper3.IsTocOrIndexField(fieldChar);
    }

    private static bool IsDateType(ZenbeMex.Fields.FieldType fieldType)
    {
        return fieldType == ZenbeMex.Fields.FieldType.FieldSaveDate || fieldType == ZenbeMex.Fields.FieldType.FieldCreateDate || fieldType == ZenbeMex.Fields.FieldType.FieldPrintDate || fieldType == ZenbeMex.Fields.FieldType.FieldDate || fieldType == ZenbeMex.Fields.FieldType.FieldTime;
    }

    /// <summary>
    /// Returns false, so the start is written, only when fields aren't ignored, the field ends in
    /// this paragraph or is a TOC/index, and its parent isn't a SmartTag. Even then a check box
    /// without a form field is skipped.
    /// </summary>
    private bool ShouldSkipStart(ZenbeMex.Fields.FieldChar fieldChar)
    {
        if (writer.GetLayoutMode() != ExportFlags3.IgnoreFields)
        {
            if ((endsInParagraph || FormatHelper3.IsTocOrIndexField(fieldChar)) && !(fieldChar.ParentNode is ZenbeMex.Markup.SmartTag))
            {
                return fieldChar.FieldType == ZenbeMex.Fields.FieldType.FieldFormCheckBox && FindFormField(fieldChar) == null;
            }
        }

        return true;
    }

    /// <summary>
    /// Types for which no start span is opened and no inline is written in the paginated path.
    /// Hyperlinks depend on an open heading, drop-downs on the strict schema option and advance
    /// fields on their text.
    /// </summary>
    private bool IsOmitted(ZenbeMex.Fields.FieldType fieldType)
    {
        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldHyperlink:
                return writer.IsHeadingOpen();
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
                return writer.GetSaveOptions().IsStrictSchema11;
            case ZenbeMex.Fields.FieldType.FieldAdvance:
                return !HasAdvanceText();
            case ZenbeMex.Fields.FieldType.FieldNone:
            case ZenbeMex.Fields.FieldType.FieldCannotParse:
            case ZenbeMex.Fields.FieldType.FieldRefNoKeyword:
            case ZenbeMex.Fields.FieldType.FieldRef:
            case ZenbeMex.Fields.FieldType.FieldIndexEntry:
            case ZenbeMex.Fields.FieldType.FieldIf:
            case ZenbeMex.Fields.FieldType.FieldIndex:
            case ZenbeMex.Fields.FieldType.FieldTOCEntry:
            case ZenbeMex.Fields.FieldType.FieldStyleRef:
            case ZenbeMex.Fields.FieldType.FieldRefDoc:
            case ZenbeMex.Fields.FieldType.FieldTOC:
            case ZenbeMex.Fields.FieldType.FieldInfo:
            case ZenbeMex.Fields.FieldType.FieldNumChars:
            case ZenbeMex.Fields.FieldType.FieldFormula:
            case ZenbeMex.Fields.FieldType.FieldQuote:
            case ZenbeMex.Fields.FieldType.FieldPageRef:
            case ZenbeMex.Fields.FieldType.FieldAsk:
            case ZenbeMex.Fields.FieldType.FieldFillIn:
            case ZenbeMex.Fields.FieldType.FieldNext:
            case ZenbeMex.Fields.FieldType.FieldNextIf:
            case ZenbeMex.Fields.FieldType.FieldSkipIf:
            case ZenbeMex.Fields.FieldType.FieldMergeRec:
            case ZenbeMex.Fields.FieldType.FieldDDE:
            case ZenbeMex.Fields.FieldType.FieldGlossary:
            case ZenbeMex.Fields.FieldType.FieldPrint:
            case ZenbeMex.Fields.FieldType.FieldGoToButton:
            case ZenbeMex.Fields.FieldType.FieldMacroButton:
            case ZenbeMex.Fields.FieldType.FieldAutoNumOutline:
            case ZenbeMex.Fields.FieldType.FieldAutoNumLegal:
            case ZenbeMex.Fields.FieldType.FieldAutoNum:
            case ZenbeMex.Fields.FieldType.FieldLink:
            case ZenbeMex.Fields.FieldType.FieldSymbol:
            case ZenbeMex.Fields.FieldType.FieldUserAddress:
            case ZenbeMex.Fields.FieldType.FieldBarcode:
            case ZenbeMex.Fields.FieldType.FieldDocVariable:
            case ZenbeMex.Fields.FieldType.FieldSection:
            case ZenbeMex.Fields.FieldType.FieldSectionPages:
            case ZenbeMex.Fields.FieldType.FieldIncludeText:
            case ZenbeMex.Fields.FieldType.FieldFileSize:
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
            case ZenbeMex.Fields.FieldType.FieldTOA:
            case ZenbeMex.Fields.FieldType.FieldTOAEntry:
            case ZenbeMex.Fields.FieldType.FieldMergeSeq:
            case ZenbeMex.Fields.FieldType.FieldPrivate:
            case ZenbeMex.Fields.FieldType.FieldAutoText:
            case ZenbeMex.Fields.FieldType.FieldCompare:
            case ZenbeMex.Fields.FieldType.FieldAutoTextList:
            case ZenbeMex.Fields.FieldType.FieldListNum:
            case ZenbeMex.Fields.FieldType.FieldHtmlActiveX:
            case ZenbeMex.Fields.FieldType.FieldBidiOutline:
            case ZenbeMex.Fields.FieldType.FieldAddressBlock:
            case ZenbeMex.Fields.FieldType.FieldGreetingLine:
                return true;
            case ZenbeMex.Fields.FieldType.FieldFootnoteRef:
            case ZenbeMex.Fields.FieldType.FieldSet:
            case ZenbeMex.Fields.FieldType.FieldSequence:
            case ZenbeMex.Fields.FieldType.FieldTitle:
            case ZenbeMex.Fields.FieldType.FieldSubject:
            case ZenbeMex.Fields.FieldType.FieldAuthor:
            case ZenbeMex.Fields.FieldType.FieldKeyword:
            case ZenbeMex.Fields.FieldType.FieldComments:
            case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
            case ZenbeMex.Fields.FieldType.FieldCreateDate:
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
            case ZenbeMex.Fields.FieldType.FieldRevisionNum:
            case ZenbeMex.Fields.FieldType.FieldEditTime:
            case ZenbeMex.Fields.FieldType.FieldNumPages:
            case ZenbeMex.Fields.FieldType.FieldNumWords:
            case ZenbeMex.Fields.FieldType.FieldFileName:
            case ZenbeMex.Fields.FieldType.FieldTemplate:
            case ZenbeMex.Fields.FieldType.FieldDate:
            case ZenbeMex.Fields.FieldType.FieldTime:
            case ZenbeMex.Fields.FieldType.FieldPage:
            case ZenbeMex.Fields.FieldType.FieldInclude:
            case ZenbeMex.Fields.FieldType.FieldData:
            case ZenbeMex.Fields.FieldType.FieldDDEAuto:
            case ZenbeMex.Fields.FieldType.FieldEquation:
            case ZenbeMex.Fields.FieldType.FieldImport:
            case ZenbeMex.Fields.FieldType.FieldEmbed:
            case ZenbeMex.Fields.FieldType.FieldMergeField:
            case ZenbeMex.Fields.FieldType.FieldUserName:
            case ZenbeMex.Fields.FieldType.FieldUserInitials:
            case ZenbeMex.Fields.FieldType.FieldIncludePicture:
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
            case ZenbeMex.Fields.FieldType.FieldDatabase:
            case ZenbeMex.Fields.FieldType.FieldAddin:
            case ZenbeMex.Fields.FieldType.FieldDocProperty:
            case ZenbeMex.Fields.FieldType.FieldOcx:
                return false;
            default:
                // Any other type is omitted only when its numeric value falls inside the range
                // tested here.
                return (int)fieldType >= 6301 && (int)fieldType <= 6302;
        }
    }

    /// <summary>
    /// Types for which ClosesSpan must not end a span: omitted ones, plus those whose start writers
    /// already end their own span or open none.
    /// </summary>
    private bool IsHandled(ZenbeMex.Fields.FieldType fieldType)
    {
        if (IsOmitted(fieldType))
        {
            return true;
        }

        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldSet:
            case ZenbeMex.Fields.FieldType.FieldTitle:
            case ZenbeMex.Fields.FieldType.FieldSubject:
            case ZenbeMex.Fields.FieldType.FieldAuthor:
            case ZenbeMex.Fields.FieldType.FieldKeyword:
            case ZenbeMex.Fields.FieldType.FieldComments:
            case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
            case ZenbeMex.Fields.FieldType.FieldCreateDate:
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
            case ZenbeMex.Fields.FieldType.FieldRevisionNum:
            case ZenbeMex.Fields.FieldType.FieldEditTime:
            case ZenbeMex.Fields.FieldType.FieldNumPages:
            case ZenbeMex.Fields.FieldType.FieldNumWords:
            case ZenbeMex.Fields.FieldType.FieldFileName:
            case ZenbeMex.Fields.FieldType.FieldTemplate:
            case ZenbeMex.Fields.FieldType.FieldDate:
            case ZenbeMex.Fields.FieldType.FieldTime:
            case ZenbeMex.Fields.FieldType.FieldPage:
            case ZenbeMex.Fields.FieldType.FieldMergeField:
            case ZenbeMex.Fields.FieldType.FieldUserName:
            case ZenbeMex.Fields.FieldType.FieldUserInitials:
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
            case ZenbeMex.Fields.FieldType.FieldAdvance:
            case ZenbeMex.Fields.FieldType.FieldDocProperty:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Fields that don't end in their own paragraph never turn first-pass mode on at the separator.
    /// PAGEREF turns it on only while no heading is open, and the listed types always do.
    /// </summary>
    private bool IsFirstPassType(ZenbeMex.Fields.FieldType fieldType)
    {
        if (!endsInParagraph)
        {
            return false;
        }

        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldPageRef:
                return !writer.IsHeadingOpen();
            case ZenbeMex.Fields.FieldType.FieldRef:
            case ZenbeMex.Fields.FieldType.FieldSet:
            case ZenbeMex.Fields.FieldType.FieldIf:
            case ZenbeMex.Fields.FieldType.FieldSequence:
            case ZenbeMex.Fields.FieldType.FieldTitle:
            case ZenbeMex.Fields.FieldType.FieldSubject:
            case ZenbeMex.Fields.FieldType.FieldAuthor:
            case ZenbeMex.Fields.FieldType.FieldKeyword:
            case ZenbeMex.Fields.FieldType.FieldComments:
            case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
            case ZenbeMex.Fields.FieldType.FieldCreateDate:
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
            case ZenbeMex.Fields.FieldType.FieldRevisionNum:
            case ZenbeMex.Fields.FieldType.FieldEditTime:
            case ZenbeMex.Fields.FieldType.FieldNumPages:
            case ZenbeMex.Fields.FieldType.FieldNumWords:
            case ZenbeMex.Fields.FieldType.FieldFileName:
            case ZenbeMex.Fields.FieldType.FieldTemplate:
            case ZenbeMex.Fields.FieldType.FieldDate:
            case ZenbeMex.Fields.FieldType.FieldTime:
            case ZenbeMex.Fields.FieldType.FieldPage:
            case ZenbeMex.Fields.FieldType.FieldNext:
            case ZenbeMex.Fields.FieldType.FieldMergeRec:
            case ZenbeMex.Fields.FieldType.FieldDDE:
            case ZenbeMex.Fields.FieldType.FieldMergeField:
            case ZenbeMex.Fields.FieldType.FieldUserName:
            case ZenbeMex.Fields.FieldType.FieldUserInitials:
            case ZenbeMex.Fields.FieldType.FieldDocVariable:
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
            case ZenbeMex.Fields.FieldType.FieldPrivate:
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
            case ZenbeMex.Fields.FieldType.FieldDocProperty:
                return true;
        }

        return false;
    }
}

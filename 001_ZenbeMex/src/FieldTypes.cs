/// <summary>
/// Translates document field types to and from their keyword text and numeric codes, and sorts
/// field types into the groups that other field-processing code asks about. The static constructor
/// fills two lookup tables through Register: a case-insensitive map from every keyword, aliases
/// included, to the type's integer value, and a list indexed by that value that holds only the
/// primary keyword. ParseFieldType reads the first table after trimming the code and pulling out
/// its keyword with a regex, and TryGetFieldKeyword and GetRequiredFieldKeyword read the second.
/// GetFieldKeyword and FieldTypeFromCode are separate fixed mappings that do not touch these
/// tables. Most other members are switch-based membership tests, such as page-number fields, entry
/// fields and update categories, while the remaining helpers build node ranges that reach down to
/// leaf nodes and open resource streams from a path, either directly or through a loading callback.
/// </summary>
internal static class FieldTypes
{
    /// <summary>
    /// Maps each registered keyword, primary or alias, to the integer value of its FieldType,
    /// ignoring case. Register writes to it and ParseFieldType reads it through the indexer.
    /// </summary>
    private static readonly BookmarkIds keywordToType;

    /// <summary>
    /// Holds one primary keyword per FieldType, indexed by the type's integer value. Alias
    /// registrations never write here, so reverse lookups return only the primary keyword.
    /// </summary>
    private static readonly IndexedList<string> typeToKeyword;

    /// <summary>
    /// Compiled once for the whole process. ExtractKeyword takes the value of its last group as the
    /// field keyword, so that group must capture the keyword.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex keywordRegex;

    static FieldTypes()
    {
        // Both tables and the regex are created before any Register call below, because Register
        // writes into both tables and would fail on a null field.
        keywordToType = new BookmarkIds(ignoreCase: true);
        typeToKeyword = new IndexedList<string>();
        keywordRegex = new System.Text.RegularExpressions.Regex(StringTable2.Lookup(-2076809938), System.Text.RegularExpressions.RegexOptions.Compiled);
        // Registering the empty keyword sends an empty extracted keyword to FieldNone. It also
        // makes the empty string the primary keyword stored for FieldNone in typeToKeyword.
        Register(string.Empty, ZenbeMex.Fields.FieldType.FieldNone);
        // FieldFormula is also registered by keyword, even though ParseFieldType handles a leading
        // '=' before any keyword lookup.
        Register(StringTable2.Lookup(-2076818439), ZenbeMex.Fields.FieldType.FieldFormula);
        Register(StringTable2.Lookup(-2076810619), ZenbeMex.Fields.FieldType.FieldAddin);
        Register(StringTable2.Lookup(-2076809910), ZenbeMex.Fields.FieldType.FieldAddressBlock);
        Register(StringTable2.Lookup(-2076809857), ZenbeMex.Fields.FieldType.FieldAdvance);
        Register(StringTable2.Lookup(-2076809879), ZenbeMex.Fields.FieldType.FieldAsk);
        Register(StringTable2.Lookup(-2076809881), ZenbeMex.Fields.FieldType.FieldAuthor);
        Register(StringTable2.Lookup(-2076809838), ZenbeMex.Fields.FieldType.FieldAutoNum);
        Register(StringTable2.Lookup(-2076809844), ZenbeMex.Fields.FieldType.FieldAutoNumLegal);
        Register(StringTable2.Lookup(-2076809805), ZenbeMex.Fields.FieldType.FieldAutoNumOutline);
        Register(StringTable2.Lookup(-2076809822), ZenbeMex.Fields.FieldType.FieldAutoText);
        Register(StringTable2.Lookup(-2076809773), ZenbeMex.Fields.FieldType.FieldAutoTextList);
        Register(StringTable2.Lookup(-2076809792), ZenbeMex.Fields.FieldType.FieldBarcode);
        Register(StringTable2.Lookup(-2076809742), ZenbeMex.Fields.FieldType.FieldBibliography);
        Register(StringTable2.Lookup(-2076809753), ZenbeMex.Fields.FieldType.FieldBidiOutline);
        Register(StringTable2.Lookup(-2076810219), ZenbeMex.Fields.FieldType.FieldCitation);
        Register(StringTable2.Lookup(-2076810234), ZenbeMex.Fields.FieldType.FieldComments);
        Register(StringTable2.Lookup(-2076810185), ZenbeMex.Fields.FieldType.FieldCompare);
        Register(StringTable2.Lookup(-2076810207), ZenbeMex.Fields.FieldType.FieldCreateDate);
        Register(StringTable2.Lookup(-2076810589), ZenbeMex.Fields.FieldType.FieldData);
        Register(StringTable2.Lookup(-2076810160), ZenbeMex.Fields.FieldType.FieldDatabase);
        Register(StringTable2.Lookup(-2076810175), ZenbeMex.Fields.FieldType.FieldDate);
        Register(StringTable2.Lookup(-2076810114), ZenbeMex.Fields.FieldType.FieldDDE);
        Register(StringTable2.Lookup(-2076810124), ZenbeMex.Fields.FieldType.FieldDDEAuto);
        Register(StringTable2.Lookup(-2076804995), ZenbeMex.Fields.FieldType.FieldDisplayBarcode);
        Register(StringTable2.Lookup(-2076810138), ZenbeMex.Fields.FieldType.FieldMergeBarcode);
        Register(StringTable2.Lookup(-2076810101), ZenbeMex.Fields.FieldType.FieldDocProperty);
        Register(StringTable2.Lookup(-2076810055), ZenbeMex.Fields.FieldType.FieldDocVariable);
        Register(StringTable2.Lookup(-2076810065), ZenbeMex.Fields.FieldType.FieldEditTime);
        Register(StringTable2.Lookup(-2076810545), ZenbeMex.Fields.FieldType.FieldEmbed);
        Register(StringTable2.Lookup(-2076810024), ZenbeMex.Fields.FieldType.FieldEquation);
        Register(StringTable2.Lookup(-2076810025), ZenbeMex.Fields.FieldType.FieldFileName);
        Register(StringTable2.Lookup(-2076810048), ZenbeMex.Fields.FieldType.FieldFileSize);
        Register(StringTable2.Lookup(-2076809999), ZenbeMex.Fields.FieldType.FieldFillIn);
        Register(StringTable2.Lookup(-2076810004), ZenbeMex.Fields.FieldType.FieldFootnoteRef);
        Register(StringTable2.Lookup(-2076809454), ZenbeMex.Fields.FieldType.FieldFormTextInput);
        Register(StringTable2.Lookup(-2076809469), ZenbeMex.Fields.FieldType.FieldFormCheckBox);
        Register(StringTable2.Lookup(-2076809424), ZenbeMex.Fields.FieldType.FieldFormDropDown);
        Register(StringTable2.Lookup(-2076809435), ZenbeMex.Fields.FieldType.FieldGlossary);
        Register(StringTable2.Lookup(-2076809386), ZenbeMex.Fields.FieldType.FieldGoToButton);
        Register(StringTable2.Lookup(-2076809403), ZenbeMex.Fields.FieldType.FieldGreetingLine);
        Register(StringTable2.Lookup(-2076809366), ZenbeMex.Fields.FieldType.FieldHyperlink);
        Register(StringTable2.Lookup(-2076817997), ZenbeMex.Fields.FieldType.FieldIf);
        Register(StringTable2.Lookup(-2076809318), ZenbeMex.Fields.FieldType.FieldImport);
        Register(StringTable2.Lookup(-2076809323), ZenbeMex.Fields.FieldType.FieldInclude);
        Register(StringTable2.Lookup(-2076809337), ZenbeMex.Fields.FieldType.FieldIncludePicture);
        Register(StringTable2.Lookup(-2076809302), ZenbeMex.Fields.FieldType.FieldIncludeText);
        Register(StringTable2.Lookup(-2076809256), ZenbeMex.Fields.FieldType.FieldIndex);
        Register(StringTable2.Lookup(-2076809260), ZenbeMex.Fields.FieldType.FieldInfo);
        Register(StringTable2.Lookup(-2076809279), ZenbeMex.Fields.FieldType.FieldKeyword);
        Register(StringTable2.Lookup(-2076809230), ZenbeMex.Fields.FieldType.FieldLastSavedBy);
        Register(StringTable2.Lookup(-2076809248), ZenbeMex.Fields.FieldType.FieldLink);
        Register(StringTable2.Lookup(-2076809699), ZenbeMex.Fields.FieldType.FieldListNum);
        Register(StringTable2.Lookup(-2076809713), ZenbeMex.Fields.FieldType.FieldMacroButton);
        Register(StringTable2.Lookup(-2076809667), ZenbeMex.Fields.FieldType.FieldMergeField);
        Register(StringTable2.Lookup(-2076809684), ZenbeMex.Fields.FieldType.FieldMergeRec);
        Register(StringTable2.Lookup(-2076809635), ZenbeMex.Fields.FieldType.FieldMergeSeq);
        Register(StringTable2.Lookup(-2076809650), ZenbeMex.Fields.FieldType.FieldNext);
        Register(StringTable2.Lookup(-2076809605), ZenbeMex.Fields.FieldType.FieldNextIf);
        Register(StringTable2.Lookup(-2076809610), ZenbeMex.Fields.FieldType.FieldNoteRef);
        Register(StringTable2.Lookup(-2076809632), ZenbeMex.Fields.FieldType.FieldNumChars);
        Register(StringTable2.Lookup(-2076809583), ZenbeMex.Fields.FieldType.FieldNumPages);
        Register(StringTable2.Lookup(-2076809598), ZenbeMex.Fields.FieldType.FieldNumWords);
        Register(StringTable2.Lookup(-2076809549), ZenbeMex.Fields.FieldType.FieldOcx);
        Register(StringTable2.Lookup(-2076809559), ZenbeMex.Fields.FieldType.FieldPage);
        Register(StringTable2.Lookup(-2076809562), ZenbeMex.Fields.FieldType.FieldPageRef);
        Register(StringTable2.Lookup(-2076809520), ZenbeMex.Fields.FieldType.FieldPrint);
        Register(StringTable2.Lookup(-2076809524), ZenbeMex.Fields.FieldType.FieldPrintDate);
        // The next two registrations are aliases. They parse to FieldPrivate, but typeToKeyword
        // keeps the keyword registered on this line as the type's keyword.
        Register(StringTable2.Lookup(-2076809476), ZenbeMex.Fields.FieldType.FieldPrivate);
        Register(StringTable2.Lookup(-2076809490), ZenbeMex.Fields.FieldType.FieldPrivate, isPrimary: false);
        Register(StringTable2.Lookup(-2076829414), ZenbeMex.Fields.FieldType.FieldPrivate, isPrimary: false);
        Register(StringTable2.Lookup(-2076829432), ZenbeMex.Fields.FieldType.FieldQuote);
        Register(StringTable2.Lookup(-2076829436), ZenbeMex.Fields.FieldType.FieldRefDoc);
        Register(StringTable2.Lookup(-2076829389), ZenbeMex.Fields.FieldType.FieldRef);
        Register(StringTable2.Lookup(-2076829399), ZenbeMex.Fields.FieldType.FieldRevisionNum);
        Register(StringTable2.Lookup(-2076829404), ZenbeMex.Fields.FieldType.FieldSaveDate);
        Register(StringTable2.Lookup(-2076829355), ZenbeMex.Fields.FieldType.FieldSection);
        Register(StringTable2.Lookup(-2076829369), ZenbeMex.Fields.FieldType.FieldSectionPages);
        Register(StringTable2.Lookup(-2076829324), ZenbeMex.Fields.FieldType.FieldSequence);
        Register(StringTable2.Lookup(-2076829342), ZenbeMex.Fields.FieldType.FieldSet);
        Register(StringTable2.Lookup(-2076829288), ZenbeMex.Fields.FieldType.FieldShape);
        Register(StringTable2.Lookup(-2076829292), ZenbeMex.Fields.FieldType.FieldSkipIf);
        Register(StringTable2.Lookup(-2076829305), ZenbeMex.Fields.FieldType.FieldStyleRef);
        Register(StringTable2.Lookup(-2076829264), ZenbeMex.Fields.FieldType.FieldSubject);
        Register(StringTable2.Lookup(-2076829278), ZenbeMex.Fields.FieldType.FieldSymbol);
        Register(StringTable2.Lookup(-2076929662), ZenbeMex.Fields.FieldType.FieldTOAEntry);
        // The next two calls add parse-only aliases for FieldTOCEntry. The keyword on this line
        // stays the one returned by TryGetFieldKeyword.
        Register(StringTable2.Lookup(-2076829219), ZenbeMex.Fields.FieldType.FieldTOCEntry);
        Register(StringTable2.Lookup(-2076929616), ZenbeMex.Fields.FieldType.FieldTOCEntry, isPrimary: false);
        Register(StringTable2.Lookup(-2076829228), ZenbeMex.Fields.FieldType.FieldTOCEntry, isPrimary: false);
        Register(StringTable2.Lookup(-2076829241), ZenbeMex.Fields.FieldType.FieldTemplate);
        Register(StringTable2.Lookup(-2076829200), ZenbeMex.Fields.FieldType.FieldTime);
        Register(StringTable2.Lookup(-2076829203), ZenbeMex.Fields.FieldType.FieldTitle);
        Register(StringTable2.Lookup(-2076829671), ZenbeMex.Fields.FieldType.FieldTOA);
        Register(StringTable2.Lookup(-2076829673), ZenbeMex.Fields.FieldType.FieldTOC);
        Register(StringTable2.Lookup(-2076829683), ZenbeMex.Fields.FieldType.FieldUserAddress);
        Register(StringTable2.Lookup(-2076829645), ZenbeMex.Fields.FieldType.FieldUserInitials);
        Register(StringTable2.Lookup(-2076829664), ZenbeMex.Fields.FieldType.FieldUserName);
        // The next two calls add parse-only aliases for FieldIndexEntry. Reverse lookups return
        // the keyword from this line.
        Register(StringTable2.Lookup(-2076829615), ZenbeMex.Fields.FieldType.FieldIndexEntry);
        Register(StringTable2.Lookup(-2076829624), ZenbeMex.Fields.FieldType.FieldIndexEntry, isPrimary: false);
        Register(StringTable2.Lookup(-2076887842), ZenbeMex.Fields.FieldType.FieldIndexEntry, isPrimary: false);
    }

    /// <summary>
    /// Returns true for FieldIndex, FieldNoteRef and FieldTOA, and also for every type that
    /// IsPageNumberField accepts. For example, FieldPage gives true here through the fallback call.
    /// </summary>
    internal static bool IsIndexOrNoteRef(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType == ZenbeMex.Fields.FieldType.FieldIndex || fieldType == ZenbeMex.Fields.FieldType.FieldNoteRef || fieldType == ZenbeMex.Fields.FieldType.FieldTOA)
        {
            return true;
        }
        return IsPageNumberField(fieldType);
    }

    /// <summary>
    /// Recognises exactly five types: NumPages, Page, PageRef, Section and SectionPages.
    /// IsIndexOrNoteRef and IsReferenceLike both reuse this set.
    /// </summary>
    internal static bool IsPageNumberField(ZenbeMex.Fields.FieldType fieldType)
    {
        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldNumPages:
            case ZenbeMex.Fields.FieldType.FieldPage:
            case ZenbeMex.Fields.FieldType.FieldPageRef:
            case ZenbeMex.Fields.FieldType.FieldSection:
            case ZenbeMex.Fields.FieldType.FieldSectionPages:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Recognises StyleRef, Sequence and NoteRef, plus the page-number set, through the default
    /// branch. FieldNoteRef therefore satisfies both this test and IsIndexOrNoteRef.
    /// </summary>
    internal static bool IsReferenceLike(ZenbeMex.Fields.FieldType fieldType)
    {
        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldStyleRef:
            case ZenbeMex.Fields.FieldType.FieldSequence:
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
                return true;
            default:
                return IsPageNumberField(fieldType);
        }
    }

    /// <summary>
    /// Exact complement of IsReferenceLike. It returns true for FieldNone and for every type not
    /// listed there.
    /// </summary>
    internal static bool IsNotReferenceLike(ZenbeMex.Fields.FieldType fieldType)
    {
        return !IsReferenceLike(fieldType);
    }

    /// <summary>
    /// These five types make up the entry group. GetFieldCategory falls back on this test, so every
    /// one of them is classed NoUpdate.
    /// </summary>
    internal static bool IsEntryField(ZenbeMex.Fields.FieldType fieldType)
    {
        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldIndexEntry:
            case ZenbeMex.Fields.FieldType.FieldTOCEntry:
            case ZenbeMex.Fields.FieldType.FieldRefDoc:
            case ZenbeMex.Fields.FieldType.FieldTOAEntry:
            case ZenbeMex.Fields.FieldType.FieldPrivate:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only for the text-input, check-box and drop-down form types.
    /// </summary>
    internal static bool IsFormInput(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType == ZenbeMex.Fields.FieldType.FieldFormTextInput || fieldType == ZenbeMex.Fields.FieldType.FieldFormCheckBox || fieldType == ZenbeMex.Fields.FieldType.FieldFormDropDown)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resolves field code text to a type in three steps: the trimmed code is checked with
    /// StringHelper.IsValid, a leading '=' means a formula, and anything else goes through keyword
    /// extraction and the case-insensitive table. Alias keywords registered with isPrimary false
    /// still parse here. For example, a code of "  =2+3 " trims to "=2+3", sees '=' and returns
    /// FieldFormula without running the regex.
    /// </summary>
    internal static ZenbeMex.Fields.FieldType ParseFieldType(string code)
    {
        // Trimming comes first, so leading spaces cannot hide the '=' test or change the keyword
        // the regex sees.
        code = code.Trim();
        if (!StringHelper.IsValid(code))
        {
            return ZenbeMex.Fields.FieldType.FieldNone;
        }
        // A formula code starts with '=' rather than a keyword, so it is decided here before the
        // keyword lookup.
        if (code[0] == '=')
        {
            return ZenbeMex.Fields.FieldType.FieldFormula;
        }
        code = ExtractKeyword(code);
        // The lookup ignores case, because keywordToType was built with ignoreCase: true.
        // Mixed-case keywords therefore resolve the same as their registered form.
        int num = keywordToType[code];
        // A lookup result for which BookmarkIds.dglt is true is not cast to a type. It falls
        // through to FieldNone, so an unregistered keyword parses as FieldNone and not as some
        // arbitrary enum value.
        if (!BookmarkIds.dglt(num))
        {
            return (ZenbeMex.Fields.FieldType)num;
        }
        return ZenbeMex.Fields.FieldType.FieldNone;
    }

    /// <summary>
    /// Converts a numeric field code to a type through a fixed switch, separate from the keyword
    /// tables. Values that are not listed, such as 76, 82, 86 or any negative number, map to
    /// FieldNone instead of throwing. FieldCannotParse and FieldRefNoKeyword are reachable here
    /// through codes 1 and 2, although they have no keyword registration.
    /// </summary>
    internal static ZenbeMex.Fields.FieldType FieldTypeFromCode(int code)
    {
        return code switch
        {
            0 => ZenbeMex.Fields.FieldType.FieldNone, 
            1 => ZenbeMex.Fields.FieldType.FieldCannotParse, 
            2 => ZenbeMex.Fields.FieldType.FieldRefNoKeyword, 
            3 => ZenbeMex.Fields.FieldType.FieldRef, 
            4 => ZenbeMex.Fields.FieldType.FieldIndexEntry, 
            5 => ZenbeMex.Fields.FieldType.FieldFootnoteRef, 
            6 => ZenbeMex.Fields.FieldType.FieldSet, 
            7 => ZenbeMex.Fields.FieldType.FieldIf, 
            8 => ZenbeMex.Fields.FieldType.FieldIndex, 
            9 => ZenbeMex.Fields.FieldType.FieldTOCEntry, 
            10 => ZenbeMex.Fields.FieldType.FieldStyleRef, 
            11 => ZenbeMex.Fields.FieldType.FieldRefDoc, 
            12 => ZenbeMex.Fields.FieldType.FieldSequence, 
            13 => ZenbeMex.Fields.FieldType.FieldTOC, 
            14 => ZenbeMex.Fields.FieldType.FieldInfo, 
            15 => ZenbeMex.Fields.FieldType.FieldTitle, 
            16 => ZenbeMex.Fields.FieldType.FieldSubject, 
            17 => ZenbeMex.Fields.FieldType.FieldAuthor, 
            18 => ZenbeMex.Fields.FieldType.FieldKeyword, 
            19 => ZenbeMex.Fields.FieldType.FieldComments, 
            20 => ZenbeMex.Fields.FieldType.FieldLastSavedBy, 
            21 => ZenbeMex.Fields.FieldType.FieldCreateDate, 
            22 => ZenbeMex.Fields.FieldType.FieldSaveDate, 
            23 => ZenbeMex.Fields.FieldType.FieldPrintDate, 
            24 => ZenbeMex.Fields.FieldType.FieldRevisionNum, 
            25 => ZenbeMex.Fields.FieldType.FieldEditTime, 
            26 => ZenbeMex.Fields.FieldType.FieldNumPages, 
            27 => ZenbeMex.Fields.FieldType.FieldNumWords, 
            28 => ZenbeMex.Fields.FieldType.FieldNumChars, 
            29 => ZenbeMex.Fields.FieldType.FieldFileName, 
            30 => ZenbeMex.Fields.FieldType.FieldTemplate, 
            31 => ZenbeMex.Fields.FieldType.FieldDate, 
            32 => ZenbeMex.Fields.FieldType.FieldTime, 
            33 => ZenbeMex.Fields.FieldType.FieldPage, 
            34 => ZenbeMex.Fields.FieldType.FieldFormula, 
            35 => ZenbeMex.Fields.FieldType.FieldQuote, 
            36 => ZenbeMex.Fields.FieldType.FieldInclude, 
            37 => ZenbeMex.Fields.FieldType.FieldPageRef, 
            38 => ZenbeMex.Fields.FieldType.FieldAsk, 
            39 => ZenbeMex.Fields.FieldType.FieldFillIn, 
            40 => ZenbeMex.Fields.FieldType.FieldData, 
            41 => ZenbeMex.Fields.FieldType.FieldNext, 
            42 => ZenbeMex.Fields.FieldType.FieldNextIf, 
            43 => ZenbeMex.Fields.FieldType.FieldSkipIf, 
            44 => ZenbeMex.Fields.FieldType.FieldMergeRec, 
            45 => ZenbeMex.Fields.FieldType.FieldDDE, 
            46 => ZenbeMex.Fields.FieldType.FieldDDEAuto, 
            47 => ZenbeMex.Fields.FieldType.FieldGlossary, 
            48 => ZenbeMex.Fields.FieldType.FieldPrint, 
            49 => ZenbeMex.Fields.FieldType.FieldEquation, 
            50 => ZenbeMex.Fields.FieldType.FieldGoToButton, 
            51 => ZenbeMex.Fields.FieldType.FieldMacroButton, 
            52 => ZenbeMex.Fields.FieldType.FieldAutoNumOutline, 
            53 => ZenbeMex.Fields.FieldType.FieldAutoNumLegal, 
            54 => ZenbeMex.Fields.FieldType.FieldAutoNum, 
            55 => ZenbeMex.Fields.FieldType.FieldImport, 
            56 => ZenbeMex.Fields.FieldType.FieldLink, 
            57 => ZenbeMex.Fields.FieldType.FieldSymbol, 
            58 => ZenbeMex.Fields.FieldType.FieldEmbed, 
            59 => ZenbeMex.Fields.FieldType.FieldMergeField, 
            60 => ZenbeMex.Fields.FieldType.FieldUserName, 
            61 => ZenbeMex.Fields.FieldType.FieldUserInitials, 
            62 => ZenbeMex.Fields.FieldType.FieldUserAddress, 
            63 => ZenbeMex.Fields.FieldType.FieldBarcode, 
            6301 => ZenbeMex.Fields.FieldType.FieldDisplayBarcode, 
            6302 => ZenbeMex.Fields.FieldType.FieldMergeBarcode, 
            64 => ZenbeMex.Fields.FieldType.FieldDocVariable, 
            65 => ZenbeMex.Fields.FieldType.FieldSection, 
            66 => ZenbeMex.Fields.FieldType.FieldSectionPages, 
            67 => ZenbeMex.Fields.FieldType.FieldIncludePicture, 
            68 => ZenbeMex.Fields.FieldType.FieldIncludeText, 
            69 => ZenbeMex.Fields.FieldType.FieldFileSize, 
            70 => ZenbeMex.Fields.FieldType.FieldFormTextInput, 
            71 => ZenbeMex.Fields.FieldType.FieldFormCheckBox, 
            72 => ZenbeMex.Fields.FieldType.FieldNoteRef, 
            73 => ZenbeMex.Fields.FieldType.FieldTOA, 
            74 => ZenbeMex.Fields.FieldType.FieldTOAEntry, 
            75 => ZenbeMex.Fields.FieldType.FieldMergeSeq, 
            77 => ZenbeMex.Fields.FieldType.FieldPrivate, 
            78 => ZenbeMex.Fields.FieldType.FieldDatabase, 
            79 => ZenbeMex.Fields.FieldType.FieldAutoText, 
            80 => ZenbeMex.Fields.FieldType.FieldCompare, 
            81 => ZenbeMex.Fields.FieldType.FieldAddin, 
            83 => ZenbeMex.Fields.FieldType.FieldFormDropDown, 
            84 => ZenbeMex.Fields.FieldType.FieldAdvance, 
            85 => ZenbeMex.Fields.FieldType.FieldDocProperty, 
            87 => ZenbeMex.Fields.FieldType.FieldOcx, 
            88 => ZenbeMex.Fields.FieldType.FieldHyperlink, 
            89 => ZenbeMex.Fields.FieldType.FieldAutoTextList, 
            90 => ZenbeMex.Fields.FieldType.FieldListNum, 
            91 => ZenbeMex.Fields.FieldType.FieldHtmlActiveX, 
            92 => ZenbeMex.Fields.FieldType.FieldBidiOutline, 
            93 => ZenbeMex.Fields.FieldType.FieldAddressBlock, 
            94 => ZenbeMex.Fields.FieldType.FieldGreetingLine, 
            95 => ZenbeMex.Fields.FieldType.FieldShape, 
            1980 => ZenbeMex.Fields.FieldType.FieldCitation, 
            100500 => ZenbeMex.Fields.FieldType.FieldBibliography, 
            _ => ZenbeMex.Fields.FieldType.FieldNone, 
        };
    }

    /// <summary>
    /// Returns the value of the highest-numbered group in the regex match. If that group did not
    /// take part in the match, its Value is the empty string, and that string maps to FieldNone
    /// through the empty-keyword registration in the static constructor.
    /// </summary>
    private static string ExtractKeyword(string code)
    {
        System.Text.RegularExpressions.Match match = keywordRegex.Match(code);
        if (match.Groups.Count > 0)
        {
            return match.Groups[match.Groups.Count - 1].Value;
        }
        return string.Empty;
    }

    /// <summary>
    /// Returns the primary keyword registered for the type. When TryGetFieldKeyword gives null, it
    /// throws InvalidOperationException, and the message is formatted with the keyword from the
    /// separate GetFieldKeyword mapping.
    /// </summary>
    internal static string GetRequiredFieldKeyword(ZenbeMex.Fields.FieldType fieldType)
    {
        string text = TryGetFieldKeyword(fieldType);
        if (text != null)
        {
            return text;
        }
        throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076829625), GetFieldKeyword(fieldType)));
    }

    /// <summary>
    /// Reads typeToKeyword at the type's integer value, so only primary registrations can be
    /// returned. GetRequiredFieldKeyword treats a null result as having no registered keyword.
    /// </summary>
    internal static string TryGetFieldKeyword(ZenbeMex.Fields.FieldType fieldType)
    {
        return typeToKeyword[(int)fieldType];
    }

    /// <summary>
    /// Sorts each type into one of three categories. The first explicit list is NoUpdate and the
    /// second is Ignored. Every other type is NoUpdate if IsEntryField accepts it and Updatable
    /// otherwise. For example, FieldTOCEntry has no explicit case, IsEntryField is true, and the
    /// result is NoUpdate. FieldDate reaches the same default branch but returns Updatable.
    /// </summary>
    internal static FieldCategory GetFieldCategory(ZenbeMex.Fields.FieldType fieldType)
    {
        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldPrint:
            case ZenbeMex.Fields.FieldType.FieldGoToButton:
            case ZenbeMex.Fields.FieldType.FieldMacroButton:
            case ZenbeMex.Fields.FieldType.FieldAutoNumOutline:
            case ZenbeMex.Fields.FieldType.FieldAutoNumLegal:
            case ZenbeMex.Fields.FieldType.FieldAutoNum:
            case ZenbeMex.Fields.FieldType.FieldSymbol:
            case ZenbeMex.Fields.FieldType.FieldBarcode:
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
            case ZenbeMex.Fields.FieldType.FieldAdvance:
            case ZenbeMex.Fields.FieldType.FieldListNum:
            case ZenbeMex.Fields.FieldType.FieldBidiOutline:
            case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
                return FieldCategory.NoUpdate;
            // FieldNone is grouped with the Next, NextIf and SkipIf types, so a field with no
            // recognised keyword is ignored rather than updated.
            case ZenbeMex.Fields.FieldType.FieldNone:
            case ZenbeMex.Fields.FieldType.FieldNext:
            case ZenbeMex.Fields.FieldType.FieldNextIf:
            case ZenbeMex.Fields.FieldType.FieldSkipIf:
                return FieldCategory.Ignored;
            default:
                if (IsEntryField(fieldType))
                {
                    return FieldCategory.NoUpdate;
                }
                return FieldCategory.Updatable;
        }
    }

    /// <summary>
    /// Decides whether a locked field is skipped. An unlocked field is never skipped. A locked
    /// NumPages or Page field is kept when field.fewj() is true, and every other locked field is
    /// skipped.
    /// </summary>
    internal static bool IsLockedFieldToSkip(ZenbeMex.Fields.Field field)
    {
        if (!field.IsLocked)
        {
            return false;
        }
        ZenbeMex.Fields.FieldType type = field.Type;
        // The type test runs before field.fewj(), so fewj is only called for locked NumPages and
        // Page fields.
        if ((type == ZenbeMex.Fields.FieldType.FieldNumPages || type == ZenbeMex.Fields.FieldType.FieldPage) && field.fewj())
        {
            return false;
        }
        return true;
    }

    internal static bool IsSetOrAskField(ZenbeMex.Fields.FieldType fieldType)
    {
        return IsSetOrAsk(fieldType);
    }

    /// <summary>
    /// Known types are kept only if they are Set or Ask. For a FieldNone or FieldRefNoKeyword char,
    /// a FieldRange is built from the char and the decision passes to ShouldKeepFieldStart, using
    /// the range's start char and end char.
    /// </summary>
    internal static bool ShouldKeepFieldChar(ZenbeMex.Fields.FieldChar fieldChar)
    {
        if (IsKnownFieldType(fieldChar.FieldType))
        {
            return IsSetOrAskField(fieldChar.FieldType);
        }
        FieldRange fieldRange = FieldRange.Create(fieldChar);
        return ShouldKeepFieldStart(fieldRange.StartChar, fieldRange.GetEndChar());
    }

    /// <summary>
    /// Repeats the known-type rule, this time for the start node's own type. For unknown types, the
    /// field is kept when FieldUnknown.ffna returns false for the start and end pair.
    /// </summary>
    internal static bool ShouldKeepFieldStart(ZenbeMex.Fields.FieldStart fieldStart, ZenbeMex.Fields.FieldChar endChar)
    {
        if (IsKnownFieldType(fieldStart.FieldType))
        {
            return IsSetOrAskField(fieldStart.FieldType);
        }
        return !ZenbeMex.Fields.FieldUnknown.ffna(fieldStart, endChar);
    }

    /// <summary>
    /// Uses the same rule as the node-based overloads. For an unknown type, the field is cast to
    /// FieldUnknown, so any Field whose Type is FieldNone or FieldRefNoKeyword must be a
    /// FieldUnknown instance, or the cast throws InvalidCastException.
    /// </summary>
    internal static bool ShouldKeepField(ZenbeMex.Fields.Field field)
    {
        if (IsKnownFieldType(field.Type))
        {
            return IsSetOrAskField(field.Type);
        }
        return !((ZenbeMex.Fields.FieldUnknown)field).ffmz();
    }

    /// <summary>
    /// Only FieldNone and FieldRefNoKeyword count as unknown. FieldCannotParse and every other type
    /// count as known.
    /// </summary>
    internal static bool IsKnownFieldType(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldNone && fieldType != ZenbeMex.Fields.FieldType.FieldRefNoKeyword)
        {
            return true;
        }
        return false;
    }

    internal static bool IsSetOrAsk(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldSet && fieldType != ZenbeMex.Fields.FieldType.FieldAsk)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True for the creation, save and print date types and for the Date and Time types, which are
    /// five in all.
    /// </summary>
    internal static bool IsDateOrTimeField(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldCreateDate && fieldType != ZenbeMex.Fields.FieldType.FieldSaveDate && fieldType != ZenbeMex.Fields.FieldType.FieldPrintDate && fieldType != ZenbeMex.Fields.FieldType.FieldDate && fieldType != ZenbeMex.Fields.FieldType.FieldTime)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Parses the code text with ParseFieldType and ranks the resulting type. Text that parses to
    /// FieldNone ranks -1.
    /// </summary>
    internal static int GetRankByName(string code)
    {
        return GetRank(ParseFieldType(code));
    }

    /// <summary>
    /// FieldEquation ranks 0, the GoTo and Macro button types rank 1, and every other type ranks
    /// -1.
    /// </summary>
    internal static int GetRank(ZenbeMex.Fields.FieldType fieldType)
    {
        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldEquation:
                return 0;
            case ZenbeMex.Fields.FieldType.FieldGoToButton:
            case ZenbeMex.Fields.FieldType.FieldMacroButton:
                return 1;
            default:
                return -1;
        }
    }

    internal static bool IsNotFormula(ZenbeMex.Fields.FieldType fieldType)
    {
        return fieldType != ZenbeMex.Fields.FieldType.FieldFormula;
    }

    /// <summary>
    /// Any code whose trimmed text starts with '=' returns false, because ParseFieldType treats it
    /// as FieldFormula.
    /// </summary>
    internal static bool IsNotFormulaName(string code)
    {
        return IsNotFormula(ParseFieldType(code));
    }

    /// <summary>
    /// Needs both the TOAEntry type and an exact, case-sensitive string match, using the ==
    /// operator, against one fixed StringTable2 value. A null name gives false.
    /// </summary>
    internal static bool IsTOAEntryNamed(ZenbeMex.Fields.FieldType fieldType, string name)
    {
        if (fieldType == ZenbeMex.Fields.FieldType.FieldTOAEntry && name == StringTable2.Lookup(-2076805106))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only at level 0, and only for the IndexEntry or TOCEntry type. For example,
    /// (FieldTOCEntry, 0) gives true, while (FieldTOCEntry, 1) and (FieldIndex, 0) give false.
    /// </summary>
    internal static bool IsIndexOrTocEntryAtZero(ZenbeMex.Fields.FieldType fieldType, int level)
    {
        if ((fieldType != ZenbeMex.Fields.FieldType.FieldIndexEntry || level != 0) && (fieldType != ZenbeMex.Fields.FieldType.FieldTOCEntry || level != 0))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true for a fixed set of types, including the unknown FieldNone and
    /// FieldRefNoKeyword. For FieldNoteRef, the answer comes from the field's own
    /// InsertReferenceMark flag, so such a field must be a FieldNoteRef instance for the cast to
    /// work.
    /// </summary>
    internal static bool HasReferenceMark(ZenbeMex.Fields.Field field)
    {
        switch (field.Type)
        {
            case ZenbeMex.Fields.FieldType.FieldNone:
            case ZenbeMex.Fields.FieldType.FieldRefNoKeyword:
            case ZenbeMex.Fields.FieldType.FieldRef:
            case ZenbeMex.Fields.FieldType.FieldIf:
            case ZenbeMex.Fields.FieldType.FieldQuote:
            case ZenbeMex.Fields.FieldType.FieldInclude:
            case ZenbeMex.Fields.FieldType.FieldImport:
            case ZenbeMex.Fields.FieldType.FieldIncludePicture:
            case ZenbeMex.Fields.FieldType.FieldIncludeText:
            case ZenbeMex.Fields.FieldType.FieldDatabase:
            case ZenbeMex.Fields.FieldType.FieldAutoText:
            case ZenbeMex.Fields.FieldType.FieldShape:
                return true;
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
                return ((ZenbeMex.Fields.FieldNoteRef)field).InsertReferenceMark;
            default:
                return false;
        }
    }

    internal static bool IsMergeOrFormText(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldMergeField && fieldType != ZenbeMex.Fields.FieldType.FieldFormTextInput)
        {
            return false;
        }
        return true;
    }

    internal static bool IsIfField(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldIf)
        {
            return false;
        }
        return true;
    }

    internal static bool IsQuoteOrShape(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldQuote && fieldType != ZenbeMex.Fields.FieldType.FieldShape)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Exact complement of IsIfField.
    /// </summary>
    internal static bool IsNotIfField(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType == ZenbeMex.Fields.FieldType.FieldIf)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns fhfj only for a FieldIndex whose fffh() is true and whose fffj().byfh() is above
    /// zero. Every other field, including an index with a count of zero, gets fhfk.
    /// </summary>
    internal static FilterOptions GetIndexStatus(ZenbeMex.Fields.Field field)
    {
        if (field.Type == ZenbeMex.Fields.FieldType.FieldIndex)
        {
            ZenbeMex.Fields.FieldIndex fieldIndex = (ZenbeMex.Fields.FieldIndex)field;
            // Short-circuit order matters here: fffj() is only reached once fffh() has returned
            // true.
            if (fieldIndex.fffh() && fieldIndex.fffj().byfh() > 0)
            {
                return FilterOptions.fhfj;
            }
        }
        return FilterOptions.fhfk;
    }

    /// <summary>
    /// Returns fhfj when field.fewo() holds, the field is Include or IncludeText, and its separator
    /// and end lie under different Section ancestors. Otherwise it returns fhfi.
    /// </summary>
    internal static FilterOptions GetSectionSpanStatus(ZenbeMex.Fields.Field field)
    {
        // The Separator ancestor lookup runs last, so it only runs for fields that have already
        // passed fewo() and the type test.
        if (field.fewo() && (field.Type == ZenbeMex.Fields.FieldType.FieldIncludeText || field.Type == ZenbeMex.Fields.FieldType.FieldInclude) && field.Separator.GetAncestor(ZenbeMex.NodeType.Section) != field.End.GetAncestor(ZenbeMex.NodeType.Section))
        {
            return FilterOptions.fhfj;
        }
        return FilterOptions.fhfi;
    }

    /// <summary>
    /// True for the eight listed types: TOC, Include, Import, IncludePicture, IncludeText,
    /// FormTextInput, AutoText and Hyperlink. It returns false for every other type, including
    /// FieldNone.
    /// </summary>
    internal static bool IsContentInsertingField(ZenbeMex.Fields.FieldType fieldType)
    {
        switch (fieldType)
        {
            case ZenbeMex.Fields.FieldType.FieldTOC:
            case ZenbeMex.Fields.FieldType.FieldInclude:
            case ZenbeMex.Fields.FieldType.FieldImport:
            case ZenbeMex.Fields.FieldType.FieldIncludePicture:
            case ZenbeMex.Fields.FieldType.FieldIncludeText:
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            case ZenbeMex.Fields.FieldType.FieldAutoText:
            case ZenbeMex.Fields.FieldType.FieldHyperlink:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// A range at a boundary gives false before EndPoint() is evaluated. Otherwise the result is
    /// true only when the node from EndPoint().dczu() is a FieldEnd.
    /// </summary>
    internal static bool IsFieldEndRange(NodeRange range)
    {
        if (range.AtBoundary() || range.EndPoint().dczu().NodeType != ZenbeMex.NodeType.FieldEnd)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// When field.fews() is false, the bookmark is looked up by name in the bookmarks of fewt()'s
    /// Range. Otherwise, fewq().cjma(name) does the lookup.
    /// </summary>
    internal static ZenbeMex.Bookmark FindFieldBookmark(ZenbeMex.Fields.Field field, string name)
    {
        if (!field.fews())
        {
            return field.fewt().Range.Bookmarks[name];
        }
        return field.fewq().cjma(name);
    }

    /// <summary>
    /// Only a non-null fgzc() result that is a FieldSeparator is tested, and then the test is
    /// whether the separator's field type is Set or Ask. A null node or any other node type gives
    /// false.
    /// </summary>
    internal static bool IsSetOrAskBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart)
    {
        ZenbeMex.Node node = bookmarkStart.fgzc();
        if (node != null && node.NodeType == ZenbeMex.NodeType.FieldSeparator)
        {
            return IsSetOrAsk(((ZenbeMex.Fields.FieldSeparator)node).FieldType);
        }
        return false;
    }

    /// <summary>
    /// A fixed type-to-text mapping through StringTable2, kept apart from the Register tables. It
    /// also covers FieldCannotParse, FieldRefNoKeyword and FieldHtmlActiveX, which have no keyword
    /// registration. A type without a case throws InvalidOperationException that names the type.
    /// </summary>
    internal static string GetFieldKeyword(ZenbeMex.Fields.FieldType fieldType)
    {
        return fieldType switch
        {
            ZenbeMex.Fields.FieldType.FieldAddin => StringTable2.Lookup(-2076829557), 
            ZenbeMex.Fields.FieldType.FieldAddressBlock => StringTable2.Lookup(-2076829510), 
            ZenbeMex.Fields.FieldType.FieldAdvance => StringTable2.Lookup(-2076829534), 
            ZenbeMex.Fields.FieldType.FieldAsk => StringTable2.Lookup(-2076829481), 
            ZenbeMex.Fields.FieldType.FieldAuthor => StringTable2.Lookup(-2076829504), 
            ZenbeMex.Fields.FieldType.FieldAutoNum => StringTable2.Lookup(-2076829450), 
            ZenbeMex.Fields.FieldType.FieldAutoNumLegal => StringTable2.Lookup(-2076828901), 
            ZenbeMex.Fields.FieldType.FieldAutoNumOutline => StringTable2.Lookup(-2076828925), 
            ZenbeMex.Fields.FieldType.FieldAutoText => StringTable2.Lookup(-2076828887), 
            ZenbeMex.Fields.FieldType.FieldAutoTextList => StringTable2.Lookup(-2076828835), 
            ZenbeMex.Fields.FieldType.FieldBarcode => StringTable2.Lookup(-2076828859), 
            ZenbeMex.Fields.FieldType.FieldBibliography => StringTable2.Lookup(-2076828822), 
            ZenbeMex.Fields.FieldType.FieldBidiOutline => StringTable2.Lookup(-2076828782), 
            ZenbeMex.Fields.FieldType.FieldCannotParse => StringTable2.Lookup(-2076828741), 
            ZenbeMex.Fields.FieldType.FieldCitation => StringTable2.Lookup(-2076828756), 
            ZenbeMex.Fields.FieldType.FieldComments => StringTable2.Lookup(-2076828720), 
            ZenbeMex.Fields.FieldType.FieldCompare => StringTable2.Lookup(-2076828732), 
            ZenbeMex.Fields.FieldType.FieldCreateDate => StringTable2.Lookup(-2076828695), 
            ZenbeMex.Fields.FieldType.FieldData => StringTable2.Lookup(-2076829165), 
            ZenbeMex.Fields.FieldType.FieldDatabase => StringTable2.Lookup(-2076829181), 
            ZenbeMex.Fields.FieldType.FieldDate => StringTable2.Lookup(-2076829129), 
            ZenbeMex.Fields.FieldType.FieldDDE => StringTable2.Lookup(-2076829145), 
            ZenbeMex.Fields.FieldType.FieldDDEAuto => StringTable2.Lookup(-2076829104), 
            ZenbeMex.Fields.FieldType.FieldDisplayBarcode => StringTable2.Lookup(-2076829115), 
            ZenbeMex.Fields.FieldType.FieldMergeBarcode => StringTable2.Lookup(-2076829085), 
            ZenbeMex.Fields.FieldType.FieldDocProperty => StringTable2.Lookup(-2076829045), 
            ZenbeMex.Fields.FieldType.FieldDocVariable => StringTable2.Lookup(-2076828996), 
            ZenbeMex.Fields.FieldType.FieldEditTime => StringTable2.Lookup(-2076829019), 
            ZenbeMex.Fields.FieldType.FieldEmbed => StringTable2.Lookup(-2076828983), 
            ZenbeMex.Fields.FieldType.FieldEquation => StringTable2.Lookup(-2076828936), 
            ZenbeMex.Fields.FieldType.FieldFileName => StringTable2.Lookup(-2076828948), 
            ZenbeMex.Fields.FieldType.FieldFileSize => StringTable2.Lookup(-2076828400), 
            ZenbeMex.Fields.FieldType.FieldFillIn => StringTable2.Lookup(-2076828412), 
            ZenbeMex.Fields.FieldType.FieldFootnoteRef => StringTable2.Lookup(-2076828374), 
            ZenbeMex.Fields.FieldType.FieldFormCheckBox => StringTable2.Lookup(-2076828333), 
            ZenbeMex.Fields.FieldType.FieldFormDropDown => StringTable2.Lookup(-2076828293), 
            ZenbeMex.Fields.FieldType.FieldFormTextInput => StringTable2.Lookup(-2076828317), 
            ZenbeMex.Fields.FieldType.FieldFormula => StringTable2.Lookup(-2076828278), 
            ZenbeMex.Fields.FieldType.FieldGlossary => StringTable2.Lookup(-2076828225), 
            ZenbeMex.Fields.FieldType.FieldGoToButton => StringTable2.Lookup(-2076828253), 
            ZenbeMex.Fields.FieldType.FieldGreetingLine => StringTable2.Lookup(-2076828203), 
            ZenbeMex.Fields.FieldType.FieldHtmlActiveX => StringTable2.Lookup(-2076828163), 
            ZenbeMex.Fields.FieldType.FieldHyperlink => StringTable2.Lookup(-2076828186), 
            ZenbeMex.Fields.FieldType.FieldIf => StringTable2.Lookup(-2076828663), 
            ZenbeMex.Fields.FieldType.FieldImport => StringTable2.Lookup(-2076828613), 
            ZenbeMex.Fields.FieldType.FieldInclude => StringTable2.Lookup(-2076828631), 
            ZenbeMex.Fields.FieldType.FieldIncludePicture => StringTable2.Lookup(-2076828578), 
            ZenbeMex.Fields.FieldType.FieldIncludeText => StringTable2.Lookup(-2076828604), 
            ZenbeMex.Fields.FieldType.FieldIndex => StringTable2.Lookup(-2076828563), 
            ZenbeMex.Fields.FieldType.FieldIndexEntry => StringTable2.Lookup(-2076828516), 
            ZenbeMex.Fields.FieldType.FieldInfo => StringTable2.Lookup(-2076828538), 
            ZenbeMex.Fields.FieldType.FieldKeyword => StringTable2.Lookup(-2076828490), 
            ZenbeMex.Fields.FieldType.FieldLastSavedBy => StringTable2.Lookup(-2076828453), 
            ZenbeMex.Fields.FieldType.FieldLink => StringTable2.Lookup(-2076828468), 
            ZenbeMex.Fields.FieldType.FieldListNum => StringTable2.Lookup(-2076828420), 
            ZenbeMex.Fields.FieldType.FieldMacroButton => StringTable2.Lookup(-2076828447), 
            ZenbeMex.Fields.FieldType.FieldMergeField => StringTable2.Lookup(-2076827894), 
            ZenbeMex.Fields.FieldType.FieldMergeRec => StringTable2.Lookup(-2076827844), 
            ZenbeMex.Fields.FieldType.FieldMergeSeq => StringTable2.Lookup(-2076827872), 
            ZenbeMex.Fields.FieldType.FieldNext => StringTable2.Lookup(-2076827820), 
            ZenbeMex.Fields.FieldType.FieldNextIf => StringTable2.Lookup(-2076827836), 
            ZenbeMex.Fields.FieldType.FieldNone => StringTable2.Lookup(-2076827798), 
            ZenbeMex.Fields.FieldType.FieldNoteRef => StringTable2.Lookup(-2076827750), 
            ZenbeMex.Fields.FieldType.FieldNumChars => StringTable2.Lookup(-2076827761), 
            ZenbeMex.Fields.FieldType.FieldNumPages => StringTable2.Lookup(-2076827725), 
            ZenbeMex.Fields.FieldType.FieldNumWords => StringTable2.Lookup(-2076827737), 
            ZenbeMex.Fields.FieldType.FieldOcx => StringTable2.Lookup(-2076827701), 
            ZenbeMex.Fields.FieldType.FieldPage => StringTable2.Lookup(-2076827708), 
            ZenbeMex.Fields.FieldType.FieldPageRef => StringTable2.Lookup(-2076827660), 
            ZenbeMex.Fields.FieldType.FieldPrint => StringTable2.Lookup(-2076828135), 
            ZenbeMex.Fields.FieldType.FieldPrintDate => StringTable2.Lookup(-2076828152), 
            ZenbeMex.Fields.FieldType.FieldPrivate => StringTable2.Lookup(-2076828109), 
            ZenbeMex.Fields.FieldType.FieldQuote => StringTable2.Lookup(-2076828128), 
            ZenbeMex.Fields.FieldType.FieldRef => StringTable2.Lookup(-2076828073), 
            ZenbeMex.Fields.FieldType.FieldRefDoc => StringTable2.Lookup(-2076828096), 
            ZenbeMex.Fields.FieldType.FieldRefNoKeyword => StringTable2.Lookup(-2076828042), 
            ZenbeMex.Fields.FieldType.FieldRevisionNum => StringTable2.Lookup(-2076828002), 
            ZenbeMex.Fields.FieldType.FieldSaveDate => StringTable2.Lookup(-2076828025), 
            ZenbeMex.Fields.FieldType.FieldSection => StringTable2.Lookup(-2076827989), 
            ZenbeMex.Fields.FieldType.FieldSectionPages => StringTable2.Lookup(-2076827944), 
            ZenbeMex.Fields.FieldType.FieldSequence => StringTable2.Lookup(-2076827968), 
            ZenbeMex.Fields.FieldType.FieldSet => StringTable2.Lookup(-2076827916), 
            ZenbeMex.Fields.FieldType.FieldShape => StringTable2.Lookup(-2076827931), 
            ZenbeMex.Fields.FieldType.FieldSkipIf => StringTable2.Lookup(-2076831468), 
            ZenbeMex.Fields.FieldType.FieldStyleRef => StringTable2.Lookup(-2076831430), 
            ZenbeMex.Fields.FieldType.FieldSubject => StringTable2.Lookup(-2076831442), 
            ZenbeMex.Fields.FieldType.FieldSymbol => StringTable2.Lookup(-2076831405), 
            ZenbeMex.Fields.FieldType.FieldTemplate => StringTable2.Lookup(-2076831423), 
            ZenbeMex.Fields.FieldType.FieldTime => StringTable2.Lookup(-2076831371), 
            ZenbeMex.Fields.FieldType.FieldTitle => StringTable2.Lookup(-2076831387), 
            ZenbeMex.Fields.FieldType.FieldTOA => StringTable2.Lookup(-2076831340), 
            ZenbeMex.Fields.FieldType.FieldTOAEntry => StringTable2.Lookup(-2076831355), 
            ZenbeMex.Fields.FieldType.FieldTOC => StringTable2.Lookup(-2076831319), 
            ZenbeMex.Fields.FieldType.FieldTOCEntry => StringTable2.Lookup(-2076831270), 
            ZenbeMex.Fields.FieldType.FieldUserAddress => StringTable2.Lookup(-2076831282), 
            ZenbeMex.Fields.FieldType.FieldUserInitials => StringTable2.Lookup(-2076831241), 
            ZenbeMex.Fields.FieldType.FieldUserName => StringTable2.Lookup(-2076831713), 
            _ => throw new System.InvalidOperationException(StringTable2.Lookup(-2076831741) + fieldType.ToString() + StringTable2.Lookup(-2076831704)), 
        };
    }

    /// <summary>
    /// True only for the Import and IncludePicture types.
    /// </summary>
    internal static bool IsImportOrPicture(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldImport && fieldType != ZenbeMex.Fields.FieldType.FieldIncludePicture)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Builds a range whose ends are pushed down to leaf-level nodes. The start follows first
    /// children and the end follows last children, through GetBoundaryNode. This can change the
    /// document, because an empty paragraph met on the way receives an empty Run.
    /// </summary>
    internal static NodeRange CreateFieldRange(ZenbeMex.Node start, ZenbeMex.Node end)
    {
        return new NodeRange(GetBoundaryNode(start, first: true), GetBoundaryNode(end, first: false));
    }

    internal static bool IsAddinOrPrivate(ZenbeMex.Fields.FieldType fieldType)
    {
        if (fieldType != ZenbeMex.Fields.FieldType.FieldAddin)
        {
            return fieldType == ZenbeMex.Fields.FieldType.FieldPrivate;
        }
        return true;
    }

    /// <summary>
    /// Walks recursively down first or last children until it reaches a stopping node. The stops
    /// are a non-composite node, a node whose fgzp() is NodeKind5.fgju, a Table, or an empty
    /// composite that is not a paragraph. For example, if a composite's first child is an empty
    /// paragraph, the paragraph gets an empty Run and the result is that Run.
    /// </summary>
    private static ZenbeMex.Node GetBoundaryNode(ZenbeMex.Node node, bool first)
    {
        if (!node.IsComposite)
        {
            return node;
        }
        if (node.fgzp() == NodeKind5.fgju)
        {
            return node;
        }
        if (node.NodeType == ZenbeMex.NodeType.Table)
        {
            return node;
        }
        ZenbeMex.CompositeNode compositeNode = (ZenbeMex.CompositeNode)node;
        if (!compositeNode.HasChildNodes)
        {
            if (node.NodeType != ZenbeMex.NodeType.Paragraph)
            {
                return node;
            }
            // An empty paragraph gets an empty Run so that the range has a leaf inside the
            // paragraph. The recursion below then returns that Run, because a Run is not
            // composite.
            compositeNode.AppendChild(new ZenbeMex.Run(node.Document, string.Empty));
        }
        return GetBoundaryNode(first ? compositeNode.FirstChild : compositeNode.LastChild, first);
    }

    /// <summary>
    /// Opens the resource at the path after trimming it, when the path is not null. Without a
    /// callback, the path is opened directly. With one, the callback's action chooses among a
    /// normal open, null for Skip, and a MemoryStream over the bytes from fgkm() for UserProvided.
    /// Callers must handle a null result and own disposal of any returned stream.
    /// </summary>
    internal static System.IO.Stream OpenResourceStream(string path, ZenbeMex.Loading.IResourceLoadingCallback callback)
    {
        if (path != null)
        {
            path = path.Trim();
        }
        if (callback == null)
        {
            return OpenStream(path);
        }
        // The args use an empty first argument and ResourceType.Document. The callback fills them
        // in, and on UserProvided the bytes are read back from these same args.
        ZenbeMex.Loading.ResourceLoadingArgs resourceLoadingArgs = new ZenbeMex.Loading.ResourceLoadingArgs(string.Empty, path, ZenbeMex.Loading.ResourceType.Document);
        return callback.ResourceLoading(resourceLoadingArgs) switch
        {
            ZenbeMex.Loading.ResourceLoadingAction.Default => OpenStream(path), 
            ZenbeMex.Loading.ResourceLoadingAction.Skip => null, 
            ZenbeMex.Loading.ResourceLoadingAction.UserProvided => new System.IO.MemoryStream(resourceLoadingArgs.fgkm()), 
            _ => throw new System.ArgumentOutOfRangeException(), 
        };
    }

    /// <summary>
    /// A URI that IsWebUri accepts is read through CultureLookup.bear with its absolute form.
    /// Anything else is treated as a local file, and a file that does not exist gives null rather
    /// than an exception.
    /// </summary>
    private static System.IO.Stream OpenStream(string path)
    {
        System.Uri uri = UriPathHelper.TryParseUri(path);
        if (IsWebUri(uri))
        {
            return CultureLookup.bear(uri.AbsoluteUri);
        }
        // If GetLocalPath cannot produce a path, such as for a null or relative URI, the trimmed
        // input path is used as given.
        string text = GetLocalPath(uri) ?? path;
        if (!System.IO.File.Exists(text))
        {
            return null;
        }
        return System.IO.File.OpenRead(text);
    }

    /// <summary>
    /// Returns null for a null URI or when LocalPath throws. Uri.LocalPath throws
    /// InvalidOperationException on a relative URI, and the catch-all turns that into the null
    /// fallback.
    /// </summary>
    private static string GetLocalPath(System.Uri uri)
    {
        if (uri == null)
        {
            return null;
        }
        try
        {
            return uri.LocalPath;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Only an absolute URI whose scheme equals one of two StringTable2 scheme names qualifies,
    /// compared ordinally and ignoring case. Null and relative URIs never qualify.
    /// </summary>
    private static bool IsWebUri(System.Uri uri)
    {
        if (uri == null || !uri.IsAbsoluteUri)
        {
            return false;
        }
        string scheme = uri.Scheme;
        if (!string.Equals(scheme, StringTable2.Lookup(-2076831615), System.StringComparison.OrdinalIgnoreCase))
        {
            return string.Equals(scheme, StringTable2.Lookup(-2076831554), System.StringComparison.OrdinalIgnoreCase);
        }
        return true;
    }

    /// <summary>
    /// Registers the keyword as the type's primary keyword, so it is stored both for parsing and
    /// for reverse lookup.
    /// </summary>
    private static void Register(string keyword, ZenbeMex.Fields.FieldType fieldType)
    {
        Register(keyword, fieldType, isPrimary: true);
    }

    /// <summary>
    /// Every registration adds the keyword to the parse table. Only primary registrations write
    /// typeToKeyword, so alias keywords parse to their type but are never returned as its keyword.
    /// </summary>
    private static void Register(string keyword, ZenbeMex.Fields.FieldType fieldType, bool isPrimary)
    {
        keywordToType.dglr(keyword, (int)fieldType);
        if (isPrimary)
        {
            typeToKeyword.abea((int)fieldType, keyword);
        }
    }
}

/// <summary>
/// Classifies document fields by FieldType and maps between keyword text, numeric codes and display
/// text. The static constructor fills two shared tables once. NameToType takes keyword text to a
/// type and feeds ParseFieldType. TypeToName takes a type to its primary keyword and feeds
/// GetFieldName; aliases registered without the primary flag only feed parsing. Most other members
/// are pure switches over FieldType that group fields for updating, inlining, references and
/// entries. The rest builds node ranges, finds bookmarks, and opens included resources directly or
/// through an optional loading callback.
/// </summary>
internal static class FieldRules
{
    #region Private declarations

    /// <summary>
    /// Keyword text to the int value of a FieldType, filled only by RegisterField. ParseFieldType
    /// reads it and detects a missing key with StringIntDictionary.IsMissingValue rather than by
    /// catching an exception, so an unknown keyword turns into FieldNone.
    /// </summary>
    private static readonly StringIntDictionary NameToType;
    /// <summary>
    /// Indexed by the int value of a FieldType and holding that type's primary keyword. Only
    /// registrations whose primary flag is true write here. In the constructor each type gets that
    /// flag at most once, so no slot is overwritten. FieldCannotParse, FieldRefNoKeyword and
    /// FieldHtmlActiveX are never registered, so they get no slot.
    /// </summary>
    private static readonly NodeList2<string> TypeToName;
    /// <summary>
    /// Built once and shared by every call to GetFieldKeyword. That method takes the value of the
    /// last group in the match on a trimmed field code as the keyword looked up in NameToType.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex FieldNameRegex;

    /// <summary>
    /// Runs once before the class is first used, so both tables are complete before any parse or
    /// name lookup. Order matters only for types with several names: the registration with the
    /// primary flag fills TypeToName, and the others just add parse keys to NameToType.
    /// </summary>
    static FieldRules()
    {
        NameToType = new StringIntDictionary(false);
        TypeToName = new NodeList2<string>();
        // RegexOptions.Compiled costs more when the class first loads but makes each later match
        // faster. That suits a pattern that is built once and then run on every parsed field code.
        FieldNameRegex = new System.Text.RegularExpressions.Regex(StringTable.GetString(1247233166), System.Text.RegularExpressions.RegexOptions.Compiled);
        // Register new fields here, according to their position on MSDN page: https://msdn.microsoft.com/en-us/library/office/ff845961.aspx
        RegisterField(string.Empty, ZenbeMex.Fields.FieldType.FieldNone);
        // ParseFieldType already sends any code starting with '=' to FieldFormula before
        // consulting this table. So this entry matters for a keyword-form lookup and as the name
        // GetFieldName returns for FieldFormula.
        RegisterField(StringTable.GetString(1247241689), ZenbeMex.Fields.FieldType.FieldFormula);
        RegisterField(StringTable.GetString(1247233317), ZenbeMex.Fields.FieldType.FieldAddin); //special opcode, undocumented
        RegisterField(StringTable.GetString(1247233130), ZenbeMex.Fields.FieldType.FieldAddressBlock);
        RegisterField(StringTable.GetString(1247233119), ZenbeMex.Fields.FieldType.FieldAdvance);
        RegisterField(StringTable.GetString(1247233097), ZenbeMex.Fields.FieldType.FieldAsk);
        RegisterField(StringTable.GetString(1247233095), ZenbeMex.Fields.FieldType.FieldAuthor);
        RegisterField(StringTable.GetString(1247233074), ZenbeMex.Fields.FieldType.FieldAutoNum);
        RegisterField(StringTable.GetString(1247233068), ZenbeMex.Fields.FieldType.FieldAutoNumLegal);
        RegisterField(StringTable.GetString(1247233043), ZenbeMex.Fields.FieldType.FieldAutoNumOutline);
        RegisterField(StringTable.GetString(1247233026), ZenbeMex.Fields.FieldType.FieldAutoText);
        RegisterField(StringTable.GetString(1247230963), ZenbeMex.Fields.FieldType.FieldAutoTextList);
        RegisterField(StringTable.GetString(1247230944), ZenbeMex.Fields.FieldType.FieldBarcode);
        RegisterField(StringTable.GetString(1247230930), ZenbeMex.Fields.FieldType.FieldBibliography);
        RegisterField(StringTable.GetString(1247230919), ZenbeMex.Fields.FieldType.FieldBidiOutline);
        RegisterField(StringTable.GetString(1247230901), ZenbeMex.Fields.FieldType.FieldCitation);
        RegisterField(StringTable.GetString(1247230886), ZenbeMex.Fields.FieldType.FieldComments);
        RegisterField(StringTable.GetString(1247230871), ZenbeMex.Fields.FieldType.FieldCompare);
        RegisterField(StringTable.GetString(1247230849), ZenbeMex.Fields.FieldType.FieldCreateDate);
        RegisterField(StringTable.GetString(1247233283), ZenbeMex.Fields.FieldType.FieldData);
        RegisterField(StringTable.GetString(1247230832), ZenbeMex.Fields.FieldType.FieldDatabase);
        RegisterField(StringTable.GetString(1247230817), ZenbeMex.Fields.FieldType.FieldDate);
        RegisterField(StringTable.GetString(1247230814), ZenbeMex.Fields.FieldType.FieldDDE);
        RegisterField(StringTable.GetString(1247230804), ZenbeMex.Fields.FieldType.FieldDDEAuto);
        RegisterField(StringTable.GetString(1247240029), ZenbeMex.Fields.FieldType.FieldDisplayBarcode);
        RegisterField(StringTable.GetString(1247230790), ZenbeMex.Fields.FieldType.FieldMergeBarcode);
        RegisterField(StringTable.GetString(1247230763), ZenbeMex.Fields.FieldType.FieldDocProperty);
        RegisterField(StringTable.GetString(1247230745), ZenbeMex.Fields.FieldType.FieldDocVariable);
        RegisterField(StringTable.GetString(1247230735), ZenbeMex.Fields.FieldType.FieldEditTime);
        RegisterField(StringTable.GetString(1247233263), ZenbeMex.Fields.FieldType.FieldEmbed);
        RegisterField(StringTable.GetString(1247230712), ZenbeMex.Fields.FieldType.FieldEquation);
        RegisterField(StringTable.GetString(1247230711), ZenbeMex.Fields.FieldType.FieldFileName);
        RegisterField(StringTable.GetString(1247230688), ZenbeMex.Fields.FieldType.FieldFileSize);
        RegisterField(StringTable.GetString(1247230673), ZenbeMex.Fields.FieldType.FieldFillIn);
        RegisterField(StringTable.GetString(1247230668), ZenbeMex.Fields.FieldType.FieldFootnoteRef);
        RegisterField(StringTable.GetString(1247230642), ZenbeMex.Fields.FieldType.FieldFormTextInput);
        RegisterField(StringTable.GetString(1247230627), ZenbeMex.Fields.FieldType.FieldFormCheckBox);
        RegisterField(StringTable.GetString(1247230608), ZenbeMex.Fields.FieldType.FieldFormDropDown);
        RegisterField(StringTable.GetString(1247230597), ZenbeMex.Fields.FieldType.FieldGlossary);
        RegisterField(StringTable.GetString(1247230582), ZenbeMex.Fields.FieldType.FieldGoToButton);
        RegisterField(StringTable.GetString(1247230565), ZenbeMex.Fields.FieldType.FieldGreetingLine);
        RegisterField(StringTable.GetString(1247230538), ZenbeMex.Fields.FieldType.FieldHyperlink);
        RegisterField(StringTable.GetString(1247241235), ZenbeMex.Fields.FieldType.FieldIf);
        RegisterField(StringTable.GetString(1247230522), ZenbeMex.Fields.FieldType.FieldImport);
        RegisterField(StringTable.GetString(1247230517), ZenbeMex.Fields.FieldType.FieldInclude);
        RegisterField(StringTable.GetString(1247230503), ZenbeMex.Fields.FieldType.FieldIncludePicture);
        RegisterField(StringTable.GetString(1247230474), ZenbeMex.Fields.FieldType.FieldIncludeText);
        RegisterField(StringTable.GetString(1247230456), ZenbeMex.Fields.FieldType.FieldIndex);
        RegisterField(StringTable.GetString(1247230452), ZenbeMex.Fields.FieldType.FieldInfo);
        RegisterField(StringTable.GetString(1247230433), ZenbeMex.Fields.FieldType.FieldKeyword);
        RegisterField(StringTable.GetString(1247230418), ZenbeMex.Fields.FieldType.FieldLastSavedBy);
        RegisterField(StringTable.GetString(1247230400), ZenbeMex.Fields.FieldType.FieldLink);
        RegisterField(StringTable.GetString(1247230397), ZenbeMex.Fields.FieldType.FieldListNum);
        RegisterField(StringTable.GetString(1247230383), ZenbeMex.Fields.FieldType.FieldMacroButton);
        RegisterField(StringTable.GetString(1247230365), ZenbeMex.Fields.FieldType.FieldMergeField);
        RegisterField(StringTable.GetString(1247230348), ZenbeMex.Fields.FieldType.FieldMergeRec);
        RegisterField(StringTable.GetString(1247230333), ZenbeMex.Fields.FieldType.FieldMergeSeq);
        RegisterField(StringTable.GetString(1247230318), ZenbeMex.Fields.FieldType.FieldNext);
        RegisterField(StringTable.GetString(1247230299), ZenbeMex.Fields.FieldType.FieldNextIf);
        RegisterField(StringTable.GetString(1247230294), ZenbeMex.Fields.FieldType.FieldNoteRef);
        RegisterField(StringTable.GetString(1247230272), ZenbeMex.Fields.FieldType.FieldNumChars);
        RegisterField(StringTable.GetString(1247230257), ZenbeMex.Fields.FieldType.FieldNumPages);
        RegisterField(StringTable.GetString(1247230242), ZenbeMex.Fields.FieldType.FieldNumWords);
        RegisterField(StringTable.GetString(1247230227), ZenbeMex.Fields.FieldType.FieldOcx);
        RegisterField(StringTable.GetString(1247230217), ZenbeMex.Fields.FieldType.FieldPage);
        RegisterField(StringTable.GetString(1247230214), ZenbeMex.Fields.FieldType.FieldPageRef);
        RegisterField(StringTable.GetString(1247230192), ZenbeMex.Fields.FieldType.FieldPrint);
        RegisterField(StringTable.GetString(1247230188), ZenbeMex.Fields.FieldType.FieldPrintDate);
        // This is the primary name for FieldPrivate. The two registrations that follow pass false,
        // so they only become parse aliases, and GetFieldName(FieldPrivate) keeps returning this
        // name.
        RegisterField(StringTable.GetString(1247230172), ZenbeMex.Fields.FieldType.FieldPrivate);
        // MSWord 95, unlisted
        RegisterField(StringTable.GetString(1247230158), ZenbeMex.Fields.FieldType.FieldPrivate, false);
        // MSWord 95, unlisted
        RegisterField(StringTable.GetString(1247230138), ZenbeMex.Fields.FieldType.FieldPrivate, false);
        RegisterField(StringTable.GetString(1247230120), ZenbeMex.Fields.FieldType.FieldQuote);
        RegisterField(StringTable.GetString(1247230116), ZenbeMex.Fields.FieldType.FieldRefDoc);
        RegisterField(StringTable.GetString(1247230099), ZenbeMex.Fields.FieldType.FieldRef);
        RegisterField(StringTable.GetString(1247230089), ZenbeMex.Fields.FieldType.FieldRevisionNum);
        RegisterField(StringTable.GetString(1247230084), ZenbeMex.Fields.FieldType.FieldSaveDate);
        RegisterField(StringTable.GetString(1247230069), ZenbeMex.Fields.FieldType.FieldSection);
        RegisterField(StringTable.GetString(1247230055), ZenbeMex.Fields.FieldType.FieldSectionPages);
        RegisterField(StringTable.GetString(1247230036), ZenbeMex.Fields.FieldType.FieldSequence);
        RegisterField(StringTable.GetString(1247230018), ZenbeMex.Fields.FieldType.FieldSet);
        RegisterField(StringTable.GetString(1247230008), ZenbeMex.Fields.FieldType.FieldShape);
        RegisterField(StringTable.GetString(1247230004), ZenbeMex.Fields.FieldType.FieldSkipIf);
        RegisterField(StringTable.GetString(1247229991), ZenbeMex.Fields.FieldType.FieldStyleRef);
        RegisterField(StringTable.GetString(1247229968), ZenbeMex.Fields.FieldType.FieldSubject);
        RegisterField(StringTable.GetString(1247229954), ZenbeMex.Fields.FieldType.FieldSymbol);
        // Single registration with the primary flag. FieldTOAEntry has no aliases, unlike the
        // FieldTOCEntry group right after it.
        RegisterField(StringTable.GetString(1247130309), ZenbeMex.Fields.FieldType.FieldTOAEntry);
        // KEEP FieldTOCEntry first in the group
        RegisterField(StringTable.GetString(1247231997), ZenbeMex.Fields.FieldType.FieldTOCEntry);
        // MSWord 95, unlisted
        RegisterField(StringTable.GetString(1247130283), ZenbeMex.Fields.FieldType.FieldTOCEntry, false);
        // MSWord 95, unlisted
        RegisterField(StringTable.GetString(1247231988), ZenbeMex.Fields.FieldType.FieldTOCEntry, false);
        RegisterField(StringTable.GetString(1247231975), ZenbeMex.Fields.FieldType.FieldTemplate);
        RegisterField(StringTable.GetString(1247231952), ZenbeMex.Fields.FieldType.FieldTime);
        RegisterField(StringTable.GetString(1247231949), ZenbeMex.Fields.FieldType.FieldTitle);
        RegisterField(StringTable.GetString(1247231929), ZenbeMex.Fields.FieldType.FieldTOA);
        RegisterField(StringTable.GetString(1247231927), ZenbeMex.Fields.FieldType.FieldTOC);
        RegisterField(StringTable.GetString(1247231917), ZenbeMex.Fields.FieldType.FieldUserAddress);
        RegisterField(StringTable.GetString(1247231891), ZenbeMex.Fields.FieldType.FieldUserInitials);
        RegisterField(StringTable.GetString(1247231872), ZenbeMex.Fields.FieldType.FieldUserName);
        // Primary name for FieldIndexEntry. The next two registrations pass false, so they are
        // accepted when parsing but never returned by GetFieldName.
        RegisterField(StringTable.GetString(1247231857), ZenbeMex.Fields.FieldType.FieldIndexEntry);
        // MSWord 95, unlisted
        RegisterField(StringTable.GetString(1247231848), ZenbeMex.Fields.FieldType.FieldIndexEntry, false);
        // Undocumented
        RegisterField(StringTable.GetString(1247024529), ZenbeMex.Fields.FieldType.FieldIndexEntry, false);
    #endregion
    }

#region Proprietary Syntax

    /// <summary>
    /// True for FieldIndex, FieldNoteRef and FieldTOA, and for every type IsPageNumberField
    /// accepts. So FieldPage, FieldNumPages, FieldPageRef, FieldSection and FieldSectionPages also
    /// count as index fields here.
    /// </summary>
    internal static bool IsIndexField(ZenbeMex.Fields.FieldType d)
    {
        return d == ZenbeMex.Fields.FieldType.FieldIndex || d == ZenbeMex.Fields.FieldType.FieldNoteRef || d == ZenbeMex.Fields.FieldType.FieldTOA || IsPageNumberField(d);
    }

    /// <summary>
    ///     Test whether the field is a page numbering field.
    /// </summary>
    internal static bool IsPageNumberField(ZenbeMex.Fields.FieldType d)
    {
        // Exactly five types return true. Every other value, including FieldNone and values this
        // class never registers, falls to default and returns false.
        switch (d)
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
    ///     Test whether the field is a STYLEREF, SEQ, NOTEREF or page numbering field.
    /// </summary>
    internal static bool IsReferenceField(ZenbeMex.Fields.FieldType d)
    {
        // The switch has no default, so FieldStyleRef, FieldSequence and FieldNoteRef return true
        // and every other type falls through to IsPageNumberField. The reference group is those
        // three plus the five page-number types, eight in all.
        switch (d)
        {
            case ZenbeMex.Fields.FieldType.FieldStyleRef:

            case ZenbeMex.Fields.FieldType.FieldSequence:

            case ZenbeMex.Fields.FieldType.FieldNoteRef:
                return true;
        }

        return IsPageNumberField(d);
    }

    /// <summary>
    ///     Test whether the field is not a reference field.
    /// </summary>
    internal static bool IsPlainField(ZenbeMex.Fields.FieldType d)
    {
        // A pure negation of IsReferenceField, so FieldNone and any value outside the eight
        // reference types count as plain. Example: FieldPage makes IsReferenceField true, so this
        // returns false; FieldDate returns true.
        return !IsReferenceField(d);
    }

    /// <summary>
    /// Groups FieldIndexEntry, FieldTOCEntry, FieldRefDoc, FieldTOAEntry and FieldPrivate.
    /// GetFieldUpdateKind uses this group to return FieldTypeAlwaysInline for any of these types
    /// its own switch does not list, which here is all five.
    /// </summary>
    internal static bool IsEntryField(ZenbeMex.Fields.FieldType d)
    {
        switch (d)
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
    /// Exactly three form types qualify. FieldFormTextInput also appears in IsIncludingField and
    /// IsMergeOrFormText, so changing its group here does not change those checks.
    /// </summary>
    internal static bool IsFormInputField(ZenbeMex.Fields.FieldType d)
    {
        switch (d)
        {
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    ///     Gets ZenbeMex.Fields.FieldType by field string.
    /// </summary>
    /// <param name="d">A field string.</param>
    /// <returns>ZenbeMex.Fields.FieldType corresponding to given field's name.</returns>
    internal static ZenbeMex.Fields.FieldType ParseFieldType(string d)
    {
        // Trimming happens first, so leading blanks cannot hide the '=' test or the keyword. A
        // null argument throws NullReferenceException here, so callers must pass a non-null
        // string.
        d = d.Trim();
        if (!StringHelper.HasChars(d))
            return ZenbeMex.Fields.FieldType.FieldNone;

        // Formula detection needs no regex or table. Example: "  =2*3 " trims to "=2*3", whose
        // first character is '=', so the method returns FieldFormula at once.
        if (d[0] == '=')
            return ZenbeMex.Fields.FieldType.FieldFormula;

        // When the keyword comes back empty, the lookup hits the empty-string key registered for
        // FieldNone, so blank input and input without a keyword both end up as FieldNone.
        d = GetFieldKeyword(d);
        int code = NameToType[d];

        // A missing keyword gives FieldNone, the same result as blank input. Callers therefore
        // cannot tell an unrecognised keyword from an empty field code using this value alone.
        return StringIntDictionary.IsMissingValue(code) ? ZenbeMex.Fields.FieldType.FieldNone : (ZenbeMex.Fields.FieldType)code;
    }

    /// <summary>
    ///     Gets ZenbeMex.Fields.FieldType by its f-em-code.
    /// </summary>
    /// <param name="d">F-em-code of field.</param>
    /// <returns>ZenbeMex.Fields.FieldType corresponding to given f-em-code.</returns>
    internal static ZenbeMex.Fields.FieldType FieldTypeFromCode(int d)
    {
        // A pure switch from a numeric code to a FieldType. Codes 0 to 95 map with gaps at 76, 82
        // and 86, and 6301, 6302, 1980 and 100500 are also accepted. Any code without a case, for
        // example 76 or -1, returns FieldNone, the same as code 0. This switch can yield
        // FieldCannotParse (1), FieldRefNoKeyword (2) and FieldHtmlActiveX (91), none of which has
        // an entry in the name tables.
        switch (d)
        {
            case 0:
                return ZenbeMex.Fields.FieldType.FieldNone;
            case 1:
                return ZenbeMex.Fields.FieldType.FieldCannotParse;
            case 2:
                return ZenbeMex.Fields.FieldType.FieldRefNoKeyword;
            case 3:
                return ZenbeMex.Fields.FieldType.FieldRef;
            case 4:
                return ZenbeMex.Fields.FieldType.FieldIndexEntry;
            case 5:
                return ZenbeMex.Fields.FieldType.FieldFootnoteRef;
            case 6:
                return ZenbeMex.Fields.FieldType.FieldSet;
            case 7:
                return ZenbeMex.Fields.FieldType.FieldIf;
            case 8:
                return ZenbeMex.Fields.FieldType.FieldIndex;
            case 9:
                return ZenbeMex.Fields.FieldType.FieldTOCEntry;
            case 10:
                return ZenbeMex.Fields.FieldType.FieldStyleRef;
            case 11:
                return ZenbeMex.Fields.FieldType.FieldRefDoc;
            case 12:
                return ZenbeMex.Fields.FieldType.FieldSequence;
            case 13:
                return ZenbeMex.Fields.FieldType.FieldTOC;
            case 14:
                return ZenbeMex.Fields.FieldType.FieldInfo;
            case 15:
                return ZenbeMex.Fields.FieldType.FieldTitle;
            case 16:
                return ZenbeMex.Fields.FieldType.FieldSubject;
            case 17:
                return ZenbeMex.Fields.FieldType.FieldAuthor;
            case 18:
                return ZenbeMex.Fields.FieldType.FieldKeyword;
            case 19:
                return ZenbeMex.Fields.FieldType.FieldComments;
            case 20:
                return ZenbeMex.Fields.FieldType.FieldLastSavedBy;
            case 21:
                return ZenbeMex.Fields.FieldType.FieldCreateDate;
            case 22:
                return ZenbeMex.Fields.FieldType.FieldSaveDate;
            case 23:
                return ZenbeMex.Fields.FieldType.FieldPrintDate;
            case 24:
                return ZenbeMex.Fields.FieldType.FieldRevisionNum;
            case 25:
                return ZenbeMex.Fields.FieldType.FieldEditTime;
            case 26:
                return ZenbeMex.Fields.FieldType.FieldNumPages;
            case 27:
                return ZenbeMex.Fields.FieldType.FieldNumWords;
            case 28:
                return ZenbeMex.Fields.FieldType.FieldNumChars;
            case 29:
                return ZenbeMex.Fields.FieldType.FieldFileName;
            case 30:
                return ZenbeMex.Fields.FieldType.FieldTemplate;
            case 31:
                return ZenbeMex.Fields.FieldType.FieldDate;
            case 32:
                return ZenbeMex.Fields.FieldType.FieldTime;
            case 33:
                return ZenbeMex.Fields.FieldType.FieldPage;
            case 34:
                return ZenbeMex.Fields.FieldType.FieldFormula;
            case 35:
                return ZenbeMex.Fields.FieldType.FieldQuote;
            case 36:
                return ZenbeMex.Fields.FieldType.FieldInclude;
            case 37:
                return ZenbeMex.Fields.FieldType.FieldPageRef;
            case 38:
                return ZenbeMex.Fields.FieldType.FieldAsk;
            case 39:
                return ZenbeMex.Fields.FieldType.FieldFillIn;
            case 40:
                return ZenbeMex.Fields.FieldType.FieldData;
            case 41:
                return ZenbeMex.Fields.FieldType.FieldNext;
            case 42:
                return ZenbeMex.Fields.FieldType.FieldNextIf;
            case 43:
                return ZenbeMex.Fields.FieldType.FieldSkipIf;
            case 44:
                return ZenbeMex.Fields.FieldType.FieldMergeRec;
            case 45:
                return ZenbeMex.Fields.FieldType.FieldDDE;
            case 46:
                return ZenbeMex.Fields.FieldType.FieldDDEAuto;
            case 47:
                return ZenbeMex.Fields.FieldType.FieldGlossary;
            case 48:
                return ZenbeMex.Fields.FieldType.FieldPrint;
            case 49:
                return ZenbeMex.Fields.FieldType.FieldEquation;
            case 50:
                return ZenbeMex.Fields.FieldType.FieldGoToButton;
            case 51:
                return ZenbeMex.Fields.FieldType.FieldMacroButton;
            case 52:
                return ZenbeMex.Fields.FieldType.FieldAutoNumOutline;
            case 53:
                return ZenbeMex.Fields.FieldType.FieldAutoNumLegal;
            case 54:
                return ZenbeMex.Fields.FieldType.FieldAutoNum;
            case 55:
                return ZenbeMex.Fields.FieldType.FieldImport;
            case 56:
                return ZenbeMex.Fields.FieldType.FieldLink;
            case 57:
                return ZenbeMex.Fields.FieldType.FieldSymbol;
            case 58:
                return ZenbeMex.Fields.FieldType.FieldEmbed;
            case 59:
                return ZenbeMex.Fields.FieldType.FieldMergeField;
            case 60:
                return ZenbeMex.Fields.FieldType.FieldUserName;
            case 61:
                return ZenbeMex.Fields.FieldType.FieldUserInitials;
            case 62:
                return ZenbeMex.Fields.FieldType.FieldUserAddress;
            case 63:
                return ZenbeMex.Fields.FieldType.FieldBarcode;
            // These cases sit between 63 and 64 in the source, but a switch matches on value, not
            // position. So 6301 and 6302 map on their own, regardless of where they are written.
            case 6301:
                return ZenbeMex.Fields.FieldType.FieldDisplayBarcode;
            case 6302:
                return ZenbeMex.Fields.FieldType.FieldMergeBarcode;
            case 64:
                return ZenbeMex.Fields.FieldType.FieldDocVariable;
            case 65:
                return ZenbeMex.Fields.FieldType.FieldSection;
            case 66:
                return ZenbeMex.Fields.FieldType.FieldSectionPages;
            case 67:
                return ZenbeMex.Fields.FieldType.FieldIncludePicture;
            case 68:
                return ZenbeMex.Fields.FieldType.FieldIncludeText;
            case 69:
                return ZenbeMex.Fields.FieldType.FieldFileSize;
            case 70:
                return ZenbeMex.Fields.FieldType.FieldFormTextInput;
            case 71:
                return ZenbeMex.Fields.FieldType.FieldFormCheckBox;
            case 72:
                return ZenbeMex.Fields.FieldType.FieldNoteRef;
            case 73:
                return ZenbeMex.Fields.FieldType.FieldTOA;
            case 74:
                return ZenbeMex.Fields.FieldType.FieldTOAEntry;
            case 75:
                return ZenbeMex.Fields.FieldType.FieldMergeSeq;
            case 77:
                return ZenbeMex.Fields.FieldType.FieldPrivate;
            case 78:
                return ZenbeMex.Fields.FieldType.FieldDatabase;
            case 79:
                return ZenbeMex.Fields.FieldType.FieldAutoText;
            case 80:
                return ZenbeMex.Fields.FieldType.FieldCompare;
            case 81:
                return ZenbeMex.Fields.FieldType.FieldAddin;
            case 83:
                return ZenbeMex.Fields.FieldType.FieldFormDropDown;
            case 84:
                return ZenbeMex.Fields.FieldType.FieldAdvance;
            case 85:
                return ZenbeMex.Fields.FieldType.FieldDocProperty;
            case 87:
                return ZenbeMex.Fields.FieldType.FieldOcx;
            case 88:
                return ZenbeMex.Fields.FieldType.FieldHyperlink;
            case 89:
                return ZenbeMex.Fields.FieldType.FieldAutoTextList;
            case 90:
                return ZenbeMex.Fields.FieldType.FieldListNum;
            case 91:
                return ZenbeMex.Fields.FieldType.FieldHtmlActiveX;
            case 92:
                return ZenbeMex.Fields.FieldType.FieldBidiOutline;
            case 93:
                return ZenbeMex.Fields.FieldType.FieldAddressBlock;
            case 94:
                return ZenbeMex.Fields.FieldType.FieldGreetingLine;
            case 95:
                return ZenbeMex.Fields.FieldType.FieldShape;
            case 1980:
                return ZenbeMex.Fields.FieldType.FieldCitation;
            case 100500:
                return ZenbeMex.Fields.FieldType.FieldBibliography;
        }

        return ZenbeMex.Fields.FieldType.FieldNone;
    }

    /// <summary>
    ///     Gets the post add-in name of the field.
    /// </summary>
    /// <param name="d">String of a field</param>
    /// <returns>Name of the field</returns>
    private static string GetFieldKeyword(string d)
    {
        // Takes the value of the highest-numbered group in the match, so when the pattern defines
        // capturing groups, the last one wins over the whole match in group 0. A failed match
        // gives an empty value, which ParseFieldType then maps to FieldNone.
        System.Text.RegularExpressions.Match matches = FieldNameRegex.Match(d);
        
        if (matches.Groups.Count > 0)
            return matches.Groups[matches.Groups.Count - 1].Value;

        return string.Empty;
    }

    #endregion

#region Word-specific

    /// <summary>
    ///     Gets name of field.
    /// </summary>
    /// <param name="d">ZenbeMex.Fields.FieldType enum member corresponding to the field.</param>
    /// <returns>Name of the field.</returns>
    internal static string GetFieldName(ZenbeMex.Fields.FieldType d)
    {
        // The strict form of LookupFieldName. It throws InvalidOperationException when the lookup
        // gives null, which is the case for types never registered with the primary flag, such as
        // FieldHtmlActiveX. FieldNone does not throw, because its registration stored the empty
        // string.
        string e = LookupFieldName(d);
        if (e == null)
            throw new System.InvalidOperationException(string.Format(StringTable.GetString(1247231847), GetFieldTypeText(d)));

        return e;
    }

    /// <summary>
    ///     Gets name of field.
    /// </summary>
    /// <param name="d">ZenbeMex.Fields.FieldType enum member corresponding to the field.</param>
    /// <returns>Name of the field.</returns>
    internal static string LookupFieldName(ZenbeMex.Fields.FieldType d)
    {
        // The lenient form: it returns whatever TypeToName holds at the enum's int value and
        // checks nothing. Callers must deal with a missing name themselves, as GetFieldName does.
        return TypeToName[(int)d];
    }

    /// <summary>
    /// A three-way classification that is checked in order. First the explicit switch: fourteen
    /// types are always inline, and FieldNone, FieldNext, FieldNextIf and FieldSkipIf are never
    /// inline. Only unlisted types reach the entry test. Example: FieldNext gives
    /// FieldTypeNeverInline, FieldTOCEntry gives FieldTypeAlwaysInline through IsEntryField, and
    /// FieldPage gives FieldTypeDependsOnResult.
    /// </summary>
    internal static FieldKind GetFieldUpdateKind(ZenbeMex.Fields.FieldType d)
    {
        switch (d)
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
                return FieldKind.FieldTypeAlwaysInline;
            case ZenbeMex.Fields.FieldType.FieldNone:
            case ZenbeMex.Fields.FieldType.FieldNext:
            case ZenbeMex.Fields.FieldType.FieldNextIf:
            case ZenbeMex.Fields.FieldType.FieldSkipIf:
                return FieldKind.FieldTypeNeverInline;
        }
        
        // Reached only by types the switch above did not list. Entry types join the always-inline
        // group here, and everything else, including FieldUnknown-style values, depends on the
        // field's result.
        if (IsEntryField(d))
            return FieldKind.FieldTypeAlwaysInline;
        else
            return FieldKind.FieldTypeDependsOnResult;
    }

    /// <summary>
    ///     Test whether the field is locked and shall not be updated.
    /// </summary>
    internal static bool IsLockedStaticField(ZenbeMex.Fields.Field d)
    {
        // An unlocked field is never static, whatever its type.
        if (!d.IsLocked)
            return false;

        var type = d.Type;
        // Locked FieldNumPages and FieldPage fields inside a header or footer are still treated as
        // updatable. Example: a locked FieldPage in a header returns false; the same locked field
        // in body text returns true; a locked FieldDate returns true anywhere.
        return !((type == ZenbeMex.Fields.FieldType.FieldNumPages || type == ZenbeMex.Fields.FieldType.FieldPage) && d.IsInHeaderFooter());
    }

    /// <summary>
    ///     Test whether the field is manual update field.
    /// </summary>
    internal static bool IsPromptedField(ZenbeMex.Fields.FieldType d)
    {
        // Only FieldSet and FieldAsk count as prompted, because this simply defers to
        // IsSetOrAskField.
        return IsSetOrAskField(d);
    }

    /// <summary>
    ///     Test whether the field of a field character is skipped (ignored and not evaluated)
    /// </summary>
    /// <param name="d">Field character</param>
    /// <returns>True if the filed is manual and shall not be updated.</returns>
    internal static bool IsFieldCharStatic(ZenbeMex.Fields.FieldChar d)
    {
        // A known type is answered by IsPromptedField alone. For FieldNone and FieldRefNoKeyword,
        // the method builds the whole start-to-end boundary so that FieldUnknown.CanUpdate can
        // judge the complete field, not a single character.
        if (IsKnownFieldType(d.FieldType))
            return IsPromptedField(d.FieldType);

        // The boundary is built from whichever field character was passed in. Its Start and
        // GetEnd() then supply the pair that IsUnknownFieldStart needs.
        FieldBoundary t = FieldBoundary.FromFieldChar(d);
        return IsUnknownFieldStart(t.Start, t.GetEnd());
    }

    /// <summary>
    ///     Test whether a Field start-end character skipped (ignored and not evaluated)
    /// </summary>
    /// <param name="d">Field start character </param>
    /// <param name="e">Field end character</param>
    /// <returns>True if the filed is manual and shall not be updated.</returns>
    internal static bool IsUnknownFieldStart(ZenbeMex.Fields.FieldStart d, ZenbeMex.Fields.FieldChar e)
    {
        // This repeats the known-type test on the start character. For an unknown type it returns
        // true (skip) exactly when FieldUnknown.CanUpdate reports that the start-to-end span
        // cannot be updated.
        if (IsKnownFieldType(d.FieldType))
            return IsPromptedField(d.FieldType);

        return !ZenbeMex.Fields.FieldUnknown.CanUpdate(d, e);
    }

    /// <summary>
    ///     Test whether a Field is manual and shall not be updated.
    /// </summary>
    internal static bool IsUnknownField(ZenbeMex.Fields.Field d)
    {
        if (IsKnownFieldType(d.Type))
            return IsPromptedField(d.Type);

        // Precondition: a Field whose Type is FieldNone or FieldRefNoKeyword must be a
        // FieldUnknown instance. Otherwise this cast throws InvalidCastException.
        return !((ZenbeMex.Fields.FieldUnknown)(object)d).CanUpdate();
    }

    /// <summary>
    ///     Test whether the field (official or not) is recognized by ZenbeMex.
    /// </summary>
    internal static bool IsKnownFieldType(ZenbeMex.Fields.FieldType d)
    {
        // Only these two values count as unknown. FieldCannotParse and any other value, even one
        // FieldTypeFromCode never returns, are treated as known, so callers take the
        // IsPromptedField branch for them.
        if (d == ZenbeMex.Fields.FieldType.FieldNone || d == ZenbeMex.Fields.FieldType.FieldRefNoKeyword)
            return false;

        return true;
    }

    internal static bool IsSetOrAskField(ZenbeMex.Fields.FieldType d)
    {
        return d == ZenbeMex.Fields.FieldType.FieldSet || d == ZenbeMex.Fields.FieldType.FieldAsk;
    }

    internal static bool IsDateOrTimeField(ZenbeMex.Fields.FieldType d)
    {
        return d == ZenbeMex.Fields.FieldType.FieldCreateDate || d == ZenbeMex.Fields.FieldType.FieldSaveDate || d == ZenbeMex.Fields.FieldType.FieldPrintDate
               || d == ZenbeMex.Fields.FieldType.FieldDate || d == ZenbeMex.Fields.FieldType.FieldTime;
    }

    /// <summary>
    /// Parses the text first and then classifies the result. Example: "=A1" parses to FieldFormula,
    /// which has no case in GetEquationResultCode, so the result is -1.
    /// </summary>
    internal static int GetEquationResultCodeFromText(string d)
    {
        return GetEquationResultCode(ParseFieldType(d));
    }

    /// <summary>
    ///     Returns 0 for an EQ field, 1 for GOTOBUTTON and MACROBUTTON fields and -1 otherwise.
    /// </summary>
    /// <param name="d">The field type.</param>
    internal static int GetEquationResultCode(ZenbeMex.Fields.FieldType d)
    {
        // Only three types leave the default. Example: FieldEquation gives 0, FieldMacroButton
        // gives 1, and FieldFormula or FieldNone gives -1.
        switch (d)
        {
            case ZenbeMex.Fields.FieldType.FieldEquation: return 0;
            case ZenbeMex.Fields.FieldType.FieldGoToButton:
            case ZenbeMex.Fields.FieldType.FieldMacroButton: return 1;
                
        }
        return -1;
    }

    /// <summary>
    ///     Test whether the field is not a formula field.
    /// </summary>
    /// <param name="d">ZenbeMex.Fields.FieldType member corresponding to the field.</param>
    internal static bool IsNotFormula(ZenbeMex.Fields.FieldType d)
    {
        // Every value except FieldFormula returns true, including FieldNone.
        return d != ZenbeMex.Fields.FieldType.FieldFormula;
    }

    /// <summary>
    ///     Test whether the field is not a formula field.
    /// </summary>
    /// <param name="d">Field's defined name.</param>
    internal static bool IsNotFormulaText(string d)
    {
        // Example: "=5" starts with '=', so ParseFieldType returns FieldFormula and this returns
        // false. Blank text parses to FieldNone and returns true.
        return IsNotFormula(ParseFieldType(d));
    }

#endregion

    /// <summary>
    ///     Test that no-name TOA entry: TOA \h \c 1
    /// </summary>
    internal static bool IsTocAnchorEntry(ZenbeMex.Fields.FieldType d, string e)
    {
        // Needs both FieldTOAEntry and an exact match on the table string. The == operator on
        // strings compares ordinally and case-sensitively, so any change in spacing or letter case
        // fails the test.
        return d == ZenbeMex.Fields.FieldType.FieldTOAEntry && e == StringTable.GetString(1247240110);
    }

    /// <summary>
    ///     For TC and XE fields, test that does not have \f switch.
    /// </summary>
    internal static bool IsTopLevelEntry(ZenbeMex.Fields.FieldType d, int e)
    {
        // && binds tighter than ||, so this reads (FieldIndexEntry and e == 0) or (FieldTOCEntry
        // and e == 0). Any nonzero e, or any other type, gives false.
        return d == ZenbeMex.Fields.FieldType.FieldIndexEntry && e == 0 || d == ZenbeMex.Fields.FieldType.FieldTOCEntry && e == 0;
    }

    internal static bool IsInsertReferenceField(ZenbeMex.Fields.Field d)
    {
        // The listed types return true outright. FieldNoteRef defers to the field's own
        // InsertReferenceMark flag, and every other type returns false.
        switch (d.Type)
        {
            case ZenbeMex.Fields.FieldType.FieldNone:
            case ZenbeMex.Fields.FieldType.FieldRefNoKeyword: //{= 9 % 4}
            case ZenbeMex.Fields.FieldType.FieldRef:
            case ZenbeMex.Fields.FieldType.FieldIf:
            case ZenbeMex.Fields.FieldType.FieldQuote: //{Quote "Jackdaws love my big sphinx of quartz".}
            case ZenbeMex.Fields.FieldType.FieldInclude:
            case ZenbeMex.Fields.FieldType.FieldImport:
            case ZenbeMex.Fields.FieldType.FieldIncludePicture:
            case ZenbeMex.Fields.FieldType.FieldIncludeText:
            case ZenbeMex.Fields.FieldType.FieldDatabase: // Unknown: DATABASE FIELD {DATABASE \d "db.mdb" \c "Provider=\"Microsoft.Jet.OLEDB.4.0\"" \s "SELECT * FROM [bookmarks]"}
            case ZenbeMex.Fields.FieldType.FieldAutoText: // {AUTOTEXT}, insert autotext entry into field
            //Unnamed field - it is a reference to the shape:
            //<w:pPr><w:rPr><w:noProof /></w:rPr><w:pict><v:shapetype... ... ></v:shapetype><v:shape id="_x0000_i1025" type="#_x0000_t75" ... ... ></v:shape></w:pict></w:r></w:p>
            case ZenbeMex.Fields.FieldType.FieldShape:
                return true;
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
                // When Type is FieldNoteRef, the Field must be a FieldNoteRef instance, or this
                // cast throws InvalidCastException.
                return ((ZenbeMex.Fields.FieldNoteRef)(object)d).InsertReferenceMark;
        }
        return false;
    }

    internal static bool IsMergeOrFormText(ZenbeMex.Fields.FieldType d)
    {
        return d == ZenbeMex.Fields.FieldType.FieldMergeField || d == ZenbeMex.Fields.FieldType.FieldFormTextInput;
    }

    internal static bool IsIfField(ZenbeMex.Fields.FieldType d)
    {
        return d == ZenbeMex.Fields.FieldType.FieldIf;
    }

    internal static bool IsQuoteOrShape(ZenbeMex.Fields.FieldType d)
    {
        return d == ZenbeMex.Fields.FieldType.FieldQuote || d == ZenbeMex.Fields.FieldType.FieldShape;
    }

    internal static bool IsNotIfField(ZenbeMex.Fields.FieldType d)
    {
        return d != ZenbeMex.Fields.FieldType.FieldIf;
    }

    /// <summary>
    ///     Test whether the field is nested indexed field.
    /// </summary>
    internal static ChangeKind2 GetIndexUpdateState(ZenbeMex.Fields.Field d)
    {
        // Only a FieldIndex field can give Changed. Any other type, or an index field with no
        // switch arguments, gives Unchanged.
        if (d.Type == ZenbeMex.Fields.FieldType.FieldIndex)
        {
            var f = (ZenbeMex.Fields.FieldIndex)(object)d;
            // HasSwitchArguments is checked before GetSwitchArguments, so the count is read only
            // when arguments exist. Changed also needs a count of at least one.
            if (f.HasSwitchArguments())
            {
                if (f.GetSwitchArguments().GetCount() > 0)
                    return ChangeKind2.Changed;
            }
        }

        return ChangeKind2.Unchanged;
    }

    /// <summary>
    ///     Test whether the field is IncludeText or Include that is set up to load from same document but from another section
    /// </summary>
    internal static ChangeKind2 GetSeparatorSectionState(ZenbeMex.Fields.Field d)
    {
        // Needs a separator and a type of FieldIncludeText or FieldInclude. Any other field
        // returns ChangeKind2.None without looking up sections.
        if (d.HasSeparator()
            && (d.Type == ZenbeMex.Fields.FieldType.FieldIncludeText || d.Type == ZenbeMex.Fields.FieldType.FieldInclude))
        {
            // Finds the Section that contains the separator and the Section that contains the
            // field end. A field whose separator and end lie in different sections is the case
            // this method reports.
            ZenbeMex.CompositeNode parent = d.Separator.GetAncestor(ZenbeMex.NodeType.Section);
            ZenbeMex.CompositeNode end = d.End.GetAncestor(ZenbeMex.NodeType.Section);

            // The casts to object force a comparison of node identity, so any equality operator
            // defined on CompositeNode is bypassed. If both ancestors are null they compare equal
            // and the method returns None; if only one is null it returns Changed.
            if ((object)parent != (object)end)
                return ChangeKind2.Changed;
        }

        return ChangeKind2.None;
    }
    /// <summary>
    /// Eight types qualify: FieldTOC, the four include/import types, FieldFormTextInput,
    /// FieldAutoText and FieldHyperlink. All others return false.
    /// </summary>
    internal static bool IsIncludingField(ZenbeMex.Fields.FieldType d)
    {
        switch (d)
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
    ///     Skipped field is a part of a field, which value is not extracted.
    /// </summary>
    internal static bool IsFieldEndRange(NodeRange d)
    {
        // The && short-circuits, so EndCursor() is not evaluated for a range that sits at a
        // structure boundary. Otherwise the range counts only when its end cursor's node is a
        // FieldEnd.
        return !d.IsAtStructureBoundary()
               && d.EndCursor().GetNode().NodeType == ZenbeMex.NodeType.FieldEnd;
    }

    internal static ZenbeMex.Bookmark GetFieldBookmark(ZenbeMex.Fields.Field d, string e)
    {
        // Looks the name up in the field's bookmark cache when one exists. Otherwise it goes to
        // the owning document's Range.Bookmarks by name, so results depend on whether a cache has
        // been set up.
        return !d.HasBookmarkCache() ? d.GetDocument().Range.Bookmarks[e] : d.GetBookmarkCache().Find(e);
    }

    /// <summary>
    ///     Does BookmarkStart.FieldType matter.
    /// </summary>
    internal static bool IsBookmarkOnFieldSeparator(ZenbeMex.BookmarkStart d)
    {
        // A null next node returns false before any cast. The cast to FieldSeparator happens only
        // after NodeType has confirmed it, so it cannot fail.
        ZenbeMex.Node nextSibling = d.GetNextNode();

        // True only when the node right after the bookmark start is a separator belonging to a
        // FieldSet or FieldAsk field.
        return nextSibling != null && nextSibling.NodeType == ZenbeMex.NodeType.FieldSeparator && IsSetOrAskField(((ZenbeMex.Fields.FieldSeparator)(object)nextSibling).FieldType);
    }

    /// <summary>
    /// Display text for diagnostics and error messages. It covers every type registered in the
    /// constructor, plus FieldCannotParse, FieldHtmlActiveX and FieldRefNoKeyword. Any other value
    /// throws InvalidOperationException whose message includes d.ToString().
    /// </summary>
    internal static string GetFieldTypeText(ZenbeMex.Fields.FieldType d)
    {
        switch (d)
        {
            case ZenbeMex.Fields.FieldType.FieldAddin:
                return StringTable.GetString(1247231787);
            case ZenbeMex.Fields.FieldType.FieldAddressBlock:
                return StringTable.GetString(1247231770);
            case ZenbeMex.Fields.FieldType.FieldAdvance:
                return StringTable.GetString(1247231746);
            case ZenbeMex.Fields.FieldType.FieldAsk:
                return StringTable.GetString(1247231735);
            case ZenbeMex.Fields.FieldType.FieldAuthor:
                return StringTable.GetString(1247231712);
            case ZenbeMex.Fields.FieldType.FieldAutoNum:
                return StringTable.GetString(1247231702);
            case ZenbeMex.Fields.FieldType.FieldAutoNumLegal:
                return StringTable.GetString(1247231675);
            case ZenbeMex.Fields.FieldType.FieldAutoNumOutline:
                return StringTable.GetString(1247231651);
            case ZenbeMex.Fields.FieldType.FieldAutoText:
                return StringTable.GetString(1247231625);
            case ZenbeMex.Fields.FieldType.FieldAutoTextList:
                return StringTable.GetString(1247231613);
            case ZenbeMex.Fields.FieldType.FieldBarcode:
                return StringTable.GetString(1247231589);
            case ZenbeMex.Fields.FieldType.FieldBibliography:
                return StringTable.GetString(1247231562);
            case ZenbeMex.Fields.FieldType.FieldBidiOutline:
                return StringTable.GetString(1247231538);
            case ZenbeMex.Fields.FieldType.FieldCannotParse:
                return StringTable.GetString(1247231515);
            case ZenbeMex.Fields.FieldType.FieldCitation:
                return StringTable.GetString(1247231500);
            case ZenbeMex.Fields.FieldType.FieldComments:
                return StringTable.GetString(1247231472);
            case ZenbeMex.Fields.FieldType.FieldCompare:
                return StringTable.GetString(1247231460);
            case ZenbeMex.Fields.FieldType.FieldCreateDate:
                return StringTable.GetString(1247231433);
            case ZenbeMex.Fields.FieldType.FieldData:
                return StringTable.GetString(1247231411);
            case ZenbeMex.Fields.FieldType.FieldDatabase:
                return StringTable.GetString(1247231395);
            case ZenbeMex.Fields.FieldType.FieldDate:
                return StringTable.GetString(1247231383);
            case ZenbeMex.Fields.FieldType.FieldDDE:
                return StringTable.GetString(1247231367);
            case ZenbeMex.Fields.FieldType.FieldDDEAuto:
                return StringTable.GetString(1247231344);
            case ZenbeMex.Fields.FieldType.FieldDisplayBarcode:
                return StringTable.GetString(1247231333);
            case ZenbeMex.Fields.FieldType.FieldMergeBarcode:
                return StringTable.GetString(1247231299);
            case ZenbeMex.Fields.FieldType.FieldDocProperty:
                return StringTable.GetString(1247231275);
            case ZenbeMex.Fields.FieldType.FieldDocVariable:
                return StringTable.GetString(1247231260);
            case ZenbeMex.Fields.FieldType.FieldEditTime:
                return StringTable.GetString(1247231237);
            case ZenbeMex.Fields.FieldType.FieldEmbed:
                return StringTable.GetString(1247231209);
            case ZenbeMex.Fields.FieldType.FieldEquation:
                return StringTable.GetString(1247231192);
            case ZenbeMex.Fields.FieldType.FieldFileName:
                return StringTable.GetString(1247231180);
            case ZenbeMex.Fields.FieldType.FieldFileSize:
                return StringTable.GetString(1247231152);
            case ZenbeMex.Fields.FieldType.FieldFillIn:
                return StringTable.GetString(1247231140);
            case ZenbeMex.Fields.FieldType.FieldFootnoteRef:
                return StringTable.GetString(1247231114);
            case ZenbeMex.Fields.FieldType.FieldFormCheckBox:
                return StringTable.GetString(1247231091);
            case ZenbeMex.Fields.FieldType.FieldFormDropDown:
                return StringTable.GetString(1247231067);
            case ZenbeMex.Fields.FieldType.FieldFormTextInput:
                return StringTable.GetString(1247231043);
            case ZenbeMex.Fields.FieldType.FieldFormula:
                return StringTable.GetString(1247231018);
            case ZenbeMex.Fields.FieldType.FieldGlossary:
                return StringTable.GetString(1247231007);
            case ZenbeMex.Fields.FieldType.FieldGoToButton:
                return StringTable.GetString(1247230979);
            case ZenbeMex.Fields.FieldType.FieldGreetingLine:
                return StringTable.GetString(1247228917);
            case ZenbeMex.Fields.FieldType.FieldHtmlActiveX:
                return StringTable.GetString(1247228893);
            case ZenbeMex.Fields.FieldType.FieldHyperlink:
                return StringTable.GetString(1247228870);
            case ZenbeMex.Fields.FieldType.FieldIf:
                return StringTable.GetString(1247228841);
            case ZenbeMex.Fields.FieldType.FieldImport:
                return StringTable.GetString(1247228827);
            case ZenbeMex.Fields.FieldType.FieldInclude:
                return StringTable.GetString(1247228809);
            case ZenbeMex.Fields.FieldType.FieldIncludePicture:
                return StringTable.GetString(1247228798);
            case ZenbeMex.Fields.FieldType.FieldIncludeText:
                return StringTable.GetString(1247228772);
            case ZenbeMex.Fields.FieldType.FieldIndex:
                return StringTable.GetString(1247228749);
            case ZenbeMex.Fields.FieldType.FieldIndexEntry:
                return StringTable.GetString(1247228732);
            case ZenbeMex.Fields.FieldType.FieldInfo:
                return StringTable.GetString(1247228710);
            case ZenbeMex.Fields.FieldType.FieldKeyword:
                return StringTable.GetString(1247228694);
            case ZenbeMex.Fields.FieldType.FieldLastSavedBy:
                return StringTable.GetString(1247228667);
            case ZenbeMex.Fields.FieldType.FieldLink:
                return StringTable.GetString(1247228652);
            case ZenbeMex.Fields.FieldType.FieldListNum:
                return StringTable.GetString(1247228636);
            case ZenbeMex.Fields.FieldType.FieldMacroButton:
                return StringTable.GetString(1247228609);
            case ZenbeMex.Fields.FieldType.FieldMergeField:
                return StringTable.GetString(1247228586);
            case ZenbeMex.Fields.FieldType.FieldMergeRec:
                return StringTable.GetString(1247228572);
            case ZenbeMex.Fields.FieldType.FieldMergeSeq:
                return StringTable.GetString(1247228544);
            case ZenbeMex.Fields.FieldType.FieldNext:
                return StringTable.GetString(1247228532);
            case ZenbeMex.Fields.FieldType.FieldNextIf:
                return StringTable.GetString(1247228516);
            case ZenbeMex.Fields.FieldType.FieldNone:
                return StringTable.GetString(1247228490);
            case ZenbeMex.Fields.FieldType.FieldNoteRef:
                return StringTable.GetString(1247228474);
            case ZenbeMex.Fields.FieldType.FieldNumChars:
                return StringTable.GetString(1247228463);
            case ZenbeMex.Fields.FieldType.FieldNumPages:
                return StringTable.GetString(1247228435);
            case ZenbeMex.Fields.FieldType.FieldNumWords:
                return StringTable.GetString(1247228423);
            case ZenbeMex.Fields.FieldType.FieldOcx:
                return StringTable.GetString(1247228395);
            case ZenbeMex.Fields.FieldType.FieldPage:
                return StringTable.GetString(1247228388);
            case ZenbeMex.Fields.FieldType.FieldPageRef:
                return StringTable.GetString(1247228372);
            case ZenbeMex.Fields.FieldType.FieldPrint:
                return StringTable.GetString(1247228345);
            case ZenbeMex.Fields.FieldType.FieldPrintDate:
                return StringTable.GetString(1247228328);
            case ZenbeMex.Fields.FieldType.FieldPrivate:
                return StringTable.GetString(1247228307);
            case ZenbeMex.Fields.FieldType.FieldQuote:
                return StringTable.GetString(1247228288);
            case ZenbeMex.Fields.FieldType.FieldRef:
                return StringTable.GetString(1247228279);
            case ZenbeMex.Fields.FieldType.FieldRefDoc:
                return StringTable.GetString(1247228256);
            case ZenbeMex.Fields.FieldType.FieldRefNoKeyword:
                return StringTable.GetString(1247228246);
            case ZenbeMex.Fields.FieldType.FieldRevisionNum:
                return StringTable.GetString(1247228222);
            case ZenbeMex.Fields.FieldType.FieldSaveDate:
                return StringTable.GetString(1247228199);
            case ZenbeMex.Fields.FieldType.FieldSection:
                return StringTable.GetString(1247228171);
            case ZenbeMex.Fields.FieldType.FieldSectionPages:
                return StringTable.GetString(1247228152);
            case ZenbeMex.Fields.FieldType.FieldSequence:
                return StringTable.GetString(1247228128);
            case ZenbeMex.Fields.FieldType.FieldSet:
                return StringTable.GetString(1247228116);
            case ZenbeMex.Fields.FieldType.FieldShape:
                return StringTable.GetString(1247228101);
            case ZenbeMex.Fields.FieldType.FieldSkipIf:
                return StringTable.GetString(1247228084);
            case ZenbeMex.Fields.FieldType.FieldStyleRef:
                return StringTable.GetString(1247228058);
            case ZenbeMex.Fields.FieldType.FieldSubject:
                return StringTable.GetString(1247228046);
            case ZenbeMex.Fields.FieldType.FieldSymbol:
                return StringTable.GetString(1247228019);
            case ZenbeMex.Fields.FieldType.FieldTemplate:
                return StringTable.GetString(1247228001);
            case ZenbeMex.Fields.FieldType.FieldTime:
                return StringTable.GetString(1247227989);
            case ZenbeMex.Fields.FieldType.FieldTitle:
                return StringTable.GetString(1247227973);
            case ZenbeMex.Fields.FieldType.FieldTOA:
                return StringTable.GetString(1247227956);
            case ZenbeMex.Fields.FieldType.FieldTOAEntry:
                return StringTable.GetString(1247227941);
            case ZenbeMex.Fields.FieldType.FieldTOC:
                return StringTable.GetString(1247227913);
            case ZenbeMex.Fields.FieldType.FieldTOCEntry:
                return StringTable.GetString(1247229946);
            case ZenbeMex.Fields.FieldType.FieldUserAddress:
                return StringTable.GetString(1247229934);
            case ZenbeMex.Fields.FieldType.FieldUserInitials:
                return StringTable.GetString(1247229911);
            case ZenbeMex.Fields.FieldType.FieldUserName:
                return StringTable.GetString(1247229887);
            default:
                throw new System.InvalidOperationException(StringTable.GetString(1247229859) + d.ToString() + StringTable.GetString(1247229832));
        }
    }

    /// <summary>
    ///     Test whether the field is an IMPORT or INCLUDEPICTURE field.
    /// </summary>
    internal static bool IsImportOrPicture(ZenbeMex.Fields.FieldType d)
    {
        // True for exactly two types; the subset of IsIncludingField that refers to external
        // content by path or URI.
        return d == ZenbeMex.Fields.FieldType.FieldImport || d == ZenbeMex.Fields.FieldType.FieldIncludePicture;
    }

    /// <summary>
    ///     Creates the range from the innermost first node of <paramref name="d"/>
    ///     to the innermost last node of <paramref name="e"/>.
    /// </summary>
    /// <param name="d">First node of field.</param>
    /// <param name="e">Last node of field (end paragraph).</param>
    /// <returns>The node range.</returns>
    internal static NodeRange CreateNodeRange(ZenbeMex.Node d, ZenbeMex.Node e)
    {
        // Both ends are pushed down to leaves: the start along first children and the end along
        // last children. Because GetEdgeLeaf can append an empty Run to an empty paragraph,
        // building a range can change the document.
        return new NodeRange(GetEdgeLeaf(d, true), GetEdgeLeaf(e, false));
    }

    /// <summary>
    ///     Test whether the field is an ADDIN or PRIVATE field.
    /// </summary>
    internal static bool IsAddinOrPrivate(ZenbeMex.Fields.FieldType d)
    {
        return d == ZenbeMex.Fields.FieldType.FieldAddin || d == ZenbeMex.Fields.FieldType.FieldPrivate;
    }

    /// <summary>
    ///     Nodes, which are able to accumulate target value of a field. 
    /// </summary>
    private static ZenbeMex.Node GetEdgeLeaf(ZenbeMex.Node d, bool e)
    {
        // Descends along first children when e is true and last children when e is false. It stops
        // at any leaf, a shape composite, a Table, or an empty composite that is not a paragraph.
        // Example: a paragraph holding runs A and B returns A for e=true and B for e=false.
        if (!d.IsComposite)
            return d;
        if (d.GetNodeKind() == NodeKind8.ShapeCompositeNode)
            return d;
        
        if (d.NodeType == ZenbeMex.NodeType.Table)
            return d;

        var composite = (ZenbeMex.CompositeNode)(object)d;
        if (!composite.HasChildNodes)
        {
            if (d.NodeType != ZenbeMex.NodeType.Paragraph)
                return d;

            // Side effect: an empty paragraph gets an empty Run appended so that the range has a
            // leaf inside it. The recursion then continues and returns that new Run, since it is
            // both FirstChild and LastChild.
            composite.AppendChild<ZenbeMex.Run>(new ZenbeMex.Run(d.Document, string.Empty));
        }

        // Each call goes one level deeper, so recursion ends at the tree's depth, where one of the
        // stop conditions above returns.
        return GetEdgeLeaf(e ? composite.FirstChild : composite.LastChild, e);
    }

    /// <summary>
    ///     Opens simple path or Uri without any hassle with the security of Uri, file system and such.
    /// </summary>
    internal static System.IO.Stream OpenResourceStream(string d, ZenbeMex.Loading.IResourceLoadingCallback e)
    {
        // Trims surrounding blanks so a padded path or URI still resolves. Null passes through
        // unchanged to the later steps.
        if (d != null)
            d = d.Trim();

        // Without a callback, the path or URI is opened directly by OpenPathOrUri, which may
        // return null.
        if (e == null)
            return OpenPathOrUri(d);

        // The callback receives the trimmed location together with ResourceType.Document. The
        // first argument is always the empty string.
        var args = new ZenbeMex.Loading.ResourceLoadingArgs(string.Empty, d, ZenbeMex.Loading.ResourceType.Document);
        // Each recognised action decides the result: Default opens normally, Skip returns null
        // with nothing opened, and UserProvided wraps the bytes the callback attached to this same
        // args object. Callers must therefore handle a null stream.
        switch (e.ResourceLoading(args))
        {
            case ZenbeMex.Loading.ResourceLoadingAction.Default:
                return OpenPathOrUri(d);
            case ZenbeMex.Loading.ResourceLoadingAction.Skip:
                return null;
            case ZenbeMex.Loading.ResourceLoadingAction.UserProvided:
                // The MemoryStream wraps the byte array from args.GetData and starts at position
                // 0. The MemoryStream constructor throws ArgumentNullException if that array is
                // null.
                return new System.IO.MemoryStream(args.GetData());
            default:
                // Any other value, such as an integer cast to the action enum, throws
                // ArgumentOutOfRangeException instead of falling back to a default.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    ///     Opens simple path or Uri without any hassle with the security of Uri, file system and such.
    /// </summary>
    private static System.IO.Stream OpenPathOrUri(string d)
    {
        // UrlHelper.TryCreateUri may give no Uri at all. IsWebUri and GetLocalPath both handle
        // null, so a plain path string still works.
        var uri = UrlHelper.TryCreateUri(d);
        // Only an absolute URI whose scheme matches one of the two table strings goes to the web.
        // Its AbsoluteUri is opened through CultureCatalog.OpenUrl.
        if (IsWebUri(uri))
            return CultureCatalog.OpenUrl(uri.AbsoluteUri);

        // Prefers the URI's local path and falls back to the raw text when there is no Uri or
        // LocalPath failed. File.Exists returns false for a null, empty or missing path, so those
        // cases give null, not an exception.
        string fileName = GetLocalPath(uri) ?? d;
        return System.IO.File.Exists(fileName) ? System.IO.File.OpenRead(fileName) : null;
    }

    private static string GetLocalPath(System.Uri d)
    {
        // Uri overloads ==, so this compares by value. With a null operand it simply checks for
        // null.
        if (d == (System.Uri)null)
            return null;

        // Uri.LocalPath throws InvalidOperationException for a relative Uri. The empty catch turns
        // that, and any other failure, into a null return, and OpenPathOrUri then uses the
        // original string.
        try
        {
            return d.LocalPath;
        }
        catch
        {
            // There are complex Uris out there that .NET cannot convert to a LocalPath correctly.
        }

        return null;
    }

    private static bool IsWebUri(System.Uri d)
    {
        // Relative URIs are rejected first because Uri.Scheme throws for them. A null Uri also
        // returns false.
        if (d == (System.Uri)null || !d.IsAbsoluteUri)
            return false;

        string scheme = d.Scheme;

        // The scheme is compared with two table strings using OrdinalIgnoreCase, so letter case in
        // the scheme does not matter. Any other scheme is handled as a local path.
        return string.Equals(scheme, StringTable.GetString(1247229729), System.StringComparison.OrdinalIgnoreCase)
               || string.Equals(scheme, StringTable.GetString(1247229726), System.StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    ///     Register new field in FemCode converter.
    /// </summary>
    private static void RegisterField(string d, ZenbeMex.Fields.FieldType e)
    {
        // Shorthand that registers d as the primary name for e, writing to both tables.
        RegisterField(d, e, true);
    }

    /// <summary>
    ///     Register new field in FemCode converter.
    /// </summary>
    private static void RegisterField(string d, ZenbeMex.Fields.FieldType e, bool x)
    {
        // Every registration adds a parse key, whether it is primary or an alias.
        NameToType.Add(d, (int)e);
        // Only primary registrations set TypeToName, via SetAt at the type's int value. Aliases
        // therefore never replace the name GetFieldName returns.
        if (x) TypeToName.SetAt((int)e, d);
    }
}

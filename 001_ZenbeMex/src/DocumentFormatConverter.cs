/// <summary>
/// Converts between the program's enum and numeric values and their string or bit-packed integer
/// forms. Seven SymbolTable fields are filled once in the static constructor, each pairing a name
/// with an integer id. The Parse and ToString pairs look up the same table in opposite directions,
/// and most parse methods fall back to a fixed default for unknown names. The other members handle
/// fixed-point, unit and date-packing arithmetic, and build and split a key code whose first five
/// characters carry the scope. They also read and write flag ids on ParagraphFormat3 objects, where
/// SetLockFlags returns the ids it wrote as an array that ClearFlagIds accepts.
/// </summary>
internal static class DocumentFormatConverter
{
    /// <summary>
    /// Maps section kind ids 0 through 4 to names; SectionKindToString reads it by id and
    /// StringToSectionKind reads it by name.
    /// </summary>
    private static readonly SymbolTable sectionKinds;

    private static readonly SymbolTable wrapTypes;

    private static readonly SymbolTable mathObjectTypes;

    private static readonly SymbolTable mainDocumentTypes;

    private static readonly SymbolTable dataTypes;

    private static readonly SymbolTable destinations;

    private static readonly SymbolTable itemKinds;

    /// <summary>
    /// The three flag ids ApplyLockFlags walks in order; each id's position here is the position of
    /// its slot in the array that method returns.
    /// </summary>
    private static readonly int[] lockFlagIds;

    static DocumentFormatConverter()
    {
        // Every table is created before any Add call below and filled only here, so all conversion
        // methods see complete tables from the class's first use.
        sectionKinds = new SymbolTable();
        wrapTypes = new SymbolTable();
        mathObjectTypes = new SymbolTable();
        mainDocumentTypes = new SymbolTable();
        dataTypes = new SymbolTable();
        destinations = new SymbolTable();
        itemKinds = new SymbolTable();
        lockFlagIds = new int[3] { 1240, 1250, 1270 };
        sectionKinds.Add(StringTable.cgza(1247289946), 0);
        sectionKinds.Add(StringTable.cgza(1247289930), 1);
        sectionKinds.Add(StringTable.cgza(1247289901), 2);
        sectionKinds.Add(StringTable.cgza(1247289884), 3);
        sectionKinds.Add(StringTable.cgza(1247289912), 4);
        // Wrap types are registered out of numeric order; the ids 0 through 5 are what the
        // WrapType casts in ParseWrapType and WrapTypeToString rely on.
        wrapTypes.Add(StringTable.cgza(1247292268), 1);
        wrapTypes.Add(StringTable.cgza(1247294487), 3);
        wrapTypes.Add(StringTable.cgza(1247292194), 0);
        wrapTypes.Add(StringTable.cgza(1247291891), 2);
        wrapTypes.Add(StringTable.cgza(1247292067), 4);
        wrapTypes.Add(StringTable.cgza(1247292183), 5);
        // Math object ids are sparse (7, 8, 11, 12, 14, 16, 24, 25), so the parse default of 0
        // matches none of these entries.
        mathObjectTypes.Add(StringTable.cgza(1247293769), 7);
        mathObjectTypes.Add(StringTable.cgza(1247293841), 11);
        mathObjectTypes.Add(StringTable.cgza(1247293823), 8);
        mathObjectTypes.Add(StringTable.cgza(1247293813), 16);
        mathObjectTypes.Add(StringTable.cgza(1247293837), 14);
        mathObjectTypes.Add(StringTable.cgza(1247293861), 12);
        mathObjectTypes.Add(StringTable.cgza(1247293789), 24);
        mathObjectTypes.Add(StringTable.cgza(1247293793), 25);
        // Main document type ids are single bits from 1 to 32, so 0, the parse default, has no
        // name in this table.
        mainDocumentTypes.Add(StringTable.cgza(1247296697), 8);
        mainDocumentTypes.Add(StringTable.cgza(1247296655), 4);
        mainDocumentTypes.Add(StringTable.cgza(1247296628), 2);
        mainDocumentTypes.Add(StringTable.cgza(1247296672), 1);
        mainDocumentTypes.Add(StringTable.cgza(1247296580), 16);
        mainDocumentTypes.Add(StringTable.cgza(1247296534), 32);
        // Data type ids cover 0 through 5; the parse default of -1 lies outside that range.
        dataTypes.Add(StringTable.cgza(1247296604), 1);
        dataTypes.Add(StringTable.cgza(1247296557), 2);
        dataTypes.Add(StringTable.cgza(1247294423), 3);
        dataTypes.Add(StringTable.cgza(1247294343), 4);
        dataTypes.Add(StringTable.cgza(1247294313), 5);
        dataTypes.Add(StringTable.cgza(1247294291), 0);
        // Destination ids are 0, 1, 2 and 4, with no entry for 3.
        destinations.Add(StringTable.cgza(1247294395), 0);
        destinations.Add(StringTable.cgza(1247294457), 1);
        destinations.Add(StringTable.cgza(1247294277), 2);
        destinations.Add(StringTable.cgza(1247294250), 4);
        itemKinds.Add(StringTable.cgza(1247291765), 0);
        itemKinds.Add(StringTable.cgza(1247291709), 1);
        itemKinds.Add(StringTable.cgza(1247291592), 2);
        itemKinds.Add(StringTable.cgza(1247292164), 3);
        itemKinds.Add(StringTable.cgza(1247291863), 4);
    }

    /// <summary>
    /// Acts only when format.cghs() is positive and bedl reports false for id 1120 on other. In
    /// that case it sets other's cghl and format's cghn and cghe to 0; otherwise both objects are
    /// left untouched.
    /// </summary>
    internal static void ResetRevisionMarks(ParagraphFormat3 format, ParagraphFormat3 other)
    {
        if (format.cghs() > 0 && !other.bedl(1120))
        {
            other.cghl(0);
            format.cghn(0);
            format.cghe(0);
        }
    }

    /// <summary>
    /// Scales by 10000 and truncates toward zero, so 0.25 gives 2500 and 0.33339 gives 3333.
    /// </summary>
    internal static int DoubleToFixed(double value)
    {
        return (int)(value * 10000.0);
    }

    /// <summary>
    /// Inverts DoubleToFixed only for 0 through 10000, so 2500 gives 0.25. A negative value or one
    /// above 10000, such as 12000, gives 0.0 rather than 1.2.
    /// </summary>
    internal static double FixedToDouble(int value)
    {
        if (value >= 0 && value <= 10000)
        {
            return (double)value / 10000.0;
        }
        return 0.0;
    }

    /// <summary>
    /// Multiplies the result of UnitConverter4.dosq by 4; EncodeQuarterPoints divides by 4 before
    /// calling dosp, which is the reverse order.
    /// </summary>
    internal static double DecodeQuarterPoints(int value)
    {
        return (double)UnitConverter4.dosq(value) * 4.0;
    }

    internal static int EncodeQuarterPoints(double value)
    {
        return UnitConverter4.dosp(value / 4.0);
    }

    /// <summary>
    /// Minute goes in bits 0–5, hour in 6–10, day in 11–15 and month in 16–19. Year minus 1900 goes
    /// in bits 20–28, covering 1900 to 2411, and day of week in bits 29–31. Thursday, Friday and
    /// Saturday (values 4 to 6) set bit 31 and make the result negative. Seconds are dropped, and
    /// years before 1900 give 0, which UnpackDateTime turns into DateTime.MinValue.
    /// </summary>
    internal static int PackDateTime(System.DateTime date)
    {
        int packed = 0;
        if (date.Year >= 1900)
        {
            packed |= date.Minute;
            packed |= date.Hour << 6;
            packed |= date.Day << 11;
            packed |= date.Month << 16;
            packed |= date.Year - 1900 << 20;
            return packed | ((int)date.DayOfWeek << 29);
        }
        return packed;
    }

    /// <summary>
    /// Ids with no entry give an empty string.
    /// </summary>
    internal static string SectionKindToString(SectionKind2 kind)
    {
        return sectionKinds.GetNameOrDefault((int)kind, string.Empty);
    }

    /// <summary>
    /// Names not in the table give kind 3, the id of the fourth registered name.
    /// </summary>
    internal static SectionKind2 StringToSectionKind(string name)
    {
        return (SectionKind2)sectionKinds.GetIdOrDefault(name, 3);
    }

    /// <summary>
    /// The result is a fixed prefix, then one of two scope strings, then one of three mode
    /// suffixes. Header and FirstPageHeader have their own suffixes, and every other mode shares
    /// the third. ParseCodeScope and ParseKeyCode split such a code at character 5.
    /// </summary>
    internal static string BuildKeyCode(NumberingMode mode, CodeScope scope)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.cgza(1247239777));
        stringBuilder.Append((scope == CodeScope.Primary) ? StringTable.cgza(1247784813) : StringTable.cgza(1247402329));
        switch (mode)
        {
            case NumberingMode.Header:
                stringBuilder.Append(StringTable.cgza(1247402327));
                break;
            case NumberingMode.FirstPageHeader:
                stringBuilder.Append(StringTable.cgza(1247402307));
                break;
            default:
                stringBuilder.Append(StringTable.cgza(1247402303));
                break;
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Everything after the first five characters is compared with the three suffixes BuildKeyCode
    /// appends. A code shorter than five characters, exactly five characters long, or ending in an
    /// unknown suffix gives FooterEven.
    /// </summary>
    internal static NumberingMode ParseKeyCode(string code)
    {
        if (code.Length < 5)
        {
            return NumberingMode.FooterEven;
        }
        string text = code.Substring(5, code.Length - 5);
        if (text == StringTable.cgza(1247402307))
        {
            return NumberingMode.FirstPageHeader;
        }
        if (text == StringTable.cgza(1247402327))
        {
            return NumberingMode.Header;
        }
        if (text == StringTable.cgza(1247402303))
        {
            return NumberingMode.FooterEven;
        }
        return NumberingMode.FooterEven;
    }

    /// <summary>
    /// Only the first five characters are compared, so shorter codes and unknown prefixes both give
    /// Primary; only an exact match of the first string yields Secondary.
    /// </summary>
    internal static CodeScope ParseCodeScope(string code)
    {
        if (code.Length < 5)
        {
            return CodeScope.Primary;
        }
        string text = code.Substring(0, 5);
        if (text == StringTable.cgza(1247402283))
        {
            return CodeScope.Secondary;
        }
        if (text == StringTable.cgza(1247402279))
        {
            return CodeScope.Primary;
        }
        return CodeScope.Primary;
    }

    /// <summary>
    /// Reverses PackDateTime with the same bit positions and masks, adding 1900 back to the year
    /// field. The day-of-week bits are ignored and seconds come back as 0. Zero, the value
    /// PackDateTime gives for pre-1900 dates, returns DateTime.MinValue.
    /// </summary>
    internal static System.DateTime UnpackDateTime(int packed)
    {
        if (packed == 0)
        {
            return System.DateTime.MinValue;
        }
        int minute = packed & 0x3F;
        int hour = (packed >> 6) & 0x1F;
        int day = (packed >> 11) & 0x1F;
        int month = (packed >> 16) & 0xF;
        return DateTimeHelper.CreateUnspecifiedDate((packed >> 20 & 0x1FF) + 1900, month, day, hour, minute, 0, 0);
    }

    /// <summary>
    /// Divides by the same factor PointsToUnits multiplies by, so 10 points become 25 units after
    /// truncation, and 25 units read back as about 9.81 points.
    /// </summary>
    internal static double UnitsToPoints(int units)
    {
        return (double)units / 2.5483870967741935;
    }

    internal static int PointsToUnits(double points)
    {
        return (int)(points * 2.5483870967741935);
    }

    /// <summary>
    /// Shifts by 63, so 0 maps to LineStyle value 63; LineStyleToInt subtracts the same offset.
    /// </summary>
    internal static ZenbeMex.LineStyle IntToLineStyle(int value)
    {
        return (ZenbeMex.LineStyle)(value + 63);
    }

    internal static int LineStyleToInt(ZenbeMex.LineStyle style)
    {
        return (int)(style - 63);
    }

    /// <summary>
    /// If bedl reports false for 1470, eekw first writes false to it. Then false is written to each
    /// lock flag id that bedm reports false for, and the returned array is discarded.
    /// </summary>
    internal static void InitializeLockFlags(ParagraphFormat3 format)
    {
        if (!format.bedl(1470))
        {
            format.eekw(1470, false);
        }
        ApplyLockFlags(format, value: false);
    }

    /// <summary>
    /// Writes true to each lock flag id that bedm reports false for, and returns the ApplyLockFlags
    /// array naming those ids.
    /// </summary>
    internal static int[] SetLockFlags(ParagraphFormat3 format)
    {
        return ApplyLockFlags(format, value: true);
    }

    /// <summary>
    /// True when BitFlags.ccib(id, 13) holds or when id is exactly 1085.
    /// </summary>
    internal static bool IsBlockBoundary(int id)
    {
        if (!BitFlags.ccib(id, 13))
        {
            return id == 1085;
        }
        return true;
    }

    /// <summary>
    /// Widens IsBlockBoundary by also returning true when BitFlags.ccib(id, 1) holds.
    /// </summary>
    internal static bool IsParagraphBoundary(int id)
    {
        if (!IsBlockBoundary(id))
        {
            return BitFlags.ccib(id, 1);
        }
        return true;
    }

    /// <summary>
    /// Uses the single-argument ccib overload and accepts only the eleven listed results.
    /// </summary>
    internal static bool IsInlineObjectKind(int id)
    {
        switch (BitFlags.ccib(id))
        {
            case 30:
            case 57:
            case 69:
            case 70:
            case 71:
            case 73:
            case 74:
            case 75:
            case 78:
            case 79:
            case 87:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The result has one slot per lockFlagIds entry, in the same order. A slot holds its id only
    /// when bedm reported false and eekw wrote value; otherwise it stays 0. For example, if bedm is
    /// true only for 1250, the result is {1240, 0, 1270} and 1250 is left unchanged.
    /// </summary>
    private static int[] ApplyLockFlags(ParagraphFormat3 format, bool value)
    {
        int[] array = new int[lockFlagIds.Length];
        for (int i = 0; i < lockFlagIds.Length; i++)
        {
            int id = lockFlagIds[i];
            if (!format.bedm(id))
            {
                array[i] = id;
                format.eekw(id, value);
            }
        }
        return array;
    }

    /// <summary>
    /// Calls bedi on every entry, including the 0 slots that ApplyLockFlags leaves for skipped ids.
    /// </summary>
    internal static void ClearFlagIds(ParagraphFormat3 format, int[] ids)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            format.bedi(ids[i]);
        }
    }

    /// <summary>
    /// Uses GetId without a default, unlike the mail-merge, math and item parsers, so unknown names
    /// get whatever SymbolTable.GetId does with them.
    /// </summary>
    internal static ZenbeMex.Drawing.WrapType ParseWrapType(string name)
    {
        return (ZenbeMex.Drawing.WrapType)wrapTypes.GetId(name);
    }

    internal static string WrapTypeToString(ZenbeMex.Drawing.WrapType wrapType)
    {
        return wrapTypes.GetName((int)wrapType);
    }

    internal static ZenbeMex.Settings.MailMergeMainDocumentType ParseMailMergeMainType(string name)
    {
        // Unknown names give 0, an id with no entry in mainDocumentTypes.
        return (ZenbeMex.Settings.MailMergeMainDocumentType)mainDocumentTypes.GetIdOrDefault(name, 0);
    }

    internal static string MailMergeMainTypeToString(ZenbeMex.Settings.MailMergeMainDocumentType type)
    {
        return mainDocumentTypes.GetName((int)type);
    }

    internal static ZenbeMex.Settings.MailMergeDataType ParseMailMergeDataType(string name)
    {
        // Unknown names give -1.
        return (ZenbeMex.Settings.MailMergeDataType)dataTypes.GetIdOrDefault(name, -1);
    }

    internal static string MailMergeDataTypeToString(ZenbeMex.Settings.MailMergeDataType type)
    {
        return dataTypes.GetName((int)type);
    }

    internal static ZenbeMex.Settings.MailMergeDestination ParseMailMergeDestination(string name)
    {
        // Unknown names give 0, the id of the first registered destination.
        return (ZenbeMex.Settings.MailMergeDestination)destinations.GetIdOrDefault(name, 0);
    }

    internal static string MailMergeDestinationToString(ZenbeMex.Settings.MailMergeDestination destination)
    {
        return destinations.GetName((int)destination);
    }

    /// <summary>
    /// Only the second string yields Column; the first string and any other name both give Null.
    /// </summary>
    internal static ZenbeMex.Settings.OdsoFieldMappingType ParseFieldMappingType(string name)
    {
        if (!(name == StringTable.cgza(1247294051)))
        {
            if (!(name == StringTable.cgza(1247294039)))
            {
                return ZenbeMex.Settings.OdsoFieldMappingType.Null;
            }
            return ZenbeMex.Settings.OdsoFieldMappingType.Column;
        }
        return ZenbeMex.Settings.OdsoFieldMappingType.Null;
    }

    /// <summary>
    /// Column maps to the string that parses back to Column. Every other value maps to the first
    /// string, which parses to Null.
    /// </summary>
    internal static string FieldMappingTypeToString(ZenbeMex.Settings.OdsoFieldMappingType type)
    {
        switch (type)
        {
            case ZenbeMex.Settings.OdsoFieldMappingType.Column:
                return StringTable.cgza(1247294039);
            default:
                return StringTable.cgza(1247294051);
        }
    }

    internal static ZenbeMex.Math.MathObjectType ParseMathObjectType(string name)
    {
        // Unknown names give 0, which no math object entry uses.
        return (ZenbeMex.Math.MathObjectType)mathObjectTypes.GetIdOrDefault(name, 0);
    }

    /// <summary>
    /// Only Top has its own string. Every other alignment writes the second string, which
    /// ParseVerticalAlign reads back as Bottom.
    /// </summary>
    internal static string VerticalAlignToString(TextAlignment alignment)
    {
        if (alignment == TextAlignment.Top)
        {
            return StringTable.cgza(1247104922);
        }
        return StringTable.cgza(1246925084);
    }

    /// <summary>
    /// Any name other than the Top string, null included, gives Bottom.
    /// </summary>
    internal static TextAlignment ParseVerticalAlign(string name)
    {
        if (!(name == StringTable.cgza(1247104922)))
        {
            return TextAlignment.Bottom;
        }
        return TextAlignment.Top;
    }

    /// <summary>
    /// Unknown names give 0, the id of the first registered item kind.
    /// </summary>
    internal static ItemKind ParseItemKind(string name)
    {
        return (ItemKind)itemKinds.GetIdOrDefault(name, 0);
    }

    internal static string ItemKindToString(ItemKind kind)
    {
        return itemKinds.GetName((int)kind);
    }

    /// <summary>
    /// Narrows the candidates by length and one character before the full comparison. Names of 10
    /// characters test name[4], 11, 15 and 16 test name[8], and 12 test name[9]. Each branch still
    /// compares the whole string, so a name that shares only the length and letter falls through to
    /// None, as does null.
    /// </summary>
    internal static TableStyleOptions2 ParseTableStyleOptions(string name)
    {
        if (name != null)
        {
            int length = name.Length;
            if (length != 10)
            {
                if (length != 11)
                {
                    if (length != 12)
                    {
                        if (length != 15)
                        {
                            if (length == 16)
                            {
                                switch (name[8])
                                {
                                    case 'h':
                                        if (name == StringTable.cgza(1247409192))
                                        {
                                            return TableStyleOptions2.EvenRowBanding;
                                        }
                                        break;
                                    case 'v':
                                        if (name == StringTable.cgza(1247409169))
                                        {
                                            return TableStyleOptions2.EvenColumnBanding;
                                        }
                                        break;
                                }
                            }
                        }
                        else
                        {
                            switch (name[8])
                            {
                                case 'h':
                                    if (name == StringTable.cgza(1247409244))
                                    {
                                        return TableStyleOptions2.OddRowBanding;
                                    }
                                    break;
                                case 'v':
                                    if (name == StringTable.cgza(1247409222))
                                    {
                                        return TableStyleOptions2.OddColumnBanding;
                                    }
                                    break;
                            }
                        }
                    }
                    else
                    {
                        switch (name[9])
                        {
                            case 'c':
                                if (name == StringTable.cgza(1247407098))
                                {
                                    return TableStyleOptions2.FirstColumn;
                                }
                                break;
                            case 'r':
                                if (name == StringTable.cgza(1247407087))
                                {
                                    return TableStyleOptions2.FirstRow;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    switch (name[8])
                    {
                        case 'c':
                            if (name == StringTable.cgza(1247407068))
                            {
                                return TableStyleOptions2.LastColumn;
                            }
                            break;
                        case 'r':
                            if (name == StringTable.cgza(1247407042))
                            {
                                return TableStyleOptions2.LastRow;
                            }
                            break;
                    }
                }
            }
            else
            {
                switch (name[4])
                {
                    case 'n':
                        if (name == StringTable.cgza(1247407024))
                        {
                            return TableStyleOptions2.TopRightCell;
                        }
                        if (name == StringTable.cgza(1247407015))
                        {
                            return TableStyleOptions2.TopLeftCell;
                        }
                        break;
                    case 's':
                        if (name == StringTable.cgza(1247406998))
                        {
                            return TableStyleOptions2.BottomRightCell;
                        }
                        if (name == StringTable.cgza(1247406981))
                        {
                            return TableStyleOptions2.BottomLeftCell;
                        }
                        break;
                }
            }
        }
        return TableStyleOptions2.None;
    }

    /// <summary>
    /// The sign picks the rule: -240 gives Exactly 240, 240 gives AtLeast 240, and 0 gives Auto
    /// with height 0.
    /// </summary>
    internal static RowHeight CreateRowHeight(int value)
    {
        if (value < 0)
        {
            return new RowHeight(ZenbeMex.HeightRule.Exactly, -value);
        }
        if (value > 0)
        {
            return new RowHeight(ZenbeMex.HeightRule.AtLeast, value);
        }
        return new RowHeight(ZenbeMex.HeightRule.Auto, 0);
    }

    /// <summary>
    /// 1 gives FarEast and 2 gives ComplexScript; every other value, 0 and negatives included,
    /// gives Other.
    /// </summary>
    internal static ScriptClass IntToFontHint(int value)
    {
        switch (value)
        {
            case 1:
                return ScriptClass.FarEast;
            case 2:
                return ScriptClass.ComplexScript;
            default:
                return ScriptClass.Other;
        }
    }

    /// <summary>
    /// A null reference gives false. For a non-theme reference, a FontInfos entry with Charset 80
    /// returns true at once, while a null entry counts as charset 0 and falls through. Otherwise
    /// ThemeFontReference.MatchesFont decides, with document.fcrx() as the IFontResolver.
    /// </summary>
    internal static bool IsDocumentFontMatch(ThemeFontReference fontReference, ZenbeMex.Document document)
    {
        if (fontReference == null)
        {
            return false;
        }
        if (!fontReference.IsThemeReference() && (document.FontInfos[fontReference.GetName()]?.Charset ?? 0) == 80)
        {
            return true;
        }
        return ThemeFontReference.MatchesFont((IFontResolver)document.fcrx(), fontReference);
    }
}

/*
 * Converts between the library's enum values and the short text codes written to and read from
 * document attributes, and maps certain names, keys and style identifiers to related text. Every
 * code text comes from StringTable by numeric id, so the same id in two methods means the same
 * text on both sides. Most conversions come in pairs, a writer (…ToCode) and a reader (Parse…);
 * where several enum values write the same text, reading it back yields one representative value.
 * The static constructor fills the lookup tables once, and after that they are only read. The
 * other methods are stateless switches and comparison chains, except ApplyArrowStyle, which sets
 * attributes on the object passed in, and StyleToIdentifier, which can assign a name to the style
 * passed in.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ZenbeMex.Lists;
using ZenbeMex.Properties;
using ZenbeMex.Tables;
using ZenbeMex.Notes;

internal static class DocumentCodeTables
{
    /// <summary>
    /// Pairs size names with integer codes. SizeCodeToName and SizeNameToCode consult this table
    /// first and pass any miss on to CodeFallback.Resolve.
    /// </summary>
    private static readonly SymbolTable SizeCodes = new SymbolTable();
    /// <summary>
    /// Holds two entries only. StyleTypeToCode writes the text registered for id 1 for any type
    /// without its own entry.
    /// </summary>
    private static readonly SymbolTable StyleTypeCodes = new SymbolTable();
    /// <summary>
    /// Pairs one text with another. It is read with GetKeyOrDefault in StyleToIdentifier and with
    /// GetValueOrDefault in BuildStyleName and NormalizeStyleKey. Each lookup passes its own input
    /// as the default, so a name without an entry passes through unchanged.
    /// </summary>
    private static readonly NameMap<string> StyleNames = new NameMap<string>();
    /// <summary>
    /// Includes a string.Empty key for id 0. ParseQyr looks up only the path prefix of its input,
    /// not the whole code.
    /// </summary>
    private static readonly SymbolTable QyrCodes = new SymbolTable();
    /// <summary>
    /// ParseRgr falls back to id 1 and RgrToCode falls back to string.Empty, so the read and write
    /// defaults do not describe the same kind.
    /// </summary>
    private static readonly SymbolTable RgrCodes = new SymbolTable();
    /// <summary>
    /// The string.Empty key is registered for id 0, and ParseFontFamily also defaults to 0, so
    /// empty text and unknown text read back alike.
    /// </summary>
    private static readonly SymbolTable FontFamilyCodes = new SymbolTable();
    /// <summary>
    /// Has no entry for id 0. Pitch 0 therefore writes string.Empty, and any unknown text reads
    /// back as 0.
    /// </summary>
    private static readonly SymbolTable FontPitchCodes = new SymbolTable();
    /// <summary>
    /// Uses the same three texts as BaselineCodes but assigns two of them different ids (2 and 1
    /// here, 1 and 0 there), so the two tables are not interchangeable.
    /// </summary>
    private static readonly SymbolTable VerticalAlignmentCodes = new SymbolTable();
    /// <summary>
    /// ParseBaseline falls back to id 2, which has no entry here, so a defaulted value writes back
    /// as string.Empty.
    /// </summary>
    private static readonly SymbolTable BaselineCodes = new SymbolTable();
    /// <summary>
    /// The text registered for id 1 is both the read default and the write default, so unknown
    /// input round-trips to that orientation.
    /// </summary>
    private static readonly SymbolTable OrientationCodes = new SymbolTable();
    /// <summary>
    /// Registers ids 3, 1, 4 and 5 but not 2, which is the read default in ParseRelativeHorizontal.
    /// The write default is a separate text.
    /// </summary>
    private static readonly SymbolTable RelativeHorizontalCodes = new SymbolTable();
    /// <summary>
    /// Nine texts with consecutive ids 0 to 8. The texts with ids 0, 1 and 2 are also passed as dot
    /// values by BuildDashPattern.
    /// </summary>
    private static readonly SymbolTable DashCodes = new SymbolTable();
    /// <summary>
    /// Maps empty text to id 2 and the text with id 1247103498 to id 0. JwuToCode's fallback is
    /// that same text, so an unregistered kind writes the same code as kind 0.
    /// </summary>
    private static readonly SymbolTable JwuCodes = new SymbolTable();
    /// <summary>
    /// Five revision kinds with ids 0 to 4. RevisionTypeToCode writes a fixed fallback text for any
    /// other value.
    /// </summary>
    private static readonly SymbolTable RevisionTypeCodes = new SymbolTable();
    /// <summary>
    /// Accessed through GetName and GetId without defaults, so what happens for an unregistered id
    /// or text is decided by SymbolTable.
    /// </summary>
    private static readonly SymbolTable ListTrailingCharacterCodes = new SymbolTable();

	/// <summary>
	/// The C# runtime runs a static constructor once, before the first access to any static member.
	/// Every conversion method therefore sees fully populated tables, and no method in this class
	/// adds entries afterwards.
	/// </summary>
	static DocumentCodeTables()
	{
		// Registers empty text explicitly as 0. An empty path prefix in ParseQyr and an
		// unrecognised prefix both end up as 0.
		QyrCodes.Add(string.Empty, 0);
		QyrCodes.Add(StringTable.Get(1247571655), 1);
		QyrCodes.Add(StringTable.Get(1247571635), 2);
		
		
		// ParseRgr's default, 1, is the id of the second registration. Unrecognised text reads as
		// that kind, not as 0.
		RgrCodes.Add(StringTable.Get(1247207609), 2);
		RgrCodes.Add(StringTable.Get(1247259847), 1);
		RgrCodes.Add(StringTable.Get(1247021916), 0);
		RgrCodes.Add(StringTable.Get(1247655264), 3);

		FontFamilyCodes.Add(string.Empty, 0);
		FontFamilyCodes.Add(StringTable.Get(1247186279), 1);
		FontFamilyCodes.Add(StringTable.Get(1246928265), 2);
		FontFamilyCodes.Add(StringTable.Get(1246928291), 3);
		FontFamilyCodes.Add(StringTable.Get(1246928286), 4);
		FontFamilyCodes.Add(StringTable.Get(1246928316), 5);

		// Only pitches 1 and 2 have texts.
		FontPitchCodes.Add(StringTable.Get(1247160094), 1);
		FontPitchCodes.Add(StringTable.Get(1247768653), 2);
		
		// The same three texts appear in BaselineCodes, ParseCellVerticalAlignment and
		// ParseTextBoxAnchor, so a code read by one of these methods can also be read by the
		// others.
		VerticalAlignmentCodes.Add(StringTable.Get(1247259707), 3);
		VerticalAlignmentCodes.Add(StringTable.Get(1247608852), 2);
		VerticalAlignmentCodes.Add(StringTable.Get(1247104922), 1);

		// Unlike VerticalAlignmentCodes, this table adds a fourth text with id 4 and numbers the
		// middle and top texts from 0.
		BaselineCodes.Add(StringTable.Get(1247259707), 3);
		BaselineCodes.Add(StringTable.Get(1247608852), 1);
		BaselineCodes.Add(StringTable.Get(1247104922), 0);
		BaselineCodes.Add(StringTable.Get(1247159308), 4);

		OrientationCodes.Add(StringTable.Get(1247606348), 1);
		OrientationCodes.Add(StringTable.Get(1247606364), 2);

		// The text with id 1247194456 is also what TabAlignmentToCode writes for Decimal, and
		// 1247259847 is also used as the page text by RelativeVerticalToCode and
		// FootnoteRuleToCode.
		RelativeHorizontalCodes.Add(StringTable.Get(1247194456), 3);
		RelativeHorizontalCodes.Add(StringTable.Get(1247259847), 1);
		RelativeHorizontalCodes.Add(StringTable.Get(1247768691), 4);
		RelativeHorizontalCodes.Add(StringTable.Get(1247768667), 5);

		// Seven fixed code and name pairs. Codes not listed here fall through to CodeFallback in
		// SizeCodeToName and SizeNameToCode.
		SizeCodes.Add(StringTable.Get(1247768638), 2092);
		SizeCodes.Add(StringTable.Get(1247768620), 1068);
		SizeCodes.Add(StringTable.Get(1247768600), 2141);
		SizeCodes.Add(StringTable.Get(1247768596), 1138);
		SizeCodes.Add(StringTable.Get(1247768576), 1064);
		SizeCodes.Add(StringTable.Get(1247103498), 1024);
		SizeCodes.Add(StringTable.Get(1247770620), 127);

		StyleTypeCodes.Add(StringTable.Get(1247021708), 1);
		StyleTypeCodes.Add(StringTable.Get(1247207609), 2);

		// Each Add pairs the name passed first with the name passed second. StyleToIdentifier
		// reads through GetKeyOrDefault, while BuildStyleName and NormalizeStyleKey read through
		// GetValueOrDefault.
		StyleNames.Add(StringTable.Get(1247226348), StringTable.Get(1247770605));
		StyleNames.Add(StringTable.Get(1247226305), StringTable.Get(1247770589));
		StyleNames.Add(StringTable.Get(1247226278), StringTable.Get(1247770573));
		StyleNames.Add(StringTable.Get(1247226235), StringTable.Get(1247770557));
		StyleNames.Add(StringTable.Get(1247226200), StringTable.Get(1247770541));
		StyleNames.Add(StringTable.Get(1247226173), StringTable.Get(1247770525));
		StyleNames.Add(StringTable.Get(1247226130), StringTable.Get(1247770509));
		StyleNames.Add(StringTable.Get(1247226103), StringTable.Get(1247770493));
		StyleNames.Add(StringTable.Get(1247226068), StringTable.Get(1247770477));
		StyleNames.Add(StringTable.Get(1247227239), StringTable.Get(1247618107));
		StyleNames.Add(StringTable.Get(1247227305), StringTable.Get(1246944174));
		StyleNames.Add(StringTable.Get(1247227340), StringTable.Get(1246944153));

		// Key and value are the same text, so lookups in either direction return it unchanged.
		// Because every caller passes its input as the default, this gives the same result as
		// having no entry.
		StyleNames.Add(StringTable.Get(1246813058), StringTable.Get(1246813058));

		StyleNames.Add(StringTable.Get(1247770461), StringTable.Get(1247225049));
		StyleNames.Add(StringTable.Get(1247770433), StringTable.Get(1247770422));
		StyleNames.Add(StringTable.Get(1247770395), StringTable.Get(1247770383));
		StyleNames.Add(StringTable.Get(1247770355), StringTable.Get(1247770331));
		StyleNames.Add(StringTable.Get(1247770307), StringTable.Get(1247770282));

		DashCodes.Add(StringTable.Get(1247029289), 0);
		DashCodes.Add(StringTable.Get(1247106046), 1);
		DashCodes.Add(StringTable.Get(1247088233), 2);
		DashCodes.Add(StringTable.Get(1247088225), 3);
		DashCodes.Add(StringTable.Get(1246925883), 4);
		DashCodes.Add(StringTable.Get(1247280558), 5);
		DashCodes.Add(StringTable.Get(1247278067), 6);
		DashCodes.Add(StringTable.Get(1246925875), 7);
		DashCodes.Add(StringTable.Get(1246925867), 8);

		// Empty text is registered as id 2. ParseJwu therefore reads empty input as 2 but unknown
		// input as its default, 0.
		JwuCodes.Add(string.Empty, 2);
		JwuCodes.Add(StringTable.Get(1247103498), 0);
		JwuCodes.Add(StringTable.Get(1247770257), 1);
		JwuCodes.Add(StringTable.Get(1247139186), 3);

		RevisionTypeCodes.Add(StringTable.Get(1247770242), 0);
		RevisionTypeCodes.Add(StringTable.Get(1247770226), 1);
		RevisionTypeCodes.Add(StringTable.Get(1247770211), 2);
		RevisionTypeCodes.Add(StringTable.Get(1247770192), 3);
		RevisionTypeCodes.Add(StringTable.Get(1247770172), 4);

		// Ids are registered in descending order; the conversion methods look up by id or by text,
		// not by position.
		ListTrailingCharacterCodes.Add(StringTable.Get(1247571161), 2);
		ListTrailingCharacterCodes.Add(StringTable.Get(1247024978), 1);
		ListTrailingCharacterCodes.Add(StringTable.Get(1247770159), 0);
	}

    /// <summary>
    /// Each of the five listed values has its own text. Any other value yields null, which callers
    /// must handle.
    /// </summary>
    internal static string JurToCode(LineStyle2 style)
    {
        switch (style)
        {
            case LineStyle2.Center:
                return StringTable.Get(1247610397);
            case LineStyle2.Decimal:
                return StringTable.Get(1247610373);
            case LineStyle2.Left:
                return StringTable.Get(1247104941);
            case LineStyle2.Right:
                return StringTable.Get(1247259727);
            case LineStyle2.None:
                return StringTable.Get(1247037715);
            default:
                return null;
        }
    }

    /// <summary>
    /// Compares with string equality, so case and exact text matter. None's own written text is not
    /// tested but still lands on the final return. Null and unrecognised codes also read as None.
    /// </summary>
    internal static LineStyle2 CodeToJur(string code)
    {
        if (code == StringTable.Get(1247610397))
        {
            return LineStyle2.Center;
        }

        if (code == StringTable.Get(1247610373))
        {
            return LineStyle2.Decimal;
        }

        if (code == StringTable.Get(1247104941))
        {
            return LineStyle2.Left;
        }

        if (code == StringTable.Get(1247259727))
        {
            return LineStyle2.Right;
        }

        return LineStyle2.None;
    }

    /// <summary>
    /// Casts the enum to its integer id and asks the table for the matching text.
    /// </summary>
    internal static string ListTrailingCharacterToCode(ListTrailingCharacter character)
    {
        return ListTrailingCharacterCodes.GetName(((int)character));
    }

    /// <summary>
    /// Whatever integer GetId returns is cast straight to the enum, with no range check here.
    /// </summary>
    internal static ListTrailingCharacter CodeToListTrailingCharacter(string code)
    {
        return ((ListTrailingCharacter)(ListTrailingCharacterCodes.GetId(code)));
    }

    /// <summary>
    /// Kinds 0 to 4 use their registered texts. Any other integer writes the text with id
    /// 1247103498.
    /// </summary>
    internal static string RevisionTypeToCode(RevisionType type)
    {
        return RevisionTypeCodes.GetNameOrDefault(((int)type), StringTable.Get(1247103498));
    }

    /// <summary>
    /// Maps twelve known names onto four group texts, three names per group. The switch on length
    /// is only a pre-filter: each case label must equal the length of the entry compared beneath
    /// it, or that entry can never match. Null, unknown names, and names of a listed length but
    /// different text all reach the fallback.
    /// </summary>
    internal static string MapNameToGroup(string name)
    {
        if (name != null)
        {
            switch (name.Length)
            {
                // A 16-character name equal to entry 1247770137 yields 1247033793. A different
                // 16-character name breaks out of the switch and gets the fallback.
                case 16:
                    if ((name == StringTable.Get(1247770137)))
                    {
                        return StringTable.Get(1247033793);
                    }

                    break;
                case 28:
                    if ((name == StringTable.Get(1247770114)))
                    {
                        return StringTable.Get(1247033793);
                    }

                    break;
                case 34:
                    if ((name == StringTable.Get(1247770087)))
                    {
                        return StringTable.Get(1247033793);
                    }

                    break;
                case 14:
                    if ((name == StringTable.Get(1247244831)))
                    {
                        return StringTable.Get(1247034660);
                    }

                    break;
                case 26:
                    if ((name == StringTable.Get(1247244802)))
                    {
                        return StringTable.Get(1247034660);
                    }

                    break;
                case 32:
                    if ((name == StringTable.Get(1247245055)))
                    {
                        return StringTable.Get(1247034660);
                    }

                    break;
                case 23:
                    if ((name == StringTable.Get(1247770046)))
                    {
                        return StringTable.Get(1246926733);
                    }

                    break;
                case 35:
                    if ((name == StringTable.Get(1247770008)))
                    {
                        return StringTable.Get(1246926733);
                    }

                    break;
                case 41:
                    if ((name == StringTable.Get(1247769974)))
                    {
                        return StringTable.Get(1246926733);
                    }

                    break;
                case 19:
                    if ((name == StringTable.Get(1247244889)))
                    {
                        return StringTable.Get(1246926441);
                    }

                    break;
                case 31:
                    if ((name == StringTable.Get(1247769926)))
                    {
                        return StringTable.Get(1246926441);
                    }

                    break;
                case 37:
                    if ((name == StringTable.Get(1247769880)))
                    {
                        return StringTable.Get(1246926441);
                    }
                    break;
            }
        }

        // This fallback text is one of the inputs MapContentTypeName recognises, so an unmatched
        // name can still be passed on there.
        return StringTable.Get(1247591134);
    }
    
    /// <summary>
    /// Recognises nine 36-character keys and maps them to the same four group texts as
    /// MapNameToGroup. MapHashedKey turns each of these keys into a name that MapNameToGroup maps
    /// to the same group. For example, key 1247769844 gives 1247033793 here, and MapHashedKey gives
    /// 1247770137, which MapNameToGroup (length 16) also maps to 1247033793.
    /// </summary>
    internal static string MapGuidToKind(string guid)
    {
        // Requires a non-null guid, because ToUpper is called on it directly. Upper-casing first
        // makes the comparison ignore the input's letter case.
        string upper = guid.ToUpper();
        if (upper != null && upper.Length == 36)
        {
            // Dispatches on the sixth character (index 5). Each case label must match that
            // character of every entry tested under it, or the entry is unreachable.
            switch (upper[5])
            {
                case 'C':
                    if ((upper == StringTable.Get(1247769844)))
                    {
                        return StringTable.Get(1247033793);
                    }

                    break;
                case 'B':
                    if ((upper == StringTable.Get(1247769793)))
                    {
                        return StringTable.Get(1247033793);
                    }

                    break;
                // Three different keys share this sixth character and all map to the same group
                // text.
                case '8':
                    if ((upper == StringTable.Get(1247769758)) ||
                        (upper == StringTable.Get(1247769707)) ||
                        (upper == StringTable.Get(1247769664)))
                    {
                        return StringTable.Get(1247034660);
                    }
                    break;
                case '5':
                    if ((upper == StringTable.Get(1247769629)))
                    {
                        return StringTable.Get(1246926733);
                    }

                    break;
                case '3':
                    if ((upper == StringTable.Get(1247767530)))
                    {
                        return StringTable.Get(1246926733);
                    }

                    break;
                case '4':
                    if ((upper == StringTable.Get(1247767495)))
                    {
                        return StringTable.Get(1246926441);
                    }

                    break;
                case 'A':
                    if ((upper == StringTable.Get(1247767452)))
                    {
                        return StringTable.Get(1246926441);
                    }

                    break;
            }
        }

        return StringTable.Get(1247591134);
    }
    
    /// <summary>
    /// Maps seven known names to five result texts, again pre-filtering by length. Inputs
    /// 1247591134 and 1247033793 are results of MapNameToGroup and MapGuidToKind, and they share
    /// result 1247767087 with input 1247033440. Null or any other text gets the fallback
    /// 1247106504, the same fallback MapHashedKey uses.
    /// </summary>
    internal static string MapContentTypeName(string name)
    {
        if (name != null)
        {
            switch (name.Length)
            {
                case 47:
                    if ((name == StringTable.Get(1247767401)))
                    {
                        return StringTable.Get(1247767205);
                    }

                    break;
                case 43:
                    if ((name == StringTable.Get(1247767347)))
                    {
                        return StringTable.Get(1247767152);
                    }

                    break;
                case 46:
                    if ((name == StringTable.Get(1247767297)))
                    {
                        return StringTable.Get(1247767126);
                    }

                    break;
                case 39:
                    if ((name == StringTable.Get(1247033440)))
                    {
                        return StringTable.Get(1247767087);
                    }

                    break;
                case 55:
                    if ((name == StringTable.Get(1247591134)))
                    {
                        return StringTable.Get(1247767087);
                    }

                    break;
                case 71:
                    if ((name == StringTable.Get(1247033793)))
                    {
                        return StringTable.Get(1247767087);
                    }

                    break;
                case 40:
                    if ((name == StringTable.Get(1247767252)))
                    {
                        return StringTable.Get(1247767048);
                    }

                    break;
            }
        }

        return StringTable.Get(1247106504);
    }

    /// <summary>
    /// Upper-cases the input, so a null name is not accepted, and then tests thirty-six keys in
    /// sequence. The first equal key decides the result. Several keys are the ones MapGuidToKind
    /// recognises, and their results are names MapNameToGroup recognises, which chains the three
    /// lookups consistently.
    /// </summary>
    internal static string MapHashedKey(string name)
    {
        string key = name.ToUpper();
        if (key == StringTable.Get(1247767021))
        {
            return StringTable.Get(1247245081);
        }

        // Key 1247769758 maps to group 1247034660 in MapGuidToKind. The name returned here,
        // 1247244802, maps to that same group in MapNameToGroup (length 26).
        if (key == StringTable.Get(1247769758))
        {
            return StringTable.Get(1247244802);
        }

        if (key == StringTable.Get(1247769629))
        {
            return StringTable.Get(1247770046);
        }

        if (key == StringTable.Get(1247573621))
        {
            return StringTable.Get(1247767951);
        }

        if (key == StringTable.Get(1247766970))
        {
            return StringTable.Get(1247767921);
        }

        if (key == StringTable.Get(1247767530))
        {
            return StringTable.Get(1247770008);
        }

        if (key == StringTable.Get(1247766935))
        {
            return StringTable.Get(1247767900);
        }

        if (key == StringTable.Get(1247766892))
        {
            return StringTable.Get(1247767867);
        }

        if (key == StringTable.Get(1247766841))
        {
            return StringTable.Get(1247767862);
        }

        if (key == StringTable.Get(1247766806))
        {
            return StringTable.Get(1247767841);
        }

        if (key == StringTable.Get(1247766755))
        {
            return StringTable.Get(1247245069);
        }

        if (key == StringTable.Get(1247766712))
        {
            return StringTable.Get(1247767826);
        }

        if (key == StringTable.Get(1247766677))
        {
            return StringTable.Get(1247767811);
        }

        if (key == StringTable.Get(1247766626))
        {
            return StringTable.Get(1247767805);
        }

        if (key == StringTable.Get(1247766591))
        {
            return StringTable.Get(1247767779);
        }

        if (key == StringTable.Get(1247767495))
        {
            return StringTable.Get(1247244889);
        }

        if (key == StringTable.Get(1247766548))
        {
            return StringTable.Get(1247767755);
        }

        if (key == StringTable.Get(1247767452))
        {
            return StringTable.Get(1247769926);
        }

        if (key == StringTable.Get(1247768545))
        {
            return StringTable.Get(1247767730);
        }

        if (key == StringTable.Get(1247768510))
        {
            return StringTable.Get(1247767709);
        }

        if (key == StringTable.Get(1247769844))
        {
            return StringTable.Get(1247770137);
        }

        if (key == StringTable.Get(1247768459))
        {
            return StringTable.Get(1247767668);
        }

        if (key == StringTable.Get(1247769793))
        {
            return StringTable.Get(1247770114);
        }

        // The result here, 1247767087, is also an output of MapContentTypeName.
        if (key == StringTable.Get(1247768416))
        {
            return StringTable.Get(1247767087);
        }

        if (key == StringTable.Get(1247768381))
        {
            return StringTable.Get(1247767646);
        }

        if (key == StringTable.Get(1247768330))
        {
            return StringTable.Get(1247767617);
        }

        if (key == StringTable.Get(1247768295))
        {
            return StringTable.Get(1247767604);
        }

        if (key == StringTable.Get(1247768252))
        {
            return StringTable.Get(1247767581);
        }

        if (key == StringTable.Get(1247768201))
        {
            return StringTable.Get(1247765498);
        }

        if (key == StringTable.Get(1247768166))
        {
            return StringTable.Get(1247765486);
        }

        if (key == StringTable.Get(1247768115))
        {
            return StringTable.Get(1247767126);
        }

        if (key == StringTable.Get(1247769707))
        {
            return StringTable.Get(1247244831);
        }

        if (key == StringTable.Get(1247768072))
        {
            return StringTable.Get(1247765458);
        }

        if (key == StringTable.Get(1247769664))
        {
            return StringTable.Get(1247245055);
        }

        if (key == StringTable.Get(1247768037))
        {
            return StringTable.Get(1247765446);
        }

        if (key == StringTable.Get(1247767986))
        {
            return StringTable.Get(1247765418);
        }

        // Unknown keys get the same fallback text as MapContentTypeName.
        return StringTable.Get(1247106504);
    }
    
    /// <summary>
    /// Unregistered or null text reads as kind 0. Empty text reads as 2 through its explicit table
    /// entry.
    /// </summary>
    internal static JwuKind ParseJwu(string code)
    {
        return ((JwuKind)(JwuCodes.GetIdOrDefault(code, 0)));
    }

    /// <summary>
    /// An unregistered kind writes the text with id 1247103498, which is also the code registered
    /// for kind 0.
    /// </summary>
    internal static string JwuToCode(JwuKind kind)
    {
        return JwuCodes.GetNameOrDefault(((int)kind), StringTable.Get(1247103498));
    }

    /// <summary>
    /// Case-sensitive. Each of the sixteen listed upper-case letters returns the member with the
    /// same name. Lower-case letters and any other character return the -1 sentinel, which callers
    /// have to test for.
    /// </summary>
    internal static ColorIndex2 CharToRu(char command)
    {
        switch (command)
        {
            case 'M':
                return ColorIndex2.M;
            case 'L':
                return ColorIndex2.L;
            case 'C':
                return ColorIndex2.C;
            case 'Z':
                return ColorIndex2.Z;
            case 'N':
                return ColorIndex2.N;
            case 'F':
                return ColorIndex2.F;
            case 'S':
                return ColorIndex2.S;
            case 'T':
                return ColorIndex2.T;
            case 'U':
                return ColorIndex2.U;
            case 'A':
                return ColorIndex2.A;
            case 'B':
                return ColorIndex2.B;
            case 'W':
                return ColorIndex2.W;
            case 'V':
                return ColorIndex2.V;
            case 'X':
                return ColorIndex2.X;
            case 'Y':
                return ColorIndex2.Y;
            case 'Q':
                return ColorIndex2.Q;
            default:
                return ((ColorIndex2)(-1));
        }
    }

    /// <summary>
    /// Upper-cases first, so 'h' and 'H' behave the same. It folds H and V into L, S into C, and T
    /// into Q. Only M, L, C, Q, A and Z can result, so N, F or U give -1 here even though CharToRu
    /// accepts them. For example, 'v' yields L, while CharToRu('V') yields V.
    /// </summary>
    internal static ColorIndex2 CharToRuLoose(char command)
    {
        switch (char.ToUpper(command))
        {
            case 'M':
                return ColorIndex2.M;
            case 'L':
            case 'H':
            case 'V':
                return ColorIndex2.L;
            case 'C':
            case 'S':
                return ColorIndex2.C;
            case 'Q':
            case 'T':
                return ColorIndex2.Q;
            case 'A':
                return ColorIndex2.A;
            case 'Z':
                return ColorIndex2.Z;
            default:
                return ((ColorIndex2)(-1));
        }
    }

    /// <summary>
    /// The -1 sentinel writes the same text as L, so a character rejected by CharToRu still
    /// produces a code. Values not listed here give string.Empty, not null.
    /// </summary>
    internal static string RuToCode(ColorIndex2 command)
    {
        switch (command)
        {
            case (ColorIndex2)(-1):
            case ColorIndex2.L:
                return StringTable.Get(1247024473);
            case ColorIndex2.C:
                return StringTable.Get(1247024537);
            case ColorIndex2.M:
                return StringTable.Get(1247024465);
            case ColorIndex2.Z:
                return StringTable.Get(1247024377);
            case ColorIndex2.N:
                return StringTable.Get(1247024457);
            case ColorIndex2.T:
                return StringTable.Get(1247024417);
            case ColorIndex2.U:
                return StringTable.Get(1247024409);
            case ColorIndex2.A:
                return StringTable.Get(1247024553);
            case ColorIndex2.B:
                return StringTable.Get(1247024545);
            case ColorIndex2.W:
                return StringTable.Get(1247024393);
            case ColorIndex2.V:
                return StringTable.Get(1247024401);
            case ColorIndex2.X:
                return StringTable.Get(1247031785);
            case ColorIndex2.Y:
                return StringTable.Get(1247024385);
            case ColorIndex2.Q:
                return StringTable.Get(1247024433);
            case ColorIndex2.F:
                return StringTable.Get(1247024521);
            case ColorIndex2.S:
                return StringTable.Get(1247024425);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only Bottom and Center have written texts. Top and Baseline return null.
    /// </summary>
    internal static string CyuToCode(LinkState state)
    {
        switch (state)
        {
            case LinkState.Bottom:
                return StringTable.Get(1247263810);
            case LinkState.Center:
                return StringTable.Get(1247157159);
            default:
                return null;
        }
    }

    /// <summary>
    /// Two different texts both read as Bottom. Null and anything unrecognised read as Top.
    /// </summary>
    internal static LinkState ParseCyu(string code)
    {
        if (code == StringTable.Get(1247785915) || code == StringTable.Get(1247263810))
        {
            return LinkState.Bottom;
        }

        if (code == StringTable.Get(1247163371))
        {
            return LinkState.Baseline;
        }

        if (code == StringTable.Get(1247157159))
        {
            return LinkState.Center;
        }

        return LinkState.Top;
    }

    /// <summary>
    /// Picks one of three texts that ParseCellVerticalAlignment reads as Bottom (1247259707) or
    /// Center (1247608852) and ParseTextBoxAnchor reads as Top (1247104922). For Upward text, a
    /// Left, Center or Right paragraph alignment alone decides the result: Left gives the bottom
    /// text, Center the center text, Right the top text. Otherwise the vertical alignment is
    /// written directly. Unknown vertical alignments return null.
    /// </summary>
    internal static string CellAlignmentCode(CellVerticalAlignment verticalAlignment, TextOrientation orientation, ParagraphAlignment paragraphAlignment)
    {
        switch (verticalAlignment)
        {
            case CellVerticalAlignment.Center:
                if ((orientation == TextOrientation.Upward))
                {
                    switch (paragraphAlignment)
                    {
                        case ParagraphAlignment.Left:
                            return StringTable.Get(1247259707);
                        case ParagraphAlignment.Right:
                            return StringTable.Get(1247104922);
                    }
                }

                // Reached when the text is not Upward, or when the paragraph alignment is neither
                // Left nor Right, for example Upward with Center or Justify.
                return StringTable.Get(1247608852);
            case CellVerticalAlignment.Bottom:
                // With Upward text, Right gives the top text and Center the center text. Left,
                // Justify and anything else use the default and give the bottom text.
                if ((orientation == TextOrientation.Upward))
                {
                    switch (paragraphAlignment)
                    {
                        case ParagraphAlignment.Right:
                            return StringTable.Get(1247104922);
                        case ParagraphAlignment.Center:
                            return StringTable.Get(1247608852);
                        default:
                            return StringTable.Get(1247259707);
                    }
                }

                return StringTable.Get(1247259707);
            case CellVerticalAlignment.Top:
                // Upward with Left gives the bottom text and with Center the center text. Upward
                // with Right falls through to the top text below, as does non-Upward text.
                if ((orientation == TextOrientation.Upward))
                {
                    switch (paragraphAlignment)
                    {
                        case ParagraphAlignment.Left:
                            return StringTable.Get(1247259707);
                        case ParagraphAlignment.Center:
                            return StringTable.Get(1247608852);
                    }
                }

                return StringTable.Get(1247104922);
            default:
                return null;
        }
    }
    
    /// <summary>
    /// Writes the paragraph alignment text, taking Upward rotation into account. In that case a
    /// Bottom cell alignment gives the right text, a Center cell alignment gives the center text,
    /// and a Top cell alignment keeps the paragraph's own mapping, except that Center and Right
    /// then return null. Justify and Distributed write the same text, which ParseParagraphAlignment
    /// reads as Justify.
    /// </summary>
    internal static string ParagraphAlignmentCode(bool writeLeft, ParagraphAlignment alignment, TextOrientation orientation, CellVerticalAlignment verticalAlignment)
    {
        switch (alignment)
        {
            case ParagraphAlignment.Left:
                if ((orientation == TextOrientation.Upward))
                {
                    switch (verticalAlignment)
                    {
                        case CellVerticalAlignment.Bottom:
                            return StringTable.Get(1247259727);
                        case CellVerticalAlignment.Center:
                            return StringTable.Get(1247037715);
                    }
                }

                // When writeLeft is false, a Left alignment, including Upward Left with a Top cell
                // alignment, yields null instead of the left text.
                if ((writeLeft == false))
                {
                    return null;
                }

                return StringTable.Get(1247104941);
            case ParagraphAlignment.Center:
                if ((orientation == TextOrientation.Upward))
                {
                    switch (verticalAlignment)
                    {
                        case CellVerticalAlignment.Bottom:
                            return StringTable.Get(1247259727);
                        case CellVerticalAlignment.Center:
                            return StringTable.Get(1247037715);
                        default:
                            // Upward Center with a Top cell alignment returns null, not the center
                            // text.
                            return null;
                    }
                }

                return StringTable.Get(1247037715);
            case ParagraphAlignment.Right:
                if ((orientation == TextOrientation.Upward))
                {
                    switch (verticalAlignment)
                    {
                        case CellVerticalAlignment.Top:
                            // Upward Right with a Top cell alignment returns null. With Bottom,
                            // the code falls through to the right text.
                            return null;
                        case CellVerticalAlignment.Center:
                            return StringTable.Get(1247037715);
                    }
                }

                return StringTable.Get(1247259727);
            case ParagraphAlignment.Justify:
            case ParagraphAlignment.Distributed:
                return StringTable.Get(1247610403);
            default:
                return null;
        }
    }
    
    /// <summary>
    /// Horizontal and Upward produce no code (null). Values without their own case fall to the text
    /// with id 1247259847. ParseTextOrientation recognises only three of these texts; everything
    /// else reads back as Horizontal.
    /// </summary>
    internal static string TextOrientationToCode(TextOrientation orientation)
    {
        switch (orientation)
        {
            case TextOrientation.Horizontal:
            case TextOrientation.Upward:
                return null;
            case TextOrientation.Downward:
                return StringTable.Get(1247608939);
            case TextOrientation.HorizontalRotatedFarEast:
                return StringTable.Get(1247765405);
            case TextOrientation.VerticalFarEast:
                return StringTable.Get(1247765391);
            case TextOrientation.VerticalRotatedFarEast:
                return StringTable.Get(1247765369);
            default:
                return StringTable.Get(1247259847);
        }
    }

    /// <summary>
    /// Reads shape attribute 462, casts it to DashStyle, and builds named settings for it. The
    /// index goes into the generated name, so shapes given different indexes get different names.
    /// Some styles share identical arguments, ShortDashDot with LongDash and ShortDashDotDot with
    /// DashDot and LongDashDotDot. Those styles produce equal settings and cannot be told apart
    /// when read back.
    /// </summary>
    internal static DashSettings BuildDashPattern(ShapeBase shape, int index)
    {
        if (!shape.GetAttributes().HasAttr(462))
        {
            // A shape without attribute 462 gets an empty DashSettings, with no name or parts set.
            return new DashSettings();
        }

        switch (((DashStyle)(shape.GetAttributes().GetAttr(462))))
        {
            case DashStyle.ShortDash:
                return CreateDashSettings(StringTable.Get(1247765355), index, StringTable.Get(1247765330), StringTable.Get(1247029289), StringTable.Get(1247765319), null, null, StringTable.Get(1247765308));
            case DashStyle.ShortDot:
                return CreateDashSettings(StringTable.Get(1247765289), index, StringTable.Get(1247765257), StringTable.Get(1247106046), null, StringTable.Get(1247029289), StringTable.Get(1247765245), StringTable.Get(1247765245));
            case DashStyle.ShortDashDot:
                return CreateDashSettings(StringTable.Get(1247765231), index, StringTable.Get(1247765202), StringTable.Get(1247029289), StringTable.Get(1247765184), StringTable.Get(1247029289), StringTable.Get(1247765184), StringTable.Get(1247765184));
            case DashStyle.ShortDashDotDot:
                return CreateDashSettings(StringTable.Get(1247765170), index, StringTable.Get(1247765134), StringTable.Get(1247106046), StringTable.Get(1247765102), StringTable.Get(1247088233), StringTable.Get(1247765080), StringTable.Get(1247765066));
            case DashStyle.Dot:
                return CreateDashSettings(StringTable.Get(1247765060), index, StringTable.Get(1247765039), StringTable.Get(1247029289), null, null, null, StringTable.Get(1247765021));
            case DashStyle.Dash:
                return CreateDashSettings(StringTable.Get(1247765007), index, StringTable.Get(1247764963), StringTable.Get(1247029289), StringTable.Get(1247765319), null, null, StringTable.Get(1247765319));
            case DashStyle.LongDash:
                return CreateDashSettings(StringTable.Get(1247765231), index, StringTable.Get(1247765202), StringTable.Get(1247029289), StringTable.Get(1247765184), StringTable.Get(1247029289), StringTable.Get(1247765184), StringTable.Get(1247765184));
            case DashStyle.DashDot:
                return CreateDashSettings(StringTable.Get(1247765170), index, StringTable.Get(1247765134), StringTable.Get(1247106046), StringTable.Get(1247765102), StringTable.Get(1247088233), StringTable.Get(1247765080), StringTable.Get(1247765066));
            case DashStyle.LongDashDot:
                return CreateDashSettings(StringTable.Get(1247764939), index, StringTable.Get(1247764904), StringTable.Get(1247029289), StringTable.Get(1247764886), StringTable.Get(1246925981), null, StringTable.Get(1247764864));
            case DashStyle.LongDashDotDot:
                return CreateDashSettings(StringTable.Get(1247765170), index, StringTable.Get(1247765134), StringTable.Get(1247106046), StringTable.Get(1247765102), StringTable.Get(1247088233), StringTable.Get(1247765080), StringTable.Get(1247765066));
            default:
                // Unlisted styles receive exactly the same arguments as Dot.
                return CreateDashSettings(StringTable.Get(1247765060), index, StringTable.Get(1247765039), StringTable.Get(1247029289), null, null, null, StringTable.Get(1247765021));
        }
    }
    
    /// <summary>
    /// Builds the name by formatting namePrefix and index with entry 1247028110, then copies each
    /// part into the settings. Null arguments go to the setters as they are, for parts the pattern
    /// does not use.
    /// </summary>
    private static DashSettings CreateDashSettings(string namePrefix, int index, string displayName, string dots1, string dots1Length, string dots2, string dots2Length, string distance)
    {
        DashSettings settings = new DashSettings();
        settings.SetName(string.Format(StringTable.Get(1247028110), namePrefix, index));
        settings.SetDisplayName(displayName);
        settings.Dots1(dots1);
        settings.Dots1Length(dots1Length);
        settings.Dots2(dots2);
        settings.Dots2Length(dots2Length);
        settings.Distance(distance);
        return settings;
    }

    /// <summary>
    /// Wraps a part in the format from entry 1247209682 when StringHelper.HasValue accepts it.
    /// Otherwise it contributes string.Empty, so missing parts add nothing to the combined pattern.
    /// </summary>
    private static string FormatPart(string value)
    {
        if (StringHelper.HasValue(value))
        {
            return string.Format(StringTable.Get(1247209682), value);
        }

        return string.Empty;
    }

    /// <summary>
    /// Only the style text with id 1247257421, together with non-null settings, is examined
    /// further. Every other style, including the text with id 1247257348 and null, gives Solid. The
    /// five settings parts are formatted into one pattern string and matched against known
    /// patterns. Anything unmatched also reads as Solid.
    /// </summary>
    internal static DashStyle ParseDashStyle(string style, DashSettings settings)
    {
        if (style == StringTable.Get(1247257348))
        {
            return DashStyle.Solid;
        }

        if (style != StringTable.Get(1247257421) || settings == null)
        {
            return DashStyle.Solid;
        }

        // The parts are joined in the fixed order Dots1, Dots1Length, Dots2, Dots2Length,
        // Distance. Trim is applied only to the formatted Distance part, not to the joined string.
        string pattern = string.Format(StringTable.Get(1247166852), FormatPart(settings.Dots1()), FormatPart(settings.Dots1Length()), FormatPart(settings.Dots2()), FormatPart(settings.Dots2Length()), FormatPart(settings.Distance()).Trim());
        if (pattern != null)
        {
            int length = pattern.Length;
            // Dispatches on the pattern length and then, for some lengths, on one character. Each
            // case label must match the length and character of the entries compared beneath it.
            // Several distinct patterns map to the same style, for example four of them to
            // ShortDashDotDot.
            switch (length)
            {
                case 19:
                    switch (pattern[14])
                    {
                        case '0':
                            if ((pattern == StringTable.Get(1247764850)))
                            {
                                return DashStyle.ShortDashDotDot;
                            }

                            break;
                        case '.':
                            if ((pattern == StringTable.Get(1247764780)))
                            {
                                return DashStyle.ShortDashDotDot;
                            }

                            break;
                        case '1':
                            if ((pattern == StringTable.Get(1247764824)))
                            {
                                return DashStyle.Dash;
                            }

                            if ((pattern == StringTable.Get(1247764806)))
                            {
                                return DashStyle.Dash;
                            }

                            break;
                        case '2':
                            if ((pattern == StringTable.Get(1247764746)))
                            {
                                return DashStyle.ShortDot;
                            }

                            break;
                    }

                    break;
                case 27:
                    switch (pattern[0])
                    {
                        case '2':
                            if ((pattern == StringTable.Get(1247764694)))
                            {
                                return DashStyle.ShortDashDotDot;
                            }

                            break;
                        case '1':
                            if ((pattern == StringTable.Get(1247764720)))
                            {
                                return DashStyle.LongDash;
                            }

                            break;
                    }

                    break;
                case 9:
                    switch (pattern[4])
                    {
                        case '0':
                            if ((pattern == StringTable.Get(1247764644)))
                            {
                                return DashStyle.ShortDot;
                            }

                            break;
                        case '4':
                            if ((pattern == StringTable.Get(1247764660)))
                            {
                                return DashStyle.Dot;
                            }

                            break;
                    }

                    break;
                case 11:
                    switch (pattern[8])
                    {
                        case '2':
                            if ((pattern == StringTable.Get(1247764583)))
                            {
                                return DashStyle.ShortDash;
                            }

                            if ((pattern == StringTable.Get(1247764565)))
                            {
                                return DashStyle.Dash;
                            }

                            break;
                        case '9':
                            if ((pattern == StringTable.Get(1247764593)))
                            {
                                return DashStyle.Dash;
                            }

                            break;
                    }

                    break;
                case 20:
                    if ((pattern == StringTable.Get(1247764628)))
                    {
                        return DashStyle.LongDashDot;
                    }

                    break;
                case 13:
                    if ((pattern == StringTable.Get(1247764539)))
                    {
                        return DashStyle.ShortDashDotDot;
                    }

                    break;
                case 5:
                    if ((pattern == StringTable.Get(1247764527)))
                    {
                        return DashStyle.ShortDot;
                    }

                    break;
                case 18:
                    if ((pattern == StringTable.Get(1247764507)))
                    {
                        return DashStyle.ShortDash;
                    }

                    break;
            }
            
            // A pattern of a listed length that matches none of its entries also reads as Solid.
            return DashStyle.Solid;
        }

        return DashStyle.Solid;
    }

    /// <summary>
    /// Finds the marker style by its decoded name and classifies its view box and path data into an
    /// ArrowType. The result is stored on the start-side attribute id when isStart is true and on
    /// the end-side id otherwise. If no style is found, nothing is set.
    /// </summary>
    internal static void ApplyArrowStyle(DocumentContext3 context, string markerName, ShapeAttributes attributes, bool isStart)
    {
        string key;
        ArrowType arrowType;
        ArrowDescriptor marker = (ArrowDescriptor)context.GetStyles()[WordValueConverter.DecodeEscapedChars(markerName), null, false, false];
        if (marker == null)
        {
            return;
        }

        // The classification key joins the view box and the path data with the same two-value
        // format used for dash names. Two markers with the same path data but different view boxes
        // therefore classify differently.
        key = string.Format(StringTable.Get(1247028110), marker.GetViewBox(), marker.GetPathData());
        // Two different keys both count as Diamond.
        if (key == StringTable.Get(1247766499) || key == StringTable.Get(1247766038))
        {
            arrowType = ArrowType.Diamond;
        }
        else if (key == StringTable.Get(1247765979))
        {
            // Only this Oval variant also sets length Short and width Wide on the same end. The
            // other Oval key leaves those attributes untouched.
            attributes.SetAttr((isStart ? 467 : 469), ArrowLength.Short);
            attributes.SetAttr((isStart ? 466 : 468), ArrowWidth.Wide);
            arrowType = ArrowType.Oval;
        }
        else if (key == StringTable.Get(1247765915))
        {
            arrowType = ArrowType.Oval;
        }
        else if (key == StringTable.Get(1247765680))
        {
            arrowType = ArrowType.Open;
        }
        else if (key == StringTable.Get(1247763436))
        {
            arrowType = ArrowType.Stealth;
        }
        else
        {
            // Any unrecognised marker geometry falls back to Arrow.
            arrowType = ArrowType.Arrow;
        }

        attributes.SetAttr((isStart ? 464 : 465), arrowType);
    }

    /// <summary>
    /// DateTime and Boolean each have a text, Number and Double share one, and every other type
    /// returns null.
    /// </summary>
    internal static string PropertyTypeToCode(PropertyType type)
    {
      if (type == PropertyType.DateTime)
        return StringTable.Get(1246925201);
      if (type != PropertyType.Boolean)
        return type != PropertyType.Number && type != PropertyType.Double ? (string) null : StringTable.Get(1247194453);
      return StringTable.Get(1247136127);
    }

    /// <summary>
    /// The text with id 1247763330 reads as Continuous. The text with id 1247209041 defers to the
    /// arrow's kind. Everything else, including null, reads as Auto.
    /// </summary>
    internal static ToneKind ParseUqkKind(string code, ArrowSettings arrow)
    {
        if (!(code == StringTable.Get(1247763330)))
        {
            if (!(code == StringTable.Get(1247209041)))
            {
                if (code == StringTable.Get(1247257348) || code == StringTable.Get(1247209020))
                    return ToneKind.Auto;
                return ToneKind.Auto;
            }
            return ToneKindFromArrow(arrow);
        }
        return ToneKind.Continuous;
    }

    /// <summary>
    /// Recognises the same first two texts as ParseUqkKind plus the text with id 1247103498. Null
    /// and all other text read as EvenPage.
    /// </summary>
    internal static TextRunKind ParseDdeCode(string code)
    {
        if (code == StringTable.Get(1247763330))
            return TextRunKind.Continuous;
        if (code == StringTable.Get(1247209041))
            return TextRunKind.NewColumn;
        if (code == StringTable.Get(1247103498))
            return TextRunKind.RestartPage;
        return TextRunKind.EvenPage;
    }

    /// <summary>
    /// Continuous, NewColumn and RestartPage round-trip through ParseDdeCode. Every other kind
    /// writes the text with id 1247257348, which ParseDdeCode does not recognise, so it reads back
    /// as EvenPage.
    /// </summary>
    internal static string DdeToCode(TextRunKind kind)
    {
        switch (kind)
        {
            case TextRunKind.Continuous:
                return StringTable.Get(1247763330);
            case TextRunKind.NewColumn:
                return StringTable.Get(1247209041);
            case TextRunKind.RestartPage:
                return StringTable.Get(1247103498);
            default:
                return StringTable.Get(1247257348);
        }
    }

    /// <summary>
    /// A null arrow, or one whose kind matches none of the listed texts, gives OddPage. Two texts
    /// select NextPage and three select Triangle.
    /// </summary>
    private static ToneKind ToneKindFromArrow(ArrowSettings arrow)
    {
      if (arrow == null)
        return ToneKind.OddPage;
      string kind = arrow.GetKind();
      if (kind == StringTable.Get(1247763325) || kind == StringTable.Get(1247606033))
        return ToneKind.NextPage;
      if (kind == StringTable.Get(1247763305))
        return ToneKind.NextColumn;
      if (kind == StringTable.Get(1247763295) || kind == StringTable.Get(1247157208) || kind == StringTable.Get(1247208862))
        return ToneKind.Triangle;
      return ToneKind.OddPage;
    }

    /// <summary>
    /// Five kinds collapse onto one primary text. UqkToSecondaryCode supplies a second text, which
    /// ParseUqkKind recovers through the arrow's kind. For example, NextPage writes 1247209041 and
    /// 1247606033, and an arrow whose kind is 1247606033 reads back as NextPage.
    /// </summary>
    internal static string UqkToCode(ToneKind kind)
    {
      switch (kind)
      {
        case ToneKind.Continuous:
          return StringTable.Get(1247763330);
        case ToneKind.OddPage:
        case ToneKind.Triangle:
        case ToneKind.NextColumn:
        case ToneKind.NextPage:
        case ToneKind.EvenPage:
          return StringTable.Get(1247209041);
        case ToneKind.Auto:
          return StringTable.Get(1247257348);
        default:
          return (string) null;
      }
    }

    /// <summary>
    /// OddPage and NextColumn share the text that ToneKindFromArrow reads as NextColumn, and
    /// EvenPage shares NextPage's text. Continuous and Auto have no secondary text and return null.
    /// </summary>
    internal static string UqkToSecondaryCode(ToneKind kind)
    {
        switch (kind)
        {
            case ToneKind.OddPage:
            case ToneKind.NextColumn:
                return StringTable.Get(1247763305);
            case ToneKind.NextPage:
            case ToneKind.EvenPage:
                return StringTable.Get(1247606033);
            case ToneKind.Triangle:
                return StringTable.Get(1247208862);
            default:
                return null;
        }
    }

    /// <summary>
    /// Only RestartPage has its own text. Every other rule writes the continuous text, and
    /// ParseFootnoteRule reads that text back as Continuous.
    /// </summary>
    internal static string FootnoteRuleToCode(FootnoteNumberingRule rule)
    {
        if (rule == FootnoteNumberingRule.RestartPage)
            return StringTable.Get(1247259847);
        return StringTable.Get(1247655264);
    }

    internal static FootnoteNumberingRule ParseFootnoteRule(string code)
    {
        if (code == StringTable.Get(1247259847))
            return FootnoteNumberingRule.RestartPage;
        return FootnoteNumberingRule.Continuous;
    }

    /// <summary>
    /// Unregistered families write string.Empty, the same text registered for 0.
    /// </summary>
    internal static string FontFamilyToCode(FontFamily family)
    {
        return FontFamilyCodes.GetNameOrDefault((int)family, string.Empty);
    }

    internal static FontFamily ParseFontFamily(string code)
    {
        return (FontFamily)FontFamilyCodes.GetIdOrDefault(code, 0);
    }

    internal static string FontPitchToCode(FontPitch pitch)
    {
        return FontPitchCodes.GetNameOrDefault((int)pitch, string.Empty);
    }

    internal static FontPitch ParseFontPitch(string code)
    {
        return (FontPitch)FontPitchCodes.GetIdOrDefault(code, 0);
    }

    /// <summary>
    /// Unknown text reads as 1, not 0.
    /// </summary>
    internal static RgrKind ParseRgr(string code)
    {
        return ((RgrKind)(RgrCodes.GetIdOrDefault(code, 1)));
    }

    internal static string RgrToCode(RgrKind kind)
    {
        return RgrCodes.GetNameOrDefault(((int)kind), string.Empty);
    }

    /// <summary>
    /// Decides the wrap code in a fixed order: TopBottom first, then the run-through test, then the
    /// wrap side. Left, Right and Largest write the same texts that ParseWrapSide reads back, and
    /// ParseWrapType reads those texts as Square. For the Both side, only Square and Tight wraps
    /// write a text; any other combination returns null.
    /// </summary>
    internal static string WrapSideToCode(WrapType wrapType, WrapSide wrapSide, ShapeBase shape)
    {
        if ((wrapType == WrapType.TopBottom))
        {
            return StringTable.Get(1247103498);
        }

        if ((IsRunThrough(wrapType, wrapSide, shape) == true))
        {
            return StringTable.Get(1247763279);
        }

        switch (wrapSide)
        {
            case WrapSide.Left:
                return StringTable.Get(1247104941);
            case WrapSide.Right:
                return StringTable.Get(1247259727);
            case WrapSide.Largest:
                return StringTable.Get(1247763261);
            default:
                switch (wrapType)
                {
                    case WrapType.Square:
                    case WrapType.Tight:
                        return StringTable.Get(1246983197);
                    default:
                        return null;
                }
        }
    }

    /// <summary>
    /// True in three cases: the shape has no attribute 4097, sits in a table cell and wraps on both
    /// sides; the wrap type is None with both sides; or the wrap type is Through. For example, a
    /// Square wrap on both sides inside a cell without attribute 4097 counts as run-through.
    /// </summary>
    private static bool IsRunThrough(WrapType wrapType, WrapSide wrapSide, ShapeBase shape)
    {
        bool noWrapAttribute = shape.GetAttributes().GetAttr(4097) == null;
        bool noneOnBothSides = ((wrapType == WrapType.None) && (wrapSide == WrapSide.Both));
        // A shape with no parent paragraph never counts as in a cell.
        bool inCell = ((shape.ParentParagraph != null) && (shape.ParentParagraph.IsInCell == true));
        return (((noWrapAttribute && inCell) && (wrapSide == WrapSide.Both)) || 
                (noneOnBothSides) || 
                (wrapType == WrapType.Through));
    }

    /// <summary>
    /// Five texts read as Square and one as TopBottom. Everything else, including the run-through
    /// text from WrapSideToCode and null, reads as None.
    /// </summary>
    internal static WrapType ParseWrapType(string code)
    {
        if ((IsSquareWrapCode(code) == true))
        {
            return WrapType.Square;
        }

        if ((code == StringTable.Get(1247103498)))
        {
            return WrapType.TopBottom;
        }

        return WrapType.None;
    }

    private static bool IsSquareWrapCode(string code)
    {
        return ((code == StringTable.Get(1246983197)) || 
                (code == StringTable.Get(1247763247)) ||
                (code == StringTable.Get(1247104941)) ||
                (code == StringTable.Get(1247259727)) ||
                (code == StringTable.Get(1247763261)));
    }

    /// <summary>
    /// Both is the fallback, so null, the Square text and the TopBottom text all read as Both.
    /// </summary>
    internal static WrapSide ParseWrapSide(string code)
    {
        if (code == StringTable.Get(1247259727))
        {
            return WrapSide.Right;
        }

        if (code == StringTable.Get(1247104941))
        {
            return WrapSide.Left;
        }

        if (code == StringTable.Get(1247763261))
        {
            return WrapSide.Largest;
        }

        return WrapSide.Both;
    }

    /// <summary>
    /// Bottom is both the match for its own text and the fallback for null or unknown text.
    /// </summary>
    internal static TextBoxAnchor ParseTextBoxAnchor(string code)
    {
        if (code == StringTable.Get(1247259707))
        {
            return TextBoxAnchor.Bottom;
        }

        if (code == StringTable.Get(1247608852))
        {
            return TextBoxAnchor.Middle;
        }

        if (code == StringTable.Get(1247104922))
        {
            return TextBoxAnchor.Top;
        }

        return TextBoxAnchor.Bottom;
    }

    /// <summary>
    /// Maps many line styles onto a few texts: all double variants share one text, and all dashed
    /// variants share another. Single and any style without a case use the fallback text. Reading
    /// back yields one representative style per text.
    /// </summary>
    internal static string LineStyleToCode(LineStyle style)
    {
        switch (style)
        {
            case LineStyle.Double:
            case LineStyle.ThinThickSmallGap:
            case LineStyle.ThickThinSmallGap:
            case LineStyle.ThinThickThinSmallGap:
            case LineStyle.ThinThickMediumGap:
            case LineStyle.ThickThinMediumGap:
            case LineStyle.ThinThickThinMediumGap:
            case LineStyle.ThinThickLargeGap:
            case LineStyle.ThickThinLargeGap:
            case LineStyle.ThinThickThinLargeGap:
            case LineStyle.DoubleWave:
                return StringTable.Get(1247136140);
            case LineStyle.DashLargeGap:
            case LineStyle.DotDash:
            case LineStyle.DotDotDash:
            case LineStyle.DashSmallGap:
                return StringTable.Get(1246932827);
            case LineStyle.Dot:
                return StringTable.Get(1247256946);
            case LineStyle.Emboss3D:
                return StringTable.Get(1247617849);
            case LineStyle.Engrave3D:
                return StringTable.Get(1247617869);
            case LineStyle.Outset:
                return StringTable.Get(1246932491);
            case LineStyle.Inset:
                return StringTable.Get(1246932486);
            case LineStyle.None:
                return StringTable.Get(1247103498);
            default:
                return StringTable.Get(1247257348);
        }
    }

    /// <summary>
    /// Pre-filters by length and then by one character. The case labels must agree with the
    /// entries' lengths and characters. Texts not compared here, such as LineStyleToCode's
    /// fallback, null, or anything unknown, read as Single.
    /// </summary>
    internal static LineStyle ParseLineStyle(string code)
    {
        if (code != null)
        {
            int length = code.Length;
            switch (length)
            {
                case 6:
                    switch (code[3])
                    {
                        case 't':
                            if ((code == StringTable.Get(1247256946)))
                            {
                                return LineStyle.Dot;
                            }

                            break;
                        case 'h':
                            if ((code == StringTable.Get(1246932827)))
                            {
                                return LineStyle.DashLargeGap;
                            }

                            break;
                        case 'b':
                            if ((code == StringTable.Get(1247136140)))
                            {
                                return LineStyle.Double;
                            }

                            break;
                        case 'o':
                            if ((code == StringTable.Get(1247617849)))
                            {
                                return LineStyle.Emboss3D;
                            }

                            break;
                        case 's':
                            if ((code == StringTable.Get(1246932491)))
                            {
                                return LineStyle.Outset;
                            }

                            break;
                    }

                    break;
                case 5:
                    switch (code[0])
                    {
                        case 'r':
                            if ((code == StringTable.Get(1247617869)))
                            {
                                return LineStyle.Engrave3D;
                            }

                            break;
                        case 'i':
                            if ((code == StringTable.Get(1246932486)))
                            {
                                return LineStyle.Inset;
                            }

                            break;
                    }

                    break;
                case 4:
                    if ((code == StringTable.Get(1247103498)))
                    {
                        return LineStyle.None;
                    }

                    break;
            }
        }
        
        return LineStyle.Single;
    }

    /// <summary>
    /// The percentage textures return their percentage divided by 100; for example,
    /// Texture37Pt5Percent gives 0.375. All twelve pattern textures return 0.33. None and Nil give
    /// 0.0, and any other value gives 1.0.
    /// </summary>
    internal static double TextureIndexToAlpha(TextureIndex texture)
    {
        switch (texture)
        {
            case TextureIndex.Texture95Percent:
                return 0.95;
            case TextureIndex.Texture97Pt5Percent:
                return 0.975;
            case TextureIndex.Texture92Pt5Percent:
                return 0.925;
            case TextureIndex.Texture90Percent:
                return 0.9;
            case TextureIndex.Texture87Pt5Percent:
                return 0.875;
            case TextureIndex.Texture85Percent:
                return 0.85;
            case TextureIndex.Texture82Pt5Percent:
                return 0.825;
            case TextureIndex.Texture80Percent:
                return 0.8;
            case TextureIndex.Texture77Pt5Percent:
                return 0.775;
            case TextureIndex.Texture75Percent:
                return 0.75;
            case TextureIndex.Texture72Pt5Percent:
                return 0.725;
            case TextureIndex.Texture70Percent:
                return 0.7;
            case TextureIndex.Texture67Pt5Percent:
                return 0.675;
            case TextureIndex.TextureDarkHorizontal:
            case TextureIndex.TextureDarkVertical:
            case TextureIndex.TextureDarkDiagonalDown:
            case TextureIndex.TextureDarkDiagonalUp:
            case TextureIndex.TextureDarkCross:
            case TextureIndex.TextureDarkDiagonalCross:
            case TextureIndex.TextureHorizontal:
            case TextureIndex.TextureVertical:
            case TextureIndex.TextureDiagonalDown:
            case TextureIndex.TextureDiagonalUp:
            case TextureIndex.TextureCross:
            case TextureIndex.TextureDiagonalCross:
                return 0.33;
            case TextureIndex.Texture65Percent:
                return 0.65;
            case TextureIndex.Texture62Pt5Percent:
                return 0.625;
            case TextureIndex.Texture60Percent:
                return 0.6;
            case TextureIndex.Texture57Pt5Percent:
                return 0.575;
            case TextureIndex.Texture55Percent:
                return 0.55;
            case TextureIndex.Texture52Pt5Percent:
                return 0.525;
            case TextureIndex.Texture50Percent:
                return 0.5;
            case TextureIndex.Texture47Pt5Percent:
                return 0.475;
            case TextureIndex.Texture45Percent:
                return 0.45;
            case TextureIndex.Texture42Pt5Percent:
                return 0.425;
            case TextureIndex.Texture40Percent:
                return 0.4;
            case TextureIndex.Texture37Pt5Percent:
                return 0.375;
            case TextureIndex.Texture35Percent:
                return 0.35;
            case TextureIndex.Texture32Pt5Percent:
                return 0.325;
            case TextureIndex.Texture30Percent:
                return 0.3;
            case TextureIndex.Texture27Pt5Percent:
                return 0.275;
            case TextureIndex.Texture25Percent:
                return 0.25;
            case TextureIndex.Texture22Pt5Percent:
                return 0.225;
            case TextureIndex.Texture20Percent:
                return 0.2;
            case TextureIndex.Texture17Pt5Percent:
                return 0.175;
            case TextureIndex.Texture15Percent:
                return 0.15;
            case TextureIndex.Texture12Pt5Percent:
                return 0.125;
            case TextureIndex.Texture10Percent:
                return 0.1;
            case TextureIndex.Texture7Pt5Percent:
                return 0.075;
            case TextureIndex.Texture5Percent:
                return 0.05;
            case TextureIndex.Texture2Pt5Percent:
                return 0.025;
            case TextureIndex.TextureNone:
            case TextureIndex.TextureNil:
                return 0.0;
            default:
                return 1.0;
        }
    }

    /// <summary>
    /// Only the Downward, HorizontalRotatedFarEast and VerticalFarEast texts are recognised.
    /// Anything else, including null, reads as Horizontal.
    /// </summary>
    internal static TextOrientation ParseTextOrientation(string code)
    {
        if (code == StringTable.Get(1247608939))
        {
            return TextOrientation.Downward;
        }

        if (code == StringTable.Get(1247765405))
        {
            return TextOrientation.HorizontalRotatedFarEast;
        }

        if (code == StringTable.Get(1247765391))
        {
            return TextOrientation.VerticalFarEast;
        }

        return TextOrientation.Horizontal;
    }
    
    /// <summary>
    /// Line, Margin and Page have their own texts. Every other position writes the text that
    /// ParseRelativeVertical reads back as Paragraph.
    /// </summary>
    internal static string RelativeVerticalToCode(RelativeVerticalPosition position)
    {
        switch (position)
        {
            case RelativeVerticalPosition.Line:
                return StringTable.Get(1247263810);
            case RelativeVerticalPosition.Margin:
                return StringTable.Get(1247763225);
            case RelativeVerticalPosition.Page:
                return StringTable.Get(1247259847);
            default:
                return StringTable.Get(1247021708);
        }
    }

    internal static RelativeVerticalPosition ParseRelativeVertical(string code)
    {
        if (code == StringTable.Get(1247263810))
        {
            return RelativeVerticalPosition.Line;
        }

        // Two different texts both read as Margin.
        if (code == StringTable.Get(1247763225) || code == StringTable.Get(1247763214))
        {
            return RelativeVerticalPosition.Margin;
        }

        if (code == StringTable.Get(1247259847))
        {
            return RelativeVerticalPosition.Page;
        }

        return RelativeVerticalPosition.Paragraph;
    }

    /// <summary>
    /// Alignment 0 has no table entry, so it writes the fallback text with id 1247763190. Reading
    /// unknown text gives 0.
    /// </summary>
    internal static string VerticalAlignmentToCode(VerticalAlignment alignment)
    {
        return VerticalAlignmentCodes.GetNameOrDefault((int)alignment, StringTable.Get(1247763190));
    }

    internal static VerticalAlignment ParseVerticalAlignment(string code)
    {
        return (VerticalAlignment)VerticalAlignmentCodes.GetIdOrDefault(code, 0);
    }

    internal static string BaselineToCode(BaselineAlignment alignment)
    {
        return BaselineCodes.GetNameOrDefault((int)alignment, string.Empty);
    }

    /// <summary>
    /// Defaults to 2, which has no text in BaselineCodes.
    /// </summary>
    internal static BaselineAlignment ParseBaseline(string code)
    {
        return (BaselineAlignment)BaselineCodes.GetIdOrDefault(code, 2);
    }

    internal static string RelativeHorizontalToCode(RelativeHorizontalPosition position)
    {
        return RelativeHorizontalCodes.GetNameOrDefault((int)position, StringTable.Get(1247021708));
    }

    /// <summary>
    /// Defaults to 2, which has no text in RelativeHorizontalCodes. RelativeHorizontalToCode then
    /// writes its own fallback text for it.
    /// </summary>
    internal static RelativeHorizontalPosition ParseRelativeHorizontal(string code)
    {
        return (RelativeHorizontalPosition)RelativeHorizontalCodes.GetIdOrDefault(code, 2);
    }

    /// <summary>
    /// Each listed value has its own text. A value outside the switch returns null.
    /// </summary>
    internal static string HorizontalAlignmentToCode(HorizontalAlignment alignment)
    {
        switch (alignment)
        {
            case HorizontalAlignment.Center:
                return StringTable.Get(1247037715);
            case HorizontalAlignment.Inside:
                return StringTable.Get(1247259746);
            case HorizontalAlignment.Left:
                return StringTable.Get(1247104941);
            case HorizontalAlignment.Outside:
                return StringTable.Get(1247259741);
            case HorizontalAlignment.Right:
                return StringTable.Get(1247259727);
            case HorizontalAlignment.None:
                return StringTable.Get(1247763175);
        }
        
        return null;
    }

    /// <summary>
    /// None's own written text is not tested but still reaches the None fallback, as do null and
    /// unknown text.
    /// </summary>
    internal static HorizontalAlignment ParseHorizontalAlignment(string code)
    {
        if (code == StringTable.Get(1247037715))
        {
            return HorizontalAlignment.Center;
        }

        if (code == StringTable.Get(1247259746))
        {
            return HorizontalAlignment.Inside;
        }

        if (code == StringTable.Get(1247104941))
        {
            return HorizontalAlignment.Left;
        }

        if (code == StringTable.Get(1247259741))
        {
            return HorizontalAlignment.Outside;
        }

        if (code == StringTable.Get(1247259727))
        {
            return HorizontalAlignment.Right;
        }

        return HorizontalAlignment.None;
    }

    /// <summary>
    /// Top is the fallback, so the top text, null and anything unknown all read as Top.
    /// </summary>
    internal static CellVerticalAlignment ParseCellVerticalAlignment(string code)
    {
        if (code == StringTable.Get(1247608852))
        {
            return CellVerticalAlignment.Center;
        }

        if (code == StringTable.Get(1247259707))
        {
            return CellVerticalAlignment.Bottom;
        }

        return CellVerticalAlignment.Top;
    }

    /// <summary>
    /// Left is the default in both directions, so unknown alignments are written and read as Left.
    /// </summary>
    internal static TableAlignment ParseTableAlignment(string code)
    {
        if (code == StringTable.Get(1247259727))
        {
            return TableAlignment.Right;
        }

        if (code == StringTable.Get(1247037715))
        {
            return TableAlignment.Center;
        }

        return TableAlignment.Left;
    }

    internal static string TableAlignmentToCode(TableAlignment alignment)
    {
        switch (alignment)
        {
            case TableAlignment.Center:
                return StringTable.Get(1247037715);
            case TableAlignment.Right:
                return StringTable.Get(1247259727);
            default:
                return StringTable.Get(1247104941);
        }
    }

    /// <summary>
    /// Each of the six listed arrow types has a text; any other value returns null.
    /// </summary>
    internal static string ArrowTypeToCode(ArrowType arrowType)
    {
        switch (arrowType)
        {
            case ArrowType.Arrow:
                return StringTable.Get(1247763159);
            case ArrowType.None:
                return StringTable.Get(1247104682);
            case ArrowType.Diamond:
                return StringTable.Get(1247763139);
            case ArrowType.Open:
                return StringTable.Get(1247763133);
            case ArrowType.Oval:
                return StringTable.Get(1247763114);
            case ArrowType.Stealth:
                return StringTable.Get(1247763111);
        }
        
        return null;
    }

    /// <summary>
    /// Left and Right use their own texts, not the general left and right texts.
    /// ParseListLevelAlignment accepts the general right text as well, and reads Left's own text
    /// through its fallback.
    /// </summary>
    internal static string ListLevelAlignmentToCode(ListLevelAlignment alignment)
    {
        switch (alignment)
        {
            case ListLevelAlignment.Left:
                return StringTable.Get(1246911068);
            case ListLevelAlignment.Right:
                return StringTable.Get(1247105901);
            case ListLevelAlignment.Center:
                return StringTable.Get(1247037715);
        }
        
        return null;
    }

    internal static ListLevelAlignment ParseListLevelAlignment(string code)
    {
        if (code == StringTable.Get(1247037715))
        {
            return ListLevelAlignment.Center;
        }

        if (code == StringTable.Get(1247105901) || code == StringTable.Get(1247259727))
        {
            return ListLevelAlignment.Right;
        }

        return ListLevelAlignment.Left;
    }

    /// <summary>
    /// Left and List share one text, so List reads back as Left. Any unlisted alignment reports a
    /// MinorFormattingLoss warning, with the alignment formatted into the message, when a callback
    /// is given. It then returns null whether or not a callback was given.
    /// </summary>
    internal static string TabAlignmentToCode(TabAlignment alignment, IWarningCallback warningCallback)
    {
        switch (alignment)
        {
            case TabAlignment.Center:
                return StringTable.Get(1247037715);
            case TabAlignment.Right:
                return StringTable.Get(1247259727);
            case TabAlignment.Left:
            case TabAlignment.List:
                return StringTable.Get(1247104941);
            case TabAlignment.Decimal:
                return StringTable.Get(1247194456);
            default:
                if ((warningCallback != null))
                {
                    warningCallback.Warning(new WarningInfo(WarningType.MinorFormattingLoss, WarningSource.Odt, string.Format(StringTable.Get(1247763089), alignment)));
                }
                
                return null;
        }
    }

    /// <summary>
    /// Null and unknown text, including Left's own text, read as Left.
    /// </summary>
    internal static TabAlignment ParseTabAlignment(string code)
    {
        if (code == StringTable.Get(1247037715))
        {
            return TabAlignment.Center;
        }

        if (code == StringTable.Get(1247259727))
        {
            return TabAlignment.Right;
        }

        if (code == StringTable.Get(1247194456))
        {
            return TabAlignment.Decimal;
        }

        return TabAlignment.Left;
    }

    /// <summary>
    /// Checks leaderText first against the texts TabLeaderToCode writes, and checks style only when
    /// none of those match. For example, leaderText equal to the dots text gives Dots even if the
    /// style is the dashes text. The style texts are the ones TabLeaderToSecondaryCode and
    /// UnderlineToSecondaryCode write. Three different style texts all read as Dashes.
    /// </summary>
    internal static TabLeader ParseTabLeader(string style, string leaderText)
    {
        if ((leaderText == StringTable.Get(1247037317)))
        {
            return TabLeader.Dashes;
        }

        if ((leaderText == StringTable.Get(1247084107)))
        {
            return TabLeader.Dots;
        }

        if ((leaderText == StringTable.Get(1247130987)))
        {
            return TabLeader.Line;
        }

        if (style != null)
        {
            switch (style.Length)
            {
                case 4:
                    switch (style[0])
                    {
                        case 'w':
                            if ((style == StringTable.Get(1247261319)))
                            {
                                return TabLeader.Line;
                            }

                            break;
                        case 'd':
                            if ((style == StringTable.Get(1247257421)))
                            {
                                return TabLeader.Dashes;
                            }

                            break;
                    }

                    break;
                case 5:
                    if ((style == StringTable.Get(1247257348)))
                    {
                        return TabLeader.Line;
                    }

                    break;
                case 6:
                    if ((style == StringTable.Get(1247256946)))
                    {
                        return TabLeader.Dots;
                    }

                    break;
                case 9:
                    if ((style == StringTable.Get(1247763046)))
                    {
                        return TabLeader.Dashes;
                    }

                    break;
                case 8:
                    if ((style == StringTable.Get(1246914282)))
                    {
                        return TabLeader.Dashes;
                    }

                    break;
                case 12:
                    if ((style == StringTable.Get(1246914353)))
                    {
                        return TabLeader.Dashes;
                    }

                    break;
            }
        }
        // The text that TabLeaderToSecondaryCode writes for None is not tested but lands here
        // anyway.
        return TabLeader.None;
    }

    /// <summary>
    /// MiddleDot shares Dots' text and Heavy shares Line's text, so both read back as Dots and
    /// Line. None and unlisted leaders return null.
    /// </summary>
    internal static string TabLeaderToCode(TabLeader leader)
    {
        switch (leader)
        {
            case TabLeader.Dashes:
                return StringTable.Get(1247037317);
            case TabLeader.Dots:
            case TabLeader.MiddleDot:
                return StringTable.Get(1247084107);
            case TabLeader.Line:
            case TabLeader.Heavy:
                return StringTable.Get(1247130987);
        }
        
        return null;
    }

    /// <summary>
    /// Unlike TabLeaderToCode, None gets its own text. Unlisted leaders return null.
    /// </summary>
    internal static string TabLeaderToSecondaryCode(TabLeader leader)
    {
        switch (leader)
        {
            case TabLeader.Dashes:
                return StringTable.Get(1247257421);
            case TabLeader.Dots:
            case TabLeader.MiddleDot:
                return StringTable.Get(1247256946);
            case TabLeader.Line:
            case TabLeader.Heavy:
                return StringTable.Get(1247257348);
            case TabLeader.None:
                return StringTable.Get(1247103498);
        }
        
        return null;
    }

    /// <summary>
    /// Two texts read as Right. Distributed, written with the justify text, reads back as Justify.
    /// Everything else reads as Left.
    /// </summary>
    internal static ParagraphAlignment ParseParagraphAlignment(string code)
    {
        if (code == StringTable.Get(1247105901) || code == StringTable.Get(1247259727))
        {
            return ParagraphAlignment.Right;
        }

        if (code == StringTable.Get(1247037715))
        {
            return ParagraphAlignment.Center;
        }

        if (code == StringTable.Get(1247610403))
        {
            return ParagraphAlignment.Justify;
        }

        return ParagraphAlignment.Left;
    }

    /// <summary>
    /// Thick writes the width text that ParseUnderline reads as Thick. Each of the six heavy
    /// variants writes the bold width text, which ParseUnderline combines with the style text to
    /// pick the heavy variant. All other underlines return null.
    /// </summary>
    internal static string UnderlineToCode(Underline underline)
    {
        if ((underline == Underline.Thick))
        {
            return StringTable.Get(1246932847);
        }

        if ((IsHeavyUnderline(underline) == true))
        {
            return StringTable.Get(1247208816);
        }

        return null;
    }

    private static bool IsHeavyUnderline(Underline underline)
    {
        switch (underline)
        {
            case Underline.DottedHeavy:
            case Underline.DashLongHeavy:
            case Underline.DashHeavy:
            case Underline.DotDashHeavy:
            case Underline.DotDotDashHeavy:
            case Underline.WavyHeavy:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Gives the style text for each underline. Heavy variants share their light counterpart's
    /// text, and Single, Double, Thick and Words share the solid text. The width, mode and type
    /// arguments of ParseUnderline separate those back out.
    /// </summary>
    internal static string UnderlineToSecondaryCode(Underline underline)
    {
        switch (underline)
        {
            case Underline.None:
                return StringTable.Get(1247103498);
            case Underline.Dotted:
            case Underline.DottedHeavy:
                return StringTable.Get(1247256946);
            case Underline.Single:
            case Underline.Double:
            case Underline.Thick:
            case Underline.Words:
                return StringTable.Get(1247257348);
            case Underline.Dash:
            case Underline.DashHeavy:
                return StringTable.Get(1247257421);
            case Underline.DashLong:
            case Underline.DashLongHeavy:
                return StringTable.Get(1247763046);
            case Underline.DotDash:
            case Underline.DotDashHeavy:
                return StringTable.Get(1246914282);
            case Underline.DotDotDash:
            case Underline.DotDotDashHeavy:
                return StringTable.Get(1246914353);
            case Underline.Wavy:
            case Underline.WavyHeavy:
            case Underline.WavyDouble:
                return StringTable.Get(1247261319);
        }
        
        return null;
    }

    /// <summary>
    /// The order of the tests matters. Dash, long-dash, dot-dash, dot-dot-dash, dotted and wavy
    /// style texts are tested first, each combined with the bold width. After that come the mode
    /// for Words, the width for Thick, the type for Double, and finally solid style or single type.
    /// For example, a wavy style with the double type gives WavyDouble, but with the bold width it
    /// gives WavyHeavy whatever the type.
    /// </summary>
    internal static Underline ParseUnderline(string style, string width, string mode, string type)
    {
        bool isBold = (width == StringTable.Get(1247208816));
        if (style == StringTable.Get(1247257421))
        {
            if ((isBold == false))
            {
                return Underline.Dash;
            }

            return Underline.DashHeavy;
        }

        if (style == StringTable.Get(1247763046))
        {
            if ((isBold == false))
            {
                return Underline.DashLong;
            }

            return Underline.DashLongHeavy;
        }

        if (style == StringTable.Get(1246914282))
        {
            if ((isBold == false))
            {
                return Underline.DotDash;
            }

            return Underline.DotDashHeavy;
        }

        if (style == StringTable.Get(1246914353))
        {
            if ((isBold == false))
            {
                return Underline.DotDotDash;
            }

            return Underline.DotDotDashHeavy;
        }

        if (style == StringTable.Get(1247256946))
        {
            if ((isBold == false))
            {
                return Underline.Dotted;
            }

            return Underline.DottedHeavy;
        }

        if (style == StringTable.Get(1247261319))
        {
            if ((isBold == true))
            {
                return Underline.WavyHeavy;
            }

            // Double only modifies Wavy when the width is not bold.
            if ((type == StringTable.Get(1247136140)))
            {
                return Underline.WavyDouble;
            }

            return Underline.Wavy;
        }

        if ((mode == StringTable.Get(1247763030)))
        {
            return Underline.Words;
        }

        if ((width == StringTable.Get(1246932847)))
        {
            return Underline.Thick;
        }

        if ((type == StringTable.Get(1247136140)))
        {
            return Underline.Double;
        }

        // Either the solid style text or the single type text is enough for Single. Anything left
        // over is None.
        if ((style == StringTable.Get(1247257348) || (type == StringTable.Get(1246932860))))
        {
            return Underline.Single;
        }

        return Underline.None;
    }

    /// <summary>
    /// Only Upward, VerticalFarEast and HorizontalRotatedFarEast have texts; the rest return null.
    /// </summary>
    internal static string TextOrientationToFarEastCode(TextOrientation orientation)
    {
        switch (orientation)
        {
            case TextOrientation.Upward:
                return StringTable.Get(1247763007);
            case TextOrientation.VerticalFarEast:
                return StringTable.Get(1247762998);
            case TextOrientation.HorizontalRotatedFarEast:
                return StringTable.Get(1247081335);
            default:
                return null;
        }
    }

    /// <summary>
    /// Parses the angle and reduces it modulo 360 before choosing an orientation by range. For
    /// example, "90" and "450" both give Upward, and "200" gives VerticalFarEast. C# remainder
    /// keeps the sign, so a negative angle such as "-90" stays -90, matches no range, and reaches
    /// the Horizontal return.
    /// </summary>
    internal static TextOrientation ParseRotation(string angleText)
    {
        int angle = (FormatHelper.ParseIntInvariant(angleText) % 360);
        if (((angle >= 315) && (angle < 360)) || ((angle >= 0) && (angle < 45)))
        {
            return TextOrientation.HorizontalRotatedFarEast;
        }

        if ((angle >= 45) && (angle < 135))
        {
            return TextOrientation.Upward;
        }

        if ((angle >= 135) && (angle < 315))
        {
            return TextOrientation.VerticalFarEast;
        }

        return TextOrientation.Horizontal;
    }

    /// <summary>
    /// Searches the format for the placeholder characters (char)0 up to (char)levelIndex, testing
    /// index 0 first. It returns the text before the first placeholder found, even if a
    /// higher-index placeholder appears earlier. With no placeholder, the whole format is returned
    /// only when the level's number style is None and the format has a value; otherwise the result
    /// is null.
    /// </summary>
    internal static string ExtractNumberPrefix(ListLevel level, int levelIndex)
    {
        string format = level.NumberFormat;
        for (int i = 0; i <= levelIndex; i++)
        {
            int position = level.NumberFormat.IndexOf((char)i);
            if ((position != -1))
            {
                return level.NumberFormat.Substring(0, position);
            }
        }

        if ((level.NumberStyle == NumberStyle.None && StringHelper.HasValue(format)))
        {
            return format;
        }

        return null;
    }

    /// <summary>
    /// Returns the text after the first occurrence of the character. For "ab" + (char)1 + "cd" and
    /// character 1, it gives "cd". It returns null when the character is absent or is the last
    /// character.
    /// </summary>
    internal static string SubstringAfterChar(string text, int character)
    {
        int position = text.IndexOf((char)character);
        if ((position != -1) && (position < (text.Length - 1)))
        {
            return text.Substring(position + 1);
        }

        return null;
    }

    /// <summary>
    /// Starts at levelIndex + 1 and subtracts one for each placeholder (char)0 to (char)(levelIndex
    /// - 1) that is missing from the text. For levelIndex 2 with both placeholders present, it
    /// returns "3"; with (char)1 missing, it returns "2". A count of 1, for example levelIndex 0,
    /// returns null instead of "1".
    /// </summary>
    internal static string CountMissingChars(string text, int levelIndex)
    {
        int count = (levelIndex + 1);
        for (int i = 0; i < levelIndex; i++)
        {
            if ((text.IndexOf((char)i) == -1))
            {
                count--;
            }
        }

        if ((count != 1))
        {
            return count.ToString();
        }

        return null;
    }

    internal static string QyrToCode(QyrKind kind)
    {
        return QyrCodes.GetNameOrDefault(((int)kind), string.Empty);
    }

    /// <summary>
    /// Only the path prefix of the code, taken by WordValueConverter.GetPathPrefix, is looked up.
    /// An unknown prefix reads as 0.
    /// </summary>
    internal static QyrKind ParseQyr(string code)
    {
        return (QyrKind)QyrCodes.GetIdOrDefault((WordValueConverter.GetPathPrefix(code)), 0);
    }

    /// <summary>
    /// Types without a table entry write the text registered for id 1.
    /// </summary>
    internal static string StyleTypeToCode(StyleType type)
    {
        return StyleTypeCodes.GetNameOrDefault(((int)type), StringTable.Get(1247021708));
    }

    /// <summary>
    /// A null style gives a fixed text. A built-in identifier is formatted, mapped through
    /// StyleNames, normalised, and then passed to BuildStyleName. A user style keeps its own name,
    /// after one is generated if it has none.
    /// </summary>
    internal static string StyleToIdentifier(Style style)
    {
        if ((style == null))
        {
            return StringTable.Get(1247762988);
        }

        StyleIdentifier identifier = style.StyleIdentifier;
        string builtInName = WordEnumConverter.FormatStyleIdentifier(identifier, string.Empty);
        if (StringHelper.HasValue(builtInName))
        {
            return BuildStyleName((StringHelper.Normalize(StyleNames.GetKeyOrDefault(builtInName, builtInName))), identifier);
        }

        if ((identifier == StyleIdentifier.User && StringHelper.HasValue(style.Name) == false))
        {
            // This changes the passed style. An unnamed user style gets a name built from its
            // istd, and that name persists after this call.
            style.SetNameInternal(string.Format(StringTable.Get(1247762963), style.GetIstd()));
        }

        return BuildStyleName(style.Name, identifier);
    }

    /// <summary>
    /// Parses the name, after mapping it through StyleNames, as a style identifier. If a user
    /// style's name would parse as a built-in identifier, a suffix is appended so that the written
    /// name no longer parses that way. The result is escaped by
    /// WordValueConverter.EscapeInvalidNameChars.
    /// </summary>
    private static string BuildStyleName(string name, StyleIdentifier identifier)
    {
        StyleIdentifier parsed = WordEnumConverter.ParseStyleIdentifier((StyleNames.GetValueOrDefault(name, name)));
        if ((identifier == StyleIdentifier.User && parsed != StyleIdentifier.User))
        {
            name = string.Format(StringTable.Get(1247028110), name, StringTable.Get(1247762937));
        }

        return WordValueConverter.EscapeInvalidNameChars(name);
    }

    /// <summary>
    /// Reverses the escaping applied on write and then maps the name through StyleNames, keeping it
    /// unchanged when there is no entry.
    /// </summary>
    internal static string NormalizeStyleKey(string name)
    {
        name = WordValueConverter.DecodeEscapedChars(name);
        return StyleNames.GetValueOrDefault(name, name);
    }

    /// <summary>
    /// A code not in SizeCodes gives string.Empty from the table lookup, which sends it to
    /// CodeFallback.
    /// </summary>
    internal static string SizeCodeToName(int code)
    {
        string name = SizeCodes.GetNameOrDefault(code, string.Empty);
        if ((name == string.Empty))
        {
            return CodeFallback.Resolve(code);
        }

        return name;
    }
    
    /// <summary>
    /// -1 is the miss marker, so a name not in SizeCodes goes to CodeFallback.
    /// </summary>
    internal static int SizeNameToCode(string name)
    {
        int code = SizeCodes.GetIdOrDefault(name, -1);
        if ((code == -1))
        {
            return CodeFallback.Resolve(name);
        }

        return code;
    }

    internal static string FirstPart(string text)
    {
        return SplitPart(text, 0);
    }

    internal static string SecondPart(string text)
    {
        return SplitPart(text, 1);
    }

    /// <summary>
    /// Splits on '-' and accepts only one or two pieces. "a-b" gives "a" for index 0 and "b" for
    /// index 1. "a" gives "a" for index 0 and null for index 1. Three or more pieces, such as
    /// "a-b-c", give null. Input rejected by StringHelper.HasValue also gives null.
    /// </summary>
    private static string SplitPart(string text, int index)
    {
        string value;
        if (StringHelper.HasValue(text))
        {
            value = text;
        }
        else
        {
            return null;
        }

        string[] parts = value.Split(new char[] { '-' });
        if (parts.Length == 2)
        {
            return parts[index];
        }

        if (parts.Length == 1 && index == 0)
        {
            return parts[0];
        }

        return null;
    }

    /// <summary>
    /// Unregistered orientations write the text registered for 1, the same value ParseOrientation
    /// falls back to, so the defaults agree.
    /// </summary>
    internal static string OrientationToCode(Orientation orientation)
    {
        return OrientationCodes.GetNameOrDefault(((int)orientation), StringTable.Get(1247606348));
    }

    internal static Orientation ParseOrientation(string code)
    {
        return ((Orientation)(OrientationCodes.GetIdOrDefault(code, 1)));
    }

    /// <summary>
    /// Grid has one text and LineGrid accepts two, the same pair ParseCyu reads as Bottom. Null and
    /// anything else read as Default.
    /// </summary>
    internal static SectionLayoutMode ParseSectionLayoutMode(string code)
    {
        if (code == StringTable.Get(1247183712))
        {
            return SectionLayoutMode.Grid;
        }

        if (code == StringTable.Get(1247263810) || code == StringTable.Get(1247785915))
        {
            return SectionLayoutMode.LineGrid;
        }

        return SectionLayoutMode.Default;
    }
}

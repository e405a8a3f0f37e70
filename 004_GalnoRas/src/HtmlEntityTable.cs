/*
 * Maps HTML named character references (the name after the ampersand, with or without its closing
 * semicolon) to the replacement strings they stand for. The entries are grouped into 52 tables,
 * one per ASCII letter, according to the first character of the name. A static array is filled
 * once during type initialization: BuildLookup calls one builder per letter and stores each result
 * at the slot GetIndex computes. Callers pass the first character of a candidate name to
 * GetLetterEntities and get that letter's shared table back. A character outside A–Z and a–z makes
 * GetLetterEntities throw ArgumentOutOfRangeException. Every builder passes its constructor the
 * exact number of Add calls it then makes.
 */
using System;

internal sealed partial class HtmlEntityTable : ParameterTable
{
    /// <summary>
    /// Slots 0–25 hold the tables for 'A'–'Z' and slots 26–51 those for 'a'–'z'. As a static
    /// readonly initializer, BuildLookup runs once, before the type is first used, and the field
    /// then keeps the same array reference for the life of the process. Readonly fixes only that
    /// reference; it does nothing to the array's slots or to the tables they hold.
    /// </summary>
    private static readonly HtmlEntityTable[] lookup = BuildLookup();

    /// <summary>
    /// Returns the same table instance on every call for a given letter, so all callers share one
    /// object. Example: 'n' is 110, GetIndex gives 110 - 97 + 26 = 39, and slot 39 holds the table
    /// that BuildCharsForn built. Only the first character picks the table; finding the full name
    /// inside it is left to the caller.
    /// </summary>
    internal static HtmlEntityTable GetLetterEntities(char firstChar)
    {
        // For a non-letter such as '#' or a digit, GetIndex throws before the array is read, so an
        // array bounds error cannot occur here. Every letter slot is filled during the build, so
        // no letter returns null.
        return lookup[GetIndex(firstChar)];
    }

#region Data

    /// <summary>
    /// Fills all 52 slots by calling one builder per letter. The order of the calls does not
    /// matter, because each call writes its own distinct slot. Leaving a letter out would leave
    /// that slot null, and GetLetterEntities would hand that null back for the letter.
    /// </summary>
    private static HtmlEntityTable[] BuildLookup()
    {
        // 26 upper-case plus 26 lower-case slots. The length must be greater than the largest
        // index GetIndex can return, which is 51 for 'z'; a smaller array would throw during type
        // initialization.
        HtmlEntityTable[] namedCharacters = new HtmlEntityTable[26 + 26];

        // Upper-case letters fill slots 0 through 25. For example, 'A' gives 65 - 65 = 0 and 'Z'
        // gives 90 - 65 = 25, so this block ends just before the lower-case block begins.
        AddToLookup(namedCharacters, 'A', BuildCharsForA());
        AddToLookup(namedCharacters, 'B', BuildCharsForB());
        AddToLookup(namedCharacters, 'C', BuildCharsForC());
        AddToLookup(namedCharacters, 'D', BuildCharsForD());
        AddToLookup(namedCharacters, 'E', BuildCharsForE());
        AddToLookup(namedCharacters, 'F', BuildCharsForF());
        AddToLookup(namedCharacters, 'G', BuildCharsForG());
        AddToLookup(namedCharacters, 'H', BuildCharsForH());
        AddToLookup(namedCharacters, 'I', BuildCharsForI());
        AddToLookup(namedCharacters, 'J', BuildCharsForJ());
        AddToLookup(namedCharacters, 'K', BuildCharsForK());
        AddToLookup(namedCharacters, 'L', BuildCharsForL());
        AddToLookup(namedCharacters, 'M', BuildCharsForM());
        AddToLookup(namedCharacters, 'N', BuildCharsForN());
        AddToLookup(namedCharacters, 'O', BuildCharsForO());
        AddToLookup(namedCharacters, 'P', BuildCharsForP());
        AddToLookup(namedCharacters, 'Q', BuildCharsForQ());
        AddToLookup(namedCharacters, 'R', BuildCharsForR());
        AddToLookup(namedCharacters, 'S', BuildCharsForS());
        AddToLookup(namedCharacters, 'T', BuildCharsForT());
        AddToLookup(namedCharacters, 'U', BuildCharsForU());
        AddToLookup(namedCharacters, 'V', BuildCharsForV());
        AddToLookup(namedCharacters, 'W', BuildCharsForW());
        AddToLookup(namedCharacters, 'X', BuildCharsForX());
        AddToLookup(namedCharacters, 'Y', BuildCharsForY());
        AddToLookup(namedCharacters, 'Z', BuildCharsForZ());

        // Lower-case letters fill slots 26 through 51. For example, 'a' gives 97 - 97 + 26 = 26
        // and 'z' gives 122 - 97 + 26 = 51, the last index of the 52-element array.
        AddToLookup(namedCharacters, 'a', BuildCharsFora());
        AddToLookup(namedCharacters, 'b', BuildCharsForb());
        AddToLookup(namedCharacters, 'c', BuildCharsForc());
        AddToLookup(namedCharacters, 'd', BuildCharsFord());
        AddToLookup(namedCharacters, 'e', BuildCharsFore());
        AddToLookup(namedCharacters, 'f', BuildCharsForf());
        AddToLookup(namedCharacters, 'g', BuildCharsForg());
        AddToLookup(namedCharacters, 'h', BuildCharsForh());
        AddToLookup(namedCharacters, 'i', BuildCharsFori());
        AddToLookup(namedCharacters, 'j', BuildCharsForj());
        AddToLookup(namedCharacters, 'k', BuildCharsFork());
        AddToLookup(namedCharacters, 'l', BuildCharsForl());
        AddToLookup(namedCharacters, 'm', BuildCharsForm());
        AddToLookup(namedCharacters, 'n', BuildCharsForn());
        AddToLookup(namedCharacters, 'o', BuildCharsForo());
        AddToLookup(namedCharacters, 'p', BuildCharsForp());
        AddToLookup(namedCharacters, 'q', BuildCharsForq());
        AddToLookup(namedCharacters, 'r', BuildCharsForr());
        AddToLookup(namedCharacters, 's', BuildCharsFors());
        AddToLookup(namedCharacters, 't', BuildCharsFort());
        AddToLookup(namedCharacters, 'u', BuildCharsForu());
        AddToLookup(namedCharacters, 'v', BuildCharsForv());
        AddToLookup(namedCharacters, 'w', BuildCharsForw());
        AddToLookup(namedCharacters, 'x', BuildCharsForx());
        AddToLookup(namedCharacters, 'y', BuildCharsFory());
        AddToLookup(namedCharacters, 'z', BuildCharsForz());

        // The static field is assigned only after this method returns. Nothing reads the field
        // while the build is running, so the tables are complete before any caller can reach them.
        return namedCharacters;
    }

    /// <summary>
    /// The parameter named lookup hides the static field of the same name, so this writes to the
    /// array being built, not to the field. The field is still unassigned at this point. A second
    /// call for the same letter would overwrite the earlier table without any error.
    /// </summary>
    private static void AddToLookup(HtmlEntityTable[] lookup, char firstChar, HtmlEntityTable c)
    {
        lookup[GetIndex(firstChar)] = c;
    }

    /// <summary>
    /// Turns an ASCII letter into its slot number. 65 and 97 are the code values of 'A' and 'a', so
    /// each branch subtracts the start of its range. BuildLookup and GetLetterEntities both call
    /// this method, which keeps the slot a table is stored in the same as the slot it is later read
    /// from.
    /// </summary>
    private static int GetIndex(char firstChar)
    {
        // Only the 26 ASCII upper-case letters pass this test. Accented or other non-ASCII
        // letters, even upper-case ones, fall through to the lower-case test and then to the
        // throw.
        if (firstChar >= 'A' && firstChar <= 'Z')
            return firstChar - 65;
        // Lower-case results are shifted by 26 so that they follow the upper-case block. For
        // example, 'm' (109) gives 109 - 97 = 12, plus 26 = 38.
        if (firstChar >= 'a' && firstChar <= 'z')
            return (firstChar - 97) + 26;

        // Any other char ends here, including digits, '#', ';', whitespace and non-ASCII letters.
        // The name passed to the exception is the parameter's name.
        throw new ArgumentOutOfRangeException("firstChar");
    }

    /// <summary>
    /// Builds the table for names that begin with upper-case 'A'. GetIndex('A') is 0, so this table
    /// goes into the first slot of the lookup.
    /// </summary>
    private static HtmlEntityTable BuildCharsForA()
    {
        // 27 equals the number of Add calls that follow. Every builder in this class keeps its
        // constructor argument equal to its entry count, so adding or removing an entry means
        // changing this number as well.
        HtmlEntityTable h = new HtmlEntityTable(27);

        // Eight names here appear twice, bare and with a closing semicolon: AElig, AMP, Aacute,
        // Acirc, Agrave, Aring, Atilde and Auml. Both keys map to the same string, so a name
        // written either way has a key. In ordinal order upper-case letters come before lower-case
        // ones, which puts AElig and AMP ahead of Aacute.
        h.Add("AElig", "Æ");
        h.Add("AElig;", "Æ");
        h.Add("AMP", "&");
        h.Add("AMP;", "&");
        h.Add("Aacute", "Á");
        h.Add("Aacute;", "Á");
        h.Add("Abreve;", "Ă");
        h.Add("Acirc", "Â");
        h.Add("Acirc;", "Â");
        h.Add("Acy;", "А");
        // The fraktur, double-struck and script capitals here (Afr;, Aopf; and Ascr;) lie outside
        // the Basic Multilingual Plane. Each of their values is therefore a UTF-16 surrogate pair,
        // and the string's Length is 2 even though it is one character.
        h.Add("Afr;", "𝔄");
        h.Add("Agrave", "À");
        h.Add("Agrave;", "À");
        h.Add("Alpha;", "Α");
        h.Add("Amacr;", "Ā");
        h.Add("And;", "⩓");
        h.Add("Aogon;", "Ą");
        h.Add("Aopf;", "𝔸");
        // The value is U+2061, an invisible format character written as an escape; it has no
        // visible glyph. 'af;' in the lower-case 'a' table maps to the same character, so two keys
        // produce one value.
        h.Add("ApplyFunction;", "\u2061");
        h.Add("Aring", "Å");
        h.Add("Aring;", "Å");
        h.Add("Ascr;", "𝒜");
        h.Add("Assign;", "≔");
        h.Add("Atilde", "Ã");
        h.Add("Atilde;", "Ã");
        h.Add("Auml", "Ä");
        h.Add("Auml;", "Ä");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'B' table, stored in slot 1.
    /// </summary>
    private static HtmlEntityTable BuildCharsForB()
    {
        // 12 entries, every one of them semicolon-terminated, so no bare name in this table can
        // match.
        HtmlEntityTable h = new HtmlEntityTable(12);

        h.Add("Backslash;", "∖");
        h.Add("Barv;", "⫧");
        h.Add("Barwed;", "⌆");
        h.Add("Bcy;", "Б");
        h.Add("Because;", "∵");
        h.Add("Bernoullis;", "ℬ");
        h.Add("Beta;", "Β");
        // The values for Bfr; and Bopf; are surrogate pairs. Bscr; maps to a Letterlike Symbols
        // character that fits in a single UTF-16 unit, the same character as Bernoullis;. Names
        // with the same suffix can therefore give values of different string lengths.
        h.Add("Bfr;", "𝔅");
        h.Add("Bopf;", "𝔹");
        h.Add("Breve;", "˘");
        h.Add("Bscr;", "ℬ");
        h.Add("Bumpeq;", "≎");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'C' table, stored in slot 2.
    /// </summary>
    private static HtmlEntityTable BuildCharsForC()
    {
        // 36 entries. COPY and Ccedil are the only names here that also have a bare form, and each
        // maps to the same string as its semicolon twin.
        HtmlEntityTable h = new HtmlEntityTable(36);

        h.Add("CHcy;", "Ч");
        h.Add("COPY", "©");
        h.Add("COPY;", "©");
        h.Add("Cacute;", "Ć");
        h.Add("Cap;", "⋒");
        // CapitalDifferentialD; and DD; in the 'D' table share one value, and Cayleys; and Cfr;
        // here share another. Distinct keys can map to equal strings, so the table cannot be
        // inverted one-to-one from value back to name.
        h.Add("CapitalDifferentialD;", "ⅅ");
        h.Add("Cayleys;", "ℭ");
        h.Add("Ccaron;", "Č");
        h.Add("Ccedil", "Ç");
        h.Add("Ccedil;", "Ç");
        h.Add("Ccirc;", "Ĉ");
        h.Add("Cconint;", "∰");
        h.Add("Cdot;", "Ċ");
        h.Add("Cedilla;", "¸");
        h.Add("CenterDot;", "·");
        h.Add("Cfr;", "ℭ");
        h.Add("Chi;", "Χ");
        h.Add("CircleDot;", "⊙");
        h.Add("CircleMinus;", "⊖");
        h.Add("CirclePlus;", "⊕");
        h.Add("CircleTimes;", "⊗");
        h.Add("ClockwiseContourIntegral;", "∲");
        h.Add("CloseCurlyDoubleQuote;", "”");
        h.Add("CloseCurlyQuote;", "’");
        h.Add("Colon;", "∷");
        h.Add("Colone;", "⩴");
        h.Add("Congruent;", "≡");
        h.Add("Conint;", "∯");
        h.Add("ContourIntegral;", "∮");
        h.Add("Copf;", "ℂ");
        h.Add("Coproduct;", "∐");
        // This is the longest key in this table, at 32 characters including the semicolon. Any
        // code that collects a candidate name before looking it up has to allow at least that many
        // characters for this entry to be found.
        h.Add("CounterClockwiseContourIntegral;", "∳");
        h.Add("Cross;", "⨯");
        h.Add("Cscr;", "𝒞");
        h.Add("Cup;", "⋓");
        h.Add("CupCap;", "≍");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'D' table, stored in slot 3.
    /// </summary>
    private static HtmlEntityTable BuildCharsForD()
    {
        // 54 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(54);

        h.Add("DD;", "ⅅ");
        h.Add("DDotrahd;", "⤑");
        h.Add("DJcy;", "Ђ");
        h.Add("DScy;", "Ѕ");
        h.Add("DZcy;", "Џ");
        h.Add("Dagger;", "‡");
        h.Add("Darr;", "↡");
        h.Add("Dashv;", "⫤");
        h.Add("Dcaron;", "Ď");
        h.Add("Dcy;", "Д");
        h.Add("Del;", "∇");
        h.Add("Delta;", "Δ");
        h.Add("Dfr;", "𝔇");
        h.Add("DiacriticalAcute;", "´");
        h.Add("DiacriticalDot;", "˙");
        h.Add("DiacriticalDoubleAcute;", "˝");
        h.Add("DiacriticalGrave;", "`");
        h.Add("DiacriticalTilde;", "˜");
        h.Add("Diamond;", "⋄");
        h.Add("DifferentialD;", "ⅆ");
        h.Add("Dopf;", "𝔻");
        h.Add("Dot;", "¨");
        // DotDot; maps to a lone combining mark with no base character, so the inserted value
        // attaches to whatever character comes before it. DownBreve; further down works the same
        // way.
        h.Add("DotDot;", "⃜");
        h.Add("DotEqual;", "≐");
        // DoubleContourIntegral; and Conint; share one symbol. Arrows are also shared across
        // letters: DoubleRightArrow;, Implies; and Rightarrow; all give the same double arrow.
        h.Add("DoubleContourIntegral;", "∯");
        h.Add("DoubleDot;", "¨");
        h.Add("DoubleDownArrow;", "⇓");
        h.Add("DoubleLeftArrow;", "⇐");
        h.Add("DoubleLeftRightArrow;", "⇔");
        h.Add("DoubleLeftTee;", "⫤");
        h.Add("DoubleLongLeftArrow;", "⟸");
        h.Add("DoubleLongLeftRightArrow;", "⟺");
        h.Add("DoubleLongRightArrow;", "⟹");
        h.Add("DoubleRightArrow;", "⇒");
        h.Add("DoubleRightTee;", "⊨");
        h.Add("DoubleUpArrow;", "⇑");
        h.Add("DoubleUpDownArrow;", "⇕");
        h.Add("DoubleVerticalBar;", "∥");
        h.Add("DownArrow;", "↓");
        h.Add("DownArrowBar;", "⤓");
        h.Add("DownArrowUpArrow;", "⇵");
        h.Add("DownBreve;", "̑");
        h.Add("DownLeftRightVector;", "⥐");
        h.Add("DownLeftTeeVector;", "⥞");
        h.Add("DownLeftVector;", "↽");
        h.Add("DownLeftVectorBar;", "⥖");
        h.Add("DownRightTeeVector;", "⥟");
        h.Add("DownRightVector;", "⇁");
        h.Add("DownRightVectorBar;", "⥗");
        h.Add("DownTee;", "⊤");
        h.Add("DownTeeArrow;", "↧");
        // Downarrow;, with a lower-case 'a', is a different key from DownArrow; and maps to a
        // double arrow rather than a single one. The two keys differ only in the case of one inner
        // letter.
        h.Add("Downarrow;", "⇓");
        h.Add("Dscr;", "𝒟");
        h.Add("Dstrok;", "Đ");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'E' table, stored in slot 4.
    /// </summary>
    private static HtmlEntityTable BuildCharsForE()
    {
        // 30 entries. ETH and the accented vowels Eacute, Ecirc, Egrave and Euml also appear in
        // bare form with the same values as their semicolon twins.
        HtmlEntityTable h = new HtmlEntityTable(30);

        // ENG; has only the semicolon form, so a bare "ENG" is not a key in this table.
        h.Add("ENG;", "Ŋ");
        h.Add("ETH", "Ð");
        h.Add("ETH;", "Ð");
        h.Add("Eacute", "É");
        h.Add("Eacute;", "É");
        h.Add("Ecaron;", "Ě");
        h.Add("Ecirc", "Ê");
        h.Add("Ecirc;", "Ê");
        h.Add("Ecy;", "Э");
        h.Add("Edot;", "Ė");
        h.Add("Efr;", "𝔈");
        h.Add("Egrave", "È");
        h.Add("Egrave;", "È");
        h.Add("Element;", "∈");
        h.Add("Emacr;", "Ē");
        h.Add("EmptySmallSquare;", "◻");
        h.Add("EmptyVerySmallSquare;", "▫");
        h.Add("Eogon;", "Ę");
        h.Add("Eopf;", "𝔼");
        h.Add("Epsilon;", "Ε");
        h.Add("Equal;", "⩵");
        h.Add("EqualTilde;", "≂");
        h.Add("Equilibrium;", "⇌");
        h.Add("Escr;", "ℰ");
        h.Add("Esim;", "⩳");
        h.Add("Eta;", "Η");
        h.Add("Euml", "Ë");
        h.Add("Euml;", "Ë");
        h.Add("Exists;", "∃");
        h.Add("ExponentialE;", "ⅇ");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'F' table, stored in slot 5.
    /// </summary>
    private static HtmlEntityTable BuildCharsForF()
    {
        // 8 entries. Fouriertrf; and Fscr; share one script capital that fits in a single UTF-16
        // unit, while Ffr; and Fopf; are surrogate pairs.
        HtmlEntityTable h = new HtmlEntityTable(8);

        h.Add("Fcy;", "Ф");
        h.Add("Ffr;", "𝔉");
        h.Add("FilledSmallSquare;", "◼");
        h.Add("FilledVerySmallSquare;", "▪");
        h.Add("Fopf;", "𝔽");
        h.Add("ForAll;", "∀");
        h.Add("Fouriertrf;", "ℱ");
        h.Add("Fscr;", "ℱ");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'G' table, stored in slot 6.
    /// </summary>
    private static HtmlEntityTable BuildCharsForG()
    {
        // 22 entries. GT and GT; both give '>', just as gt and gt; do in the lower-case table.
        HtmlEntityTable h = new HtmlEntityTable(22);

        h.Add("GJcy;", "Ѓ");
        h.Add("GT", ">");
        h.Add("GT;", ">");
        h.Add("Gamma;", "Γ");
        h.Add("Gammad;", "Ϝ");
        h.Add("Gbreve;", "Ğ");
        h.Add("Gcedil;", "Ģ");
        h.Add("Gcirc;", "Ĝ");
        h.Add("Gcy;", "Г");
        h.Add("Gdot;", "Ġ");
        h.Add("Gfr;", "𝔊");
        // Gg; and Gt; have a lower-case second letter and map to different symbols than GT;. Case
        // matters beyond the first character, which only chooses the table.
        h.Add("Gg;", "⋙");
        h.Add("Gopf;", "𝔾");
        h.Add("GreaterEqual;", "≥");
        h.Add("GreaterEqualLess;", "⋛");
        h.Add("GreaterFullEqual;", "≧");
        h.Add("GreaterGreater;", "⪢");
        h.Add("GreaterLess;", "≷");
        h.Add("GreaterSlantEqual;", "⩾");
        h.Add("GreaterTilde;", "≳");
        h.Add("Gscr;", "𝒢");
        h.Add("Gt;", "≫");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'H' table, stored in slot 7.
    /// </summary>
    private static HtmlEntityTable BuildCharsForH()
    {
        // 12 entries. The values of Hfr;, Hopf; and Hscr; are all single-unit Letterlike Symbols
        // characters, unlike most fraktur, double-struck and script entries, which are surrogate
        // pairs.
        HtmlEntityTable h = new HtmlEntityTable(12);

        h.Add("HARDcy;", "Ъ");
        h.Add("Hacek;", "ˇ");
        // Hat; gives a plain ASCII '^'.
        h.Add("Hat;", "^");
        h.Add("Hcirc;", "Ĥ");
        h.Add("Hfr;", "ℌ");
        h.Add("HilbertSpace;", "ℋ");
        h.Add("Hopf;", "ℍ");
        h.Add("HorizontalLine;", "─");
        h.Add("Hscr;", "ℋ");
        h.Add("Hstrok;", "Ħ");
        h.Add("HumpDownHump;", "≎");
        h.Add("HumpEqual;", "≏");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'I' table, stored in slot 8.
    /// </summary>
    private static HtmlEntityTable BuildCharsForI()
    {
        // 29 entries. Iacute, Icirc, Igrave and Iuml also have bare forms that give the same
        // values as their semicolon twins.
        HtmlEntityTable h = new HtmlEntityTable(29);

        h.Add("IEcy;", "Е");
        h.Add("IJlig;", "Ĳ");
        h.Add("IOcy;", "Ё");
        h.Add("Iacute", "Í");
        h.Add("Iacute;", "Í");
        h.Add("Icirc", "Î");
        h.Add("Icirc;", "Î");
        h.Add("Icy;", "И");
        h.Add("Idot;", "İ");
        h.Add("Ifr;", "ℑ");
        h.Add("Igrave", "Ì");
        h.Add("Igrave;", "Ì");
        h.Add("Im;", "ℑ");
        h.Add("Imacr;", "Ī");
        h.Add("ImaginaryI;", "ⅈ");
        h.Add("Implies;", "⇒");
        h.Add("Int;", "∬");
        h.Add("Integral;", "∫");
        h.Add("Intersection;", "⋂");
        // InvisibleComma; and InvisibleTimes; map to invisible characters written as escapes. They
        // equal ic; and it; in the lower-case 'i' table.
        h.Add("InvisibleComma;", "\u2063");
        h.Add("InvisibleTimes;", "\u2062");
        h.Add("Iogon;", "Į");
        h.Add("Iopf;", "𝕀");
        h.Add("Iota;", "Ι");
        h.Add("Iscr;", "ℐ");
        h.Add("Itilde;", "Ĩ");
        h.Add("Iukcy;", "І");
        h.Add("Iuml", "Ï");
        h.Add("Iuml;", "Ï");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'J' table, stored in slot 9.
    /// </summary>
    private static HtmlEntityTable BuildCharsForJ()
    {
        // 7 entries, all semicolon-terminated. Jfr;, Jopf; and Jscr; are surrogate pairs, so their
        // values have Length 2.
        HtmlEntityTable h = new HtmlEntityTable(7);

        h.Add("Jcirc;", "Ĵ");
        h.Add("Jcy;", "Й");
        h.Add("Jfr;", "𝔍");
        h.Add("Jopf;", "𝕁");
        h.Add("Jscr;", "𝒥");
        h.Add("Jsercy;", "Ј");
        h.Add("Jukcy;", "Є");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'K' table, stored in slot 10.
    /// </summary>
    private static HtmlEntityTable BuildCharsForK()
    {
        // 8 entries. KHcy; and KJcy; keep upper-case letters inside the name, which makes them
        // keys distinct from khcy; and kjcy; in the 'k' table; they map to the capital forms of
        // those letters.
        HtmlEntityTable h = new HtmlEntityTable(8);

        h.Add("KHcy;", "Х");
        h.Add("KJcy;", "Ќ");
        h.Add("Kappa;", "Κ");
        h.Add("Kcedil;", "Ķ");
        h.Add("Kcy;", "К");
        h.Add("Kfr;", "𝔎");
        h.Add("Kopf;", "𝕂");
        h.Add("Kscr;", "𝒦");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'L' table, stored in slot 11.
    /// </summary>
    private static HtmlEntityTable BuildCharsForL()
    {
        // 60 entries. LT is the only bare name here and, like LT;, gives '<'.
        HtmlEntityTable h = new HtmlEntityTable(60);

        h.Add("LJcy;", "Љ");
        h.Add("LT", "<");
        h.Add("LT;", "<");
        h.Add("Lacute;", "Ĺ");
        h.Add("Lambda;", "Λ");
        h.Add("Lang;", "⟪");
        h.Add("Laplacetrf;", "ℒ");
        h.Add("Larr;", "↞");
        h.Add("Lcaron;", "Ľ");
        h.Add("Lcedil;", "Ļ");
        h.Add("Lcy;", "Л");
        h.Add("LeftAngleBracket;", "⟨");
        h.Add("LeftArrow;", "←");
        h.Add("LeftArrowBar;", "⇤");
        h.Add("LeftArrowRightArrow;", "⇆");
        h.Add("LeftCeiling;", "⌈");
        h.Add("LeftDoubleBracket;", "⟦");
        h.Add("LeftDownTeeVector;", "⥡");
        h.Add("LeftDownVector;", "⇃");
        h.Add("LeftDownVectorBar;", "⥙");
        h.Add("LeftFloor;", "⌊");
        h.Add("LeftRightArrow;", "↔");
        h.Add("LeftRightVector;", "⥎");
        h.Add("LeftTee;", "⊣");
        h.Add("LeftTeeArrow;", "↤");
        h.Add("LeftTeeVector;", "⥚");
        h.Add("LeftTriangle;", "⊲");
        h.Add("LeftTriangleBar;", "⧏");
        h.Add("LeftTriangleEqual;", "⊴");
        h.Add("LeftUpDownVector;", "⥑");
        h.Add("LeftUpTeeVector;", "⥠");
        h.Add("LeftUpVector;", "↿");
        h.Add("LeftUpVectorBar;", "⥘");
        h.Add("LeftVector;", "↼");
        h.Add("LeftVectorBar;", "⥒");
        // Leftarrow; (a double arrow) and LeftArrow; (a single arrow) differ only in the case of
        // one letter. The same pairing appears with Longleftarrow; and LongLeftArrow;, so changing
        // case inside a key changes the result.
        h.Add("Leftarrow;", "⇐");
        h.Add("Leftrightarrow;", "⇔");
        h.Add("LessEqualGreater;", "⋚");
        h.Add("LessFullEqual;", "≦");
        h.Add("LessGreater;", "≶");
        h.Add("LessLess;", "⪡");
        h.Add("LessSlantEqual;", "⩽");
        h.Add("LessTilde;", "≲");
        h.Add("Lfr;", "𝔏");
        h.Add("Ll;", "⋘");
        h.Add("Lleftarrow;", "⇚");
        h.Add("Lmidot;", "Ŀ");
        h.Add("LongLeftArrow;", "⟵");
        h.Add("LongLeftRightArrow;", "⟷");
        h.Add("LongRightArrow;", "⟶");
        h.Add("Longleftarrow;", "⟸");
        h.Add("Longleftrightarrow;", "⟺");
        h.Add("Longrightarrow;", "⟹");
        h.Add("Lopf;", "𝕃");
        h.Add("LowerLeftArrow;", "↙");
        h.Add("LowerRightArrow;", "↘");
        h.Add("Lscr;", "ℒ");
        h.Add("Lsh;", "↰");
        h.Add("Lstrok;", "Ł");
        h.Add("Lt;", "≪");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'M' table, stored in slot 12.
    /// </summary>
    private static HtmlEntityTable BuildCharsForM()
    {
        // 9 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(9);

        h.Add("Map;", "⤅");
        h.Add("Mcy;", "М");
        // MediumSpace; gives U+205F, a space character written as an escape.
        h.Add("MediumSpace;", "\u205F");
        h.Add("Mellintrf;", "ℳ");
        h.Add("Mfr;", "𝔐");
        h.Add("MinusPlus;", "∓");
        h.Add("Mopf;", "𝕄");
        h.Add("Mscr;", "ℳ");
        h.Add("Mu;", "Μ");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'N' table, stored in slot 13.
    /// </summary>
    private static HtmlEntityTable BuildCharsForN()
    {
        // 72 entries, the most of any upper-case table. Ntilde is its only bare name.
        HtmlEntityTable h = new HtmlEntityTable(72);

        h.Add("NJcy;", "Њ");
        h.Add("Nacute;", "Ń");
        h.Add("Ncaron;", "Ň");
        h.Add("Ncedil;", "Ņ");
        h.Add("Ncy;", "Н");
        // Four Negative*Space names map to the same U+200B, which ZeroWidthSpace; in the 'Z' table
        // also gives.
        h.Add("NegativeMediumSpace;", "\u200B");
        h.Add("NegativeThickSpace;", "\u200B");
        h.Add("NegativeThinSpace;", "\u200B");
        h.Add("NegativeVeryThinSpace;", "\u200B");
        h.Add("NestedGreaterGreater;", "≫");
        h.Add("NestedLessLess;", "≪");
        // NewLine; gives a single line-feed character, and Tab; in the 'T' table gives a tab. Both
        // values are control characters, not visible symbols.
        h.Add("NewLine;", "\n");
        h.Add("Nfr;", "𝔑");
        h.Add("NoBreak;", "\u2060");
        h.Add("NonBreakingSpace;", "\u00A0");
        h.Add("Nopf;", "ℕ");
        h.Add("Not;", "⫬");
        h.Add("NotCongruent;", "≢");
        h.Add("NotCupCap;", "≭");
        h.Add("NotDoubleVerticalBar;", "∦");
        h.Add("NotElement;", "∉");
        h.Add("NotEqual;", "≠");
        // Many Not* values are two code points: a base symbol followed by the combining long
        // solidus overlay U+0338. Their strings have Length 2 even though they display as one
        // negated symbol.
        h.Add("NotEqualTilde;", "≂̸");
        h.Add("NotExists;", "∄");
        h.Add("NotGreater;", "≯");
        h.Add("NotGreaterEqual;", "≱");
        h.Add("NotGreaterFullEqual;", "≧̸");
        h.Add("NotGreaterGreater;", "≫̸");
        h.Add("NotGreaterLess;", "≹");
        h.Add("NotGreaterSlantEqual;", "⩾̸");
        h.Add("NotGreaterTilde;", "≵");
        h.Add("NotHumpDownHump;", "≎̸");
        h.Add("NotHumpEqual;", "≏̸");
        h.Add("NotLeftTriangle;", "⋪");
        h.Add("NotLeftTriangleBar;", "⧏̸");
        h.Add("NotLeftTriangleEqual;", "⋬");
        h.Add("NotLess;", "≮");
        h.Add("NotLessEqual;", "≰");
        h.Add("NotLessGreater;", "≸");
        h.Add("NotLessLess;", "≪̸");
        h.Add("NotLessSlantEqual;", "⩽̸");
        h.Add("NotLessTilde;", "≴");
        h.Add("NotNestedGreaterGreater;", "⪢̸");
        h.Add("NotNestedLessLess;", "⪡̸");
        h.Add("NotPrecedes;", "⊀");
        h.Add("NotPrecedesEqual;", "⪯̸");
        h.Add("NotPrecedesSlantEqual;", "⋠");
        h.Add("NotReverseElement;", "∌");
        h.Add("NotRightTriangle;", "⋫");
        h.Add("NotRightTriangleBar;", "⧐̸");
        h.Add("NotRightTriangleEqual;", "⋭");
        h.Add("NotSquareSubset;", "⊏̸");
        h.Add("NotSquareSubsetEqual;", "⋢");
        h.Add("NotSquareSuperset;", "⊐̸");
        h.Add("NotSquareSupersetEqual;", "⋣");
        // NotSubset; and NotSuperset; use a different overlay, the combining long vertical line
        // U+20D2, placed after the base symbol. nsubset; and vnsub; in the lower-case tables carry
        // the same value as NotSubset;.
        h.Add("NotSubset;", "⊂⃒");
        h.Add("NotSubsetEqual;", "⊈");
        h.Add("NotSucceeds;", "⊁");
        h.Add("NotSucceedsEqual;", "⪰̸");
        h.Add("NotSucceedsSlantEqual;", "⋡");
        h.Add("NotSucceedsTilde;", "≿̸");
        h.Add("NotSuperset;", "⊃⃒");
        h.Add("NotSupersetEqual;", "⊉");
        h.Add("NotTilde;", "≁");
        h.Add("NotTildeEqual;", "≄");
        h.Add("NotTildeFullEqual;", "≇");
        h.Add("NotTildeTilde;", "≉");
        h.Add("NotVerticalBar;", "∤");
        h.Add("Nscr;", "𝒩");
        h.Add("Ntilde", "Ñ");
        h.Add("Ntilde;", "Ñ");
        h.Add("Nu;", "Ν");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'O' table, stored in slot 14.
    /// </summary>
    private static HtmlEntityTable BuildCharsForO()
    {
        // 29 entries. Oacute, Ocirc, Ograve, Oslash, Otilde and Ouml have bare forms in addition
        // to their semicolon forms.
        HtmlEntityTable h = new HtmlEntityTable(29);

        h.Add("OElig;", "Œ");
        h.Add("Oacute", "Ó");
        h.Add("Oacute;", "Ó");
        h.Add("Ocirc", "Ô");
        h.Add("Ocirc;", "Ô");
        h.Add("Ocy;", "О");
        h.Add("Odblac;", "Ő");
        h.Add("Ofr;", "𝔒");
        h.Add("Ograve", "Ò");
        h.Add("Ograve;", "Ò");
        h.Add("Omacr;", "Ō");
        h.Add("Omega;", "Ω");
        h.Add("Omicron;", "Ο");
        h.Add("Oopf;", "𝕆");
        h.Add("OpenCurlyDoubleQuote;", "“");
        h.Add("OpenCurlyQuote;", "‘");
        h.Add("Or;", "⩔");
        h.Add("Oscr;", "𝒪");
        h.Add("Oslash", "Ø");
        h.Add("Oslash;", "Ø");
        h.Add("Otilde", "Õ");
        h.Add("Otilde;", "Õ");
        h.Add("Otimes;", "⨷");
        h.Add("Ouml", "Ö");
        h.Add("Ouml;", "Ö");
        h.Add("OverBar;", "‾");
        h.Add("OverBrace;", "⏞");
        h.Add("OverBracket;", "⎴");
        h.Add("OverParenthesis;", "⏜");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'P' table, stored in slot 15.
    /// </summary>
    private static HtmlEntityTable BuildCharsForP()
    {
        // 19 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(19);
        h.Add("PartialD;", "∂");
        h.Add("Pcy;", "П");
        h.Add("Pfr;", "𝔓");
        h.Add("Phi;", "Φ");
        h.Add("Pi;", "Π");
        h.Add("PlusMinus;", "±");
        h.Add("Poincareplane;", "ℌ");
        h.Add("Popf;", "ℙ");
        h.Add("Pr;", "⪻");
        h.Add("Precedes;", "≺");
        h.Add("PrecedesEqual;", "⪯");
        h.Add("PrecedesSlantEqual;", "≼");
        h.Add("PrecedesTilde;", "≾");
        // Prime; gives a double prime, while prime; in the 'p' table gives a single prime. The
        // case of the first letter is the only difference, and that alone decides which table is
        // searched.
        h.Add("Prime;", "″");
        h.Add("Product;", "∏");
        h.Add("Proportion;", "∷");
        h.Add("Proportional;", "∝");
        h.Add("Pscr;", "𝒫");
        h.Add("Psi;", "Ψ");
        return h;
    }

    /// <summary>
    /// Builds the upper-case 'Q' table, stored in slot 16.
    /// </summary>
    private static HtmlEntityTable BuildCharsForQ()
    {
        // 5 entries. QUOT and QUOT; both give a double quote, which the C# literal writes as an
        // escaped "\"".
        HtmlEntityTable h = new HtmlEntityTable(5);

        h.Add("QUOT", "\"");
        h.Add("QUOT;", "\"");
        h.Add("Qfr;", "𝔔");
        h.Add("Qopf;", "ℚ");
        h.Add("Qscr;", "𝒬");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'R' table, stored in slot 17.
    /// </summary>
    private static HtmlEntityTable BuildCharsForR()
    {
        // 45 entries. REG is the only bare name here.
        HtmlEntityTable h = new HtmlEntityTable(45);

        h.Add("RBarr;", "⤐");
        h.Add("REG", "®");
        h.Add("REG;", "®");
        h.Add("Racute;", "Ŕ");
        // Rang; maps to a double angle bracket and rang; in the 'r' table to a single one. The
        // upper- and lower-case tables hold independent entries even when the names match apart
        // from case.
        h.Add("Rang;", "⟫");
        h.Add("Rarr;", "↠");
        h.Add("Rarrtl;", "⤖");
        h.Add("Rcaron;", "Ř");
        h.Add("Rcedil;", "Ŗ");
        h.Add("Rcy;", "Р");
        h.Add("Re;", "ℜ");
        h.Add("ReverseElement;", "∋");
        h.Add("ReverseEquilibrium;", "⇋");
        h.Add("ReverseUpEquilibrium;", "⥯");
        h.Add("Rfr;", "ℜ");
        h.Add("Rho;", "Ρ");
        h.Add("RightAngleBracket;", "⟩");
        h.Add("RightArrow;", "→");
        h.Add("RightArrowBar;", "⇥");
        h.Add("RightArrowLeftArrow;", "⇄");
        h.Add("RightCeiling;", "⌉");
        h.Add("RightDoubleBracket;", "⟧");
        h.Add("RightDownTeeVector;", "⥝");
        h.Add("RightDownVector;", "⇂");
        h.Add("RightDownVectorBar;", "⥕");
        h.Add("RightFloor;", "⌋");
        h.Add("RightTee;", "⊢");
        h.Add("RightTeeArrow;", "↦");
        h.Add("RightTeeVector;", "⥛");
        h.Add("RightTriangle;", "⊳");
        h.Add("RightTriangleBar;", "⧐");
        h.Add("RightTriangleEqual;", "⊵");
        h.Add("RightUpDownVector;", "⥏");
        h.Add("RightUpTeeVector;", "⥜");
        h.Add("RightUpVector;", "↾");
        h.Add("RightUpVectorBar;", "⥔");
        h.Add("RightVector;", "⇀");
        h.Add("RightVectorBar;", "⥓");
        h.Add("Rightarrow;", "⇒");
        h.Add("Ropf;", "ℝ");
        h.Add("RoundImplies;", "⥰");
        h.Add("Rrightarrow;", "⇛");
        h.Add("Rscr;", "ℛ");
        h.Add("Rsh;", "↱");
        h.Add("RuleDelayed;", "⧴");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'S' table, stored in slot 18.
    /// </summary>
    private static HtmlEntityTable BuildCharsForS()
    {
        // 40 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(40);

        h.Add("SHCHcy;", "Щ");
        h.Add("SHcy;", "Ш");
        h.Add("SOFTcy;", "Ь");
        h.Add("Sacute;", "Ś");
        h.Add("Sc;", "⪼");
        h.Add("Scaron;", "Š");
        h.Add("Scedil;", "Ş");
        h.Add("Scirc;", "Ŝ");
        h.Add("Scy;", "С");
        h.Add("Sfr;", "𝔖");
        h.Add("ShortDownArrow;", "↓");
        h.Add("ShortLeftArrow;", "←");
        h.Add("ShortRightArrow;", "→");
        h.Add("ShortUpArrow;", "↑");
        h.Add("Sigma;", "Σ");
        h.Add("SmallCircle;", "∘");
        h.Add("Sopf;", "𝕊");
        h.Add("Sqrt;", "√");
        h.Add("Square;", "□");
        h.Add("SquareIntersection;", "⊓");
        h.Add("SquareSubset;", "⊏");
        h.Add("SquareSubsetEqual;", "⊑");
        h.Add("SquareSuperset;", "⊐");
        h.Add("SquareSupersetEqual;", "⊒");
        h.Add("SquareUnion;", "⊔");
        h.Add("Sscr;", "𝒮");
        h.Add("Star;", "⋆");
        // Sub; and Subset; map to the same symbol, and so do Sup; and Supset;. Several keys per
        // value is common in this data.
        h.Add("Sub;", "⋐");
        h.Add("Subset;", "⋐");
        h.Add("SubsetEqual;", "⊆");
        h.Add("Succeeds;", "≻");
        h.Add("SucceedsEqual;", "⪰");
        h.Add("SucceedsSlantEqual;", "≽");
        h.Add("SucceedsTilde;", "≿");
        h.Add("SuchThat;", "∋");
        h.Add("Sum;", "∑");
        h.Add("Sup;", "⋑");
        h.Add("Superset;", "⊃");
        h.Add("SupersetEqual;", "⊇");
        h.Add("Supset;", "⋑");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'T' table, stored in slot 19.
    /// </summary>
    private static HtmlEntityTable BuildCharsForT()
    {
        // 23 entries. THORN is the only bare name.
        HtmlEntityTable h = new HtmlEntityTable(23);

        h.Add("THORN", "Þ");
        h.Add("THORN;", "Þ");
        h.Add("TRADE;", "™");
        h.Add("TSHcy;", "Ћ");
        h.Add("TScy;", "Ц");
        h.Add("Tab;", "\t");
        h.Add("Tau;", "Τ");
        h.Add("Tcaron;", "Ť");
        h.Add("Tcedil;", "Ţ");
        h.Add("Tcy;", "Т");
        h.Add("Tfr;", "𝔗");
        h.Add("Therefore;", "∴");
        h.Add("Theta;", "Θ");
        // ThickSpace; gives two space characters, U+205F followed by U+200A, so its value is two
        // code points rather than one.
        h.Add("ThickSpace;", "\u205F\u200A");
        h.Add("ThinSpace;", "\u2009");
        h.Add("Tilde;", "∼");
        h.Add("TildeEqual;", "≃");
        h.Add("TildeFullEqual;", "≅");
        h.Add("TildeTilde;", "≈");
        h.Add("Topf;", "𝕋");
        h.Add("TripleDot;", "⃛");
        h.Add("Tscr;", "𝒯");
        h.Add("Tstrok;", "Ŧ");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'U' table, stored in slot 20.
    /// </summary>
    private static HtmlEntityTable BuildCharsForU()
    {
        // 40 entries. Uacute, Ucirc, Ugrave and Uuml have bare forms.
        HtmlEntityTable h = new HtmlEntityTable(40);

        h.Add("Uacute", "Ú");
        h.Add("Uacute;", "Ú");
        h.Add("Uarr;", "↟");
        h.Add("Uarrocir;", "⥉");
        h.Add("Ubrcy;", "Ў");
        h.Add("Ubreve;", "Ŭ");
        h.Add("Ucirc", "Û");
        h.Add("Ucirc;", "Û");
        h.Add("Ucy;", "У");
        h.Add("Udblac;", "Ű");
        h.Add("Ufr;", "𝔘");
        h.Add("Ugrave", "Ù");
        h.Add("Ugrave;", "Ù");
        h.Add("Umacr;", "Ū");
        // UnderBar; gives a plain '_', the same as lowbar; in the 'l' table.
        h.Add("UnderBar;", "_");
        h.Add("UnderBrace;", "⏟");
        h.Add("UnderBracket;", "⎵");
        h.Add("UnderParenthesis;", "⏝");
        h.Add("Union;", "⋃");
        h.Add("UnionPlus;", "⊎");
        h.Add("Uogon;", "Ų");
        h.Add("Uopf;", "𝕌");
        h.Add("UpArrow;", "↑");
        h.Add("UpArrowBar;", "⤒");
        h.Add("UpArrowDownArrow;", "⇅");
        h.Add("UpDownArrow;", "↕");
        h.Add("UpEquilibrium;", "⥮");
        h.Add("UpTee;", "⊥");
        h.Add("UpTeeArrow;", "↥");
        h.Add("Uparrow;", "⇑");
        h.Add("Updownarrow;", "⇕");
        h.Add("UpperLeftArrow;", "↖");
        h.Add("UpperRightArrow;", "↗");
        h.Add("Upsi;", "ϒ");
        h.Add("Upsilon;", "Υ");
        h.Add("Uring;", "Ů");
        h.Add("Uscr;", "𝒰");
        h.Add("Utilde;", "Ũ");
        h.Add("Uuml", "Ü");
        h.Add("Uuml;", "Ü");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'V' table, stored in slot 21.
    /// </summary>
    private static HtmlEntityTable BuildCharsForV()
    {
        // 17 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(17);

        h.Add("VDash;", "⊫");
        h.Add("Vbar;", "⫫");
        h.Add("Vcy;", "В");
        h.Add("Vdash;", "⊩");
        h.Add("Vdashl;", "⫦");
        h.Add("Vee;", "⋁");
        h.Add("Verbar;", "‖");
        h.Add("Vert;", "‖");
        h.Add("VerticalBar;", "∣");
        // VerticalLine; gives ASCII '|', while VerticalBar; and Verbar; give other bar symbols.
        h.Add("VerticalLine;", "|");
        h.Add("VerticalSeparator;", "❘");
        h.Add("VerticalTilde;", "≀");
        // VeryThinSpace; gives U+200A, the same character as hairsp; in the 'h' table.
        h.Add("VeryThinSpace;", "\u200A");
        h.Add("Vfr;", "𝔙");
        h.Add("Vopf;", "𝕍");
        h.Add("Vscr;", "𝒱");
        h.Add("Vvdash;", "⊪");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'W' table, stored in slot 22.
    /// </summary>
    private static HtmlEntityTable BuildCharsForW()
    {
        // 5 entries. Every value except Wcirc; and Wedge; is a surrogate pair.
        HtmlEntityTable h = new HtmlEntityTable(5);

        h.Add("Wcirc;", "Ŵ");
        h.Add("Wedge;", "⋀");
        h.Add("Wfr;", "𝔚");
        h.Add("Wopf;", "𝕎");
        h.Add("Wscr;", "𝒲");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'X' table, stored in slot 23.
    /// </summary>
    private static HtmlEntityTable BuildCharsForX()
    {
        // 4 entries, the smallest table in the lookup. Xi; is the only entry here whose value fits
        // in one UTF-16 unit; the other three are surrogate pairs.
        HtmlEntityTable h = new HtmlEntityTable(4);

        h.Add("Xfr;", "𝔛");
        h.Add("Xi;", "Ξ");
        h.Add("Xopf;", "𝕏");
        h.Add("Xscr;", "𝒳");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'Y' table, stored in slot 24.
    /// </summary>
    private static HtmlEntityTable BuildCharsForY()
    {
        // 11 entries. Yacute has a bare form, but Yuml; exists only with its semicolon, unlike
        // yuml in the 'y' table.
        HtmlEntityTable h = new HtmlEntityTable(11);

        h.Add("YAcy;", "Я");
        h.Add("YIcy;", "Ї");
        h.Add("YUcy;", "Ю");
        h.Add("Yacute", "Ý");
        h.Add("Yacute;", "Ý");
        h.Add("Ycirc;", "Ŷ");
        h.Add("Ycy;", "Ы");
        h.Add("Yfr;", "𝔜");
        h.Add("Yopf;", "𝕐");
        h.Add("Yscr;", "𝒴");
        h.Add("Yuml;", "Ÿ");

        return h;
    }

    /// <summary>
    /// Builds the upper-case 'Z' table, stored in slot 25, the last upper-case slot.
    /// </summary>
    private static HtmlEntityTable BuildCharsForZ()
    {
        // 10 entries. Zfr; and Zopf; are single-unit Letterlike Symbols characters, while Zscr; is
        // a surrogate pair.
        HtmlEntityTable h = new HtmlEntityTable(10);

        h.Add("ZHcy;", "Ж");
        h.Add("Zacute;", "Ź");
        h.Add("Zcaron;", "Ž");
        h.Add("Zcy;", "З");
        h.Add("Zdot;", "Ż");
        h.Add("ZeroWidthSpace;", "\u200B");
        h.Add("Zeta;", "Ζ");
        h.Add("Zfr;", "ℨ");
        h.Add("Zopf;", "ℤ");
        h.Add("Zscr;", "𝒵");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'a' table, stored in slot 26, the first slot after the upper-case
    /// block.
    /// </summary>
    private static HtmlEntityTable BuildCharsFora()
    {
        // 69 entries. The bare names are aacute, acirc, acute, aelig, agrave, amp, aring, atilde
        // and auml, each next to its semicolon twin with the same value.
        HtmlEntityTable h = new HtmlEntityTable(69);

        h.Add("aacute", "á");
        h.Add("aacute;", "á");
        h.Add("abreve;", "ă");
        h.Add("ac;", "∾");
        // acE; is a base symbol followed by a combining mark below, so its value is two code
        // points.
        h.Add("acE;", "∾̳");
        h.Add("acd;", "∿");
        h.Add("acirc", "â");
        h.Add("acirc;", "â");
        h.Add("acute", "´");
        h.Add("acute;", "´");
        h.Add("acy;", "а");
        h.Add("aelig", "æ");
        h.Add("aelig;", "æ");
        h.Add("af;", "\u2061");
        h.Add("afr;", "𝔞");
        h.Add("agrave", "à");
        h.Add("agrave;", "à");
        h.Add("alefsym;", "ℵ");
        h.Add("aleph;", "ℵ");
        h.Add("alpha;", "α");
        h.Add("amacr;", "ā");
        h.Add("amalg;", "⨿");
        // amp and amp; both give '&', so the name written without its semicolon also has a key.
        h.Add("amp", "&");
        h.Add("amp;", "&");
        h.Add("and;", "∧");
        h.Add("andand;", "⩕");
        h.Add("andd;", "⩜");
        h.Add("andslope;", "⩘");
        h.Add("andv;", "⩚");
        h.Add("ang;", "∠");
        h.Add("ange;", "⦤");
        h.Add("angle;", "∠");
        h.Add("angmsd;", "∡");
        h.Add("angmsdaa;", "⦨");
        h.Add("angmsdab;", "⦩");
        h.Add("angmsdac;", "⦪");
        h.Add("angmsdad;", "⦫");
        h.Add("angmsdae;", "⦬");
        h.Add("angmsdaf;", "⦭");
        h.Add("angmsdag;", "⦮");
        h.Add("angmsdah;", "⦯");
        h.Add("angrt;", "∟");
        h.Add("angrtvb;", "⊾");
        h.Add("angrtvbd;", "⦝");
        h.Add("angsph;", "∢");
        h.Add("angst;", "Å");
        h.Add("angzarr;", "⍼");
        h.Add("aogon;", "ą");
        h.Add("aopf;", "𝕒");
        h.Add("ap;", "≈");
        h.Add("apE;", "⩰");
        h.Add("apacir;", "⩯");
        h.Add("ape;", "≊");
        h.Add("apid;", "≋");
        // apos; gives an ASCII apostrophe. There is no bare apos key in this table.
        h.Add("apos;", "'");
        h.Add("approx;", "≈");
        h.Add("approxeq;", "≊");
        h.Add("aring", "å");
        h.Add("aring;", "å");
        h.Add("ascr;", "𝒶");
        h.Add("ast;", "*");
        h.Add("asymp;", "≈");
        h.Add("asympeq;", "≍");
        h.Add("atilde", "ã");
        h.Add("atilde;", "ã");
        h.Add("auml", "ä");
        h.Add("auml;", "ä");
        h.Add("awconint;", "∳");
        h.Add("awint;", "⨑");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'b' table, stored in slot 27.
    /// </summary>
    private static HtmlEntityTable BuildCharsForb()
    {
        // 116 entries. brvbar is the only bare name.
        HtmlEntityTable h = new HtmlEntityTable(116);

        h.Add("bNot;", "⫭");
        h.Add("backcong;", "≌");
        h.Add("backepsilon;", "϶");
        h.Add("backprime;", "‵");
        h.Add("backsim;", "∽");
        h.Add("backsimeq;", "⋍");
        h.Add("barvee;", "⊽");
        h.Add("barwed;", "⌅");
        h.Add("barwedge;", "⌅");
        h.Add("bbrk;", "⎵");
        h.Add("bbrktbrk;", "⎶");
        h.Add("bcong;", "≌");
        h.Add("bcy;", "б");
        h.Add("bdquo;", "„");
        h.Add("becaus;", "∵");
        h.Add("because;", "∵");
        h.Add("bemptyv;", "⦰");
        h.Add("bepsi;", "϶");
        h.Add("bernou;", "ℬ");
        h.Add("beta;", "β");
        h.Add("beth;", "ℶ");
        h.Add("between;", "≬");
        h.Add("bfr;", "𝔟");
        h.Add("bigcap;", "⋂");
        h.Add("bigcirc;", "◯");
        h.Add("bigcup;", "⋃");
        h.Add("bigodot;", "⨀");
        h.Add("bigoplus;", "⨁");
        h.Add("bigotimes;", "⨂");
        h.Add("bigsqcup;", "⨆");
        h.Add("bigstar;", "★");
        h.Add("bigtriangledown;", "▽");
        h.Add("bigtriangleup;", "△");
        h.Add("biguplus;", "⨄");
        h.Add("bigvee;", "⋁");
        h.Add("bigwedge;", "⋀");
        h.Add("bkarow;", "⤍");
        h.Add("blacklozenge;", "⧫");
        h.Add("blacksquare;", "▪");
        h.Add("blacktriangle;", "▴");
        h.Add("blacktriangledown;", "▾");
        h.Add("blacktriangleleft;", "◂");
        h.Add("blacktriangleright;", "▸");
        h.Add("blank;", "␣");
        h.Add("blk12;", "▒");
        h.Add("blk14;", "░");
        h.Add("blk34;", "▓");
        h.Add("block;", "█");
        // bne; and bnequiv; add the combining reverse solidus overlay U+20E5 after a base symbol,
        // which gives values of two code points.
        h.Add("bne;", "=⃥");
        h.Add("bnequiv;", "≡⃥");
        h.Add("bnot;", "⌐");
        h.Add("bopf;", "𝕓");
        h.Add("bot;", "⊥");
        h.Add("bottom;", "⊥");
        h.Add("bowtie;", "⋈");
        // Many box-drawing keys differ only in letter case, for example boxDL;, boxDl;, boxdL; and
        // boxdl;, and each maps to a different box-drawing character. Folding case anywhere in a
        // key would merge distinct entries.
        h.Add("boxDL;", "╗");
        h.Add("boxDR;", "╔");
        h.Add("boxDl;", "╖");
        h.Add("boxDr;", "╓");
        h.Add("boxH;", "═");
        h.Add("boxHD;", "╦");
        h.Add("boxHU;", "╩");
        h.Add("boxHd;", "╤");
        h.Add("boxHu;", "╧");
        h.Add("boxUL;", "╝");
        h.Add("boxUR;", "╚");
        h.Add("boxUl;", "╜");
        h.Add("boxUr;", "╙");
        h.Add("boxV;", "║");
        h.Add("boxVH;", "╬");
        h.Add("boxVL;", "╣");
        h.Add("boxVR;", "╠");
        h.Add("boxVh;", "╫");
        h.Add("boxVl;", "╢");
        h.Add("boxVr;", "╟");
        h.Add("boxbox;", "⧉");
        h.Add("boxdL;", "╕");
        h.Add("boxdR;", "╒");
        h.Add("boxdl;", "┐");
        h.Add("boxdr;", "┌");
        h.Add("boxh;", "─");
        h.Add("boxhD;", "╥");
        h.Add("boxhU;", "╨");
        h.Add("boxhd;", "┬");
        h.Add("boxhu;", "┴");
        h.Add("boxminus;", "⊟");
        h.Add("boxplus;", "⊞");
        h.Add("boxtimes;", "⊠");
        h.Add("boxuL;", "╛");
        h.Add("boxuR;", "╘");
        h.Add("boxul;", "┘");
        h.Add("boxur;", "└");
        h.Add("boxv;", "│");
        h.Add("boxvH;", "╪");
        h.Add("boxvL;", "╡");
        h.Add("boxvR;", "╞");
        h.Add("boxvh;", "┼");
        h.Add("boxvl;", "┤");
        h.Add("boxvr;", "├");
        h.Add("bprime;", "‵");
        h.Add("breve;", "˘");
        h.Add("brvbar", "¦");
        h.Add("brvbar;", "¦");
        h.Add("bscr;", "𝒷");
        h.Add("bsemi;", "⁏");
        h.Add("bsim;", "∽");
        h.Add("bsime;", "⋍");
        // bsol; gives a single backslash, which the C# literal writes as "\\".
        h.Add("bsol;", "\\");
        h.Add("bsolb;", "⧅");
        h.Add("bsolhsub;", "⟈");
        h.Add("bull;", "•");
        h.Add("bullet;", "•");
        h.Add("bump;", "≎");
        h.Add("bumpE;", "⪮");
        h.Add("bumpe;", "≏");
        h.Add("bumpeq;", "≏");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'c' table, stored in slot 28.
    /// </summary>
    private static HtmlEntityTable BuildCharsForc()
    {
        // 99 entries. The bare names are ccedil, cedil, cent, copy and curren.
        HtmlEntityTable h = new HtmlEntityTable(99);

        h.Add("cacute;", "ć");
        h.Add("cap;", "∩");
        h.Add("capand;", "⩄");
        h.Add("capbrcup;", "⩉");
        h.Add("capcap;", "⩋");
        h.Add("capcup;", "⩇");
        h.Add("capdot;", "⩀");
        // caps; and cups; add the variation selector U+FE00 after the base symbol, so each value
        // is two UTF-16 units.
        h.Add("caps;", "∩\uFE00");
        h.Add("caret;", "⁁");
        h.Add("caron;", "ˇ");
        h.Add("ccaps;", "⩍");
        h.Add("ccaron;", "č");
        h.Add("ccedil", "ç");
        h.Add("ccedil;", "ç");
        h.Add("ccirc;", "ĉ");
        h.Add("ccups;", "⩌");
        h.Add("ccupssm;", "⩐");
        h.Add("cdot;", "ċ");
        h.Add("cedil", "¸");
        h.Add("cedil;", "¸");
        h.Add("cemptyv;", "⦲");
        h.Add("cent", "¢");
        h.Add("cent;", "¢");
        h.Add("centerdot;", "·");
        h.Add("cfr;", "𝔠");
        h.Add("chcy;", "ч");
        h.Add("check;", "✓");
        h.Add("checkmark;", "✓");
        h.Add("chi;", "χ");
        h.Add("cir;", "○");
        h.Add("cirE;", "⧃");
        h.Add("circ;", "ˆ");
        h.Add("circeq;", "≗");
        h.Add("circlearrowleft;", "↺");
        h.Add("circlearrowright;", "↻");
        h.Add("circledR;", "®");
        h.Add("circledS;", "Ⓢ");
        h.Add("circledast;", "⊛");
        h.Add("circledcirc;", "⊚");
        h.Add("circleddash;", "⊝");
        h.Add("cire;", "≗");
        h.Add("cirfnint;", "⨐");
        h.Add("cirmid;", "⫯");
        h.Add("cirscir;", "⧂");
        h.Add("clubs;", "♣");
        h.Add("clubsuit;", "♣");
        // colon;, comma; and commat; map to plain ASCII punctuation.
        h.Add("colon;", ":");
        h.Add("colone;", "≔");
        h.Add("coloneq;", "≔");
        h.Add("comma;", ",");
        h.Add("commat;", "@");
        h.Add("comp;", "∁");
        h.Add("compfn;", "∘");
        h.Add("complement;", "∁");
        h.Add("complexes;", "ℂ");
        h.Add("cong;", "≅");
        h.Add("congdot;", "⩭");
        h.Add("conint;", "∮");
        h.Add("copf;", "𝕔");
        h.Add("coprod;", "∐");
        h.Add("copy", "©");
        h.Add("copy;", "©");
        h.Add("copysr;", "℗");
        h.Add("crarr;", "↵");
        h.Add("cross;", "✗");
        h.Add("cscr;", "𝒸");
        h.Add("csub;", "⫏");
        h.Add("csube;", "⫑");
        h.Add("csup;", "⫐");
        h.Add("csupe;", "⫒");
        h.Add("ctdot;", "⋯");
        h.Add("cudarrl;", "⤸");
        h.Add("cudarrr;", "⤵");
        h.Add("cuepr;", "⋞");
        h.Add("cuesc;", "⋟");
        h.Add("cularr;", "↶");
        h.Add("cularrp;", "⤽");
        h.Add("cup;", "∪");
        h.Add("cupbrcap;", "⩈");
        h.Add("cupcap;", "⩆");
        h.Add("cupcup;", "⩊");
        h.Add("cupdot;", "⊍");
        h.Add("cupor;", "⩅");
        h.Add("cups;", "∪\uFE00");
        h.Add("curarr;", "↷");
        h.Add("curarrm;", "⤼");
        h.Add("curlyeqprec;", "⋞");
        h.Add("curlyeqsucc;", "⋟");
        h.Add("curlyvee;", "⋎");
        h.Add("curlywedge;", "⋏");
        h.Add("curren", "¤");
        h.Add("curren;", "¤");
        h.Add("curvearrowleft;", "↶");
        h.Add("curvearrowright;", "↷");
        h.Add("cuvee;", "⋎");
        h.Add("cuwed;", "⋏");
        h.Add("cwconint;", "∲");
        h.Add("cwint;", "∱");
        h.Add("cylcty;", "⌭");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'd' table, stored in slot 29.
    /// </summary>
    private static HtmlEntityTable BuildCharsFord()
    {
        // 66 entries. deg and divide are the only bare names.
        HtmlEntityTable h = new HtmlEntityTable(66);

        h.Add("dArr;", "⇓");
        h.Add("dHar;", "⥥");
        h.Add("dagger;", "†");
        h.Add("daleth;", "ℸ");
        h.Add("darr;", "↓");
        h.Add("dash;", "‐");
        h.Add("dashv;", "⊣");
        h.Add("dbkarow;", "⤏");
        h.Add("dblac;", "˝");
        h.Add("dcaron;", "ď");
        h.Add("dcy;", "д");
        h.Add("dd;", "ⅆ");
        h.Add("ddagger;", "‡");
        h.Add("ddarr;", "⇊");
        h.Add("ddotseq;", "⩷");
        h.Add("deg", "°");
        h.Add("deg;", "°");
        h.Add("delta;", "δ");
        h.Add("demptyv;", "⦱");
        h.Add("dfisht;", "⥿");
        h.Add("dfr;", "𝔡");
        h.Add("dharl;", "⇃");
        h.Add("dharr;", "⇂");
        h.Add("diam;", "⋄");
        h.Add("diamond;", "⋄");
        h.Add("diamondsuit;", "♦");
        h.Add("diams;", "♦");
        h.Add("die;", "¨");
        h.Add("digamma;", "ϝ");
        h.Add("disin;", "⋲");
        // div; and divide; give the same sign, but only divide has a bare twin.
        h.Add("div;", "÷");
        h.Add("divide", "÷");
        h.Add("divide;", "÷");
        h.Add("divideontimes;", "⋇");
        h.Add("divonx;", "⋇");
        h.Add("djcy;", "ђ");
        h.Add("dlcorn;", "⌞");
        h.Add("dlcrop;", "⌍");
        h.Add("dollar;", "$");
        h.Add("dopf;", "𝕕");
        h.Add("dot;", "˙");
        h.Add("doteq;", "≐");
        h.Add("doteqdot;", "≑");
        h.Add("dotminus;", "∸");
        h.Add("dotplus;", "∔");
        h.Add("dotsquare;", "⊡");
        h.Add("doublebarwedge;", "⌆");
        h.Add("downarrow;", "↓");
        h.Add("downdownarrows;", "⇊");
        h.Add("downharpoonleft;", "⇃");
        h.Add("downharpoonright;", "⇂");
        h.Add("drbkarow;", "⤐");
        h.Add("drcorn;", "⌟");
        h.Add("drcrop;", "⌌");
        h.Add("dscr;", "𝒹");
        h.Add("dscy;", "ѕ");
        h.Add("dsol;", "⧶");
        h.Add("dstrok;", "đ");
        h.Add("dtdot;", "⋱");
        h.Add("dtri;", "▿");
        h.Add("dtrif;", "▾");
        h.Add("duarr;", "⇵");
        h.Add("duhar;", "⥯");
        h.Add("dwangle;", "⦦");
        h.Add("dzcy;", "џ");
        h.Add("dzigrarr;", "⟿");
        return h;
    }

    /// <summary>
    /// Builds the lower-case 'e' table, stored in slot 30.
    /// </summary>
    private static HtmlEntityTable BuildCharsFore()
    {
        // 67 entries. eacute, ecirc, egrave, eth and euml have bare forms.
        HtmlEntityTable h = new HtmlEntityTable(67);

        h.Add("eDDot;", "⩷");
        h.Add("eDot;", "≑");
        h.Add("eacute", "é");
        h.Add("eacute;", "é");
        h.Add("easter;", "⩮");
        h.Add("ecaron;", "ě");
        h.Add("ecir;", "≖");
        h.Add("ecirc", "ê");
        h.Add("ecirc;", "ê");
        h.Add("ecolon;", "≕");
        h.Add("ecy;", "э");
        h.Add("edot;", "ė");
        h.Add("ee;", "ⅇ");
        h.Add("efDot;", "≒");
        h.Add("efr;", "𝔢");
        h.Add("eg;", "⪚");
        h.Add("egrave", "è");
        h.Add("egrave;", "è");
        h.Add("egs;", "⪖");
        h.Add("egsdot;", "⪘");
        h.Add("el;", "⪙");
        h.Add("elinters;", "⏧");
        h.Add("ell;", "ℓ");
        h.Add("els;", "⪕");
        h.Add("elsdot;", "⪗");
        h.Add("emacr;", "ē");
        h.Add("empty;", "∅");
        h.Add("emptyset;", "∅");
        h.Add("emptyv;", "∅");
        // emsp13; and emsp14; come before emsp; because '1' (49) sorts ahead of ';' (59). Each of
        // the three gives a different fixed-width space, written as an escape.
        h.Add("emsp13;", "\u2004");
        h.Add("emsp14;", "\u2005");
        h.Add("emsp;", "\u2003");
        h.Add("eng;", "ŋ");
        h.Add("ensp;", "\u2002");
        h.Add("eogon;", "ę");
        h.Add("eopf;", "𝕖");
        h.Add("epar;", "⋕");
        h.Add("eparsl;", "⧣");
        h.Add("eplus;", "⩱");
        h.Add("epsi;", "ε");
        h.Add("epsilon;", "ε");
        h.Add("epsiv;", "ϵ");
        h.Add("eqcirc;", "≖");
        h.Add("eqcolon;", "≕");
        h.Add("eqsim;", "≂");
        h.Add("eqslantgtr;", "⪖");
        h.Add("eqslantless;", "⪕");
        h.Add("equals;", "=");
        h.Add("equest;", "≟");
        h.Add("equiv;", "≡");
        h.Add("equivDD;", "⩸");
        h.Add("eqvparsl;", "⧥");
        h.Add("erDot;", "≓");
        h.Add("erarr;", "⥱");
        h.Add("escr;", "ℯ");
        h.Add("esdot;", "≐");
        h.Add("esim;", "≂");
        h.Add("eta;", "η");
        h.Add("eth", "ð");
        h.Add("eth;", "ð");
        h.Add("euml", "ë");
        h.Add("euml;", "ë");
        h.Add("euro;", "€");
        h.Add("excl;", "!");
        h.Add("exist;", "∃");
        h.Add("expectation;", "ℰ");
        h.Add("exponentiale;", "ⅇ");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'f' table, stored in slot 31.
    /// </summary>
    private static HtmlEntityTable BuildCharsForf()
    {
        // 39 entries. Only frac12, frac14 and frac34 have bare twins; the other fractions exist
        // only with a semicolon.
        HtmlEntityTable h = new HtmlEntityTable(39);

        h.Add("fallingdotseq;", "≒");
        h.Add("fcy;", "ф");
        h.Add("female;", "♀");
        h.Add("ffilig;", "ﬃ");
        h.Add("fflig;", "ﬀ");
        h.Add("ffllig;", "ﬄ");
        h.Add("ffr;", "𝔣");
        h.Add("filig;", "ﬁ");
        // fjlig; gives two ordinary letters, 'f' followed by 'j', rather than a single ligature
        // character.
        h.Add("fjlig;", "fj");
        h.Add("flat;", "♭");
        h.Add("fllig;", "ﬂ");
        h.Add("fltns;", "▱");
        h.Add("fnof;", "ƒ");
        h.Add("fopf;", "𝕗");
        h.Add("forall;", "∀");
        h.Add("fork;", "⋔");
        h.Add("forkv;", "⫙");
        h.Add("fpartint;", "⨍");
        h.Add("frac12", "½");
        h.Add("frac12;", "½");
        h.Add("frac13;", "⅓");
        h.Add("frac14", "¼");
        h.Add("frac14;", "¼");
        h.Add("frac15;", "⅕");
        h.Add("frac16;", "⅙");
        h.Add("frac18;", "⅛");
        h.Add("frac23;", "⅔");
        h.Add("frac25;", "⅖");
        h.Add("frac34", "¾");
        h.Add("frac34;", "¾");
        h.Add("frac35;", "⅗");
        h.Add("frac38;", "⅜");
        h.Add("frac45;", "⅘");
        h.Add("frac56;", "⅚");
        h.Add("frac58;", "⅝");
        h.Add("frac78;", "⅞");
        h.Add("frasl;", "⁄");
        h.Add("frown;", "⌢");
        h.Add("fscr;", "𝒻");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'g' table, stored in slot 32.
    /// </summary>
    private static HtmlEntityTable BuildCharsForg()
    {
        // 60 entries. gt is the only bare name.
        HtmlEntityTable h = new HtmlEntityTable(60);

        h.Add("gE;", "≧");
        h.Add("gEl;", "⪌");
        h.Add("gacute;", "ǵ");
        h.Add("gamma;", "γ");
        h.Add("gammad;", "ϝ");
        h.Add("gap;", "⪆");
        h.Add("gbreve;", "ğ");
        h.Add("gcirc;", "ĝ");
        h.Add("gcy;", "г");
        h.Add("gdot;", "ġ");
        h.Add("ge;", "≥");
        h.Add("gel;", "⋛");
        h.Add("geq;", "≥");
        h.Add("geqq;", "≧");
        h.Add("geqslant;", "⩾");
        h.Add("ges;", "⩾");
        h.Add("gescc;", "⪩");
        h.Add("gesdot;", "⪀");
        h.Add("gesdoto;", "⪂");
        h.Add("gesdotol;", "⪄");
        // gesl;, gvertneqq; and gvnE; add the variation selector U+FE00 after a base symbol. The
        // last two keys share one value.
        h.Add("gesl;", "⋛\uFE00");
        h.Add("gesles;", "⪔");
        h.Add("gfr;", "𝔤");
        h.Add("gg;", "≫");
        h.Add("ggg;", "⋙");
        h.Add("gimel;", "ℷ");
        h.Add("gjcy;", "ѓ");
        h.Add("gl;", "≷");
        h.Add("glE;", "⪒");
        h.Add("gla;", "⪥");
        h.Add("glj;", "⪤");
        h.Add("gnE;", "≩");
        h.Add("gnap;", "⪊");
        h.Add("gnapprox;", "⪊");
        h.Add("gne;", "⪈");
        h.Add("gneq;", "⪈");
        h.Add("gneqq;", "≩");
        h.Add("gnsim;", "⋧");
        h.Add("gopf;", "𝕘");
        h.Add("grave;", "`");
        h.Add("gscr;", "ℊ");
        h.Add("gsim;", "≳");
        h.Add("gsime;", "⪎");
        h.Add("gsiml;", "⪐");
        h.Add("gt", ">");
        h.Add("gt;", ">");
        h.Add("gtcc;", "⪧");
        h.Add("gtcir;", "⩺");
        h.Add("gtdot;", "⋗");
        h.Add("gtlPar;", "⦕");
        h.Add("gtquest;", "⩼");
        h.Add("gtrapprox;", "⪆");
        h.Add("gtrarr;", "⥸");
        h.Add("gtrdot;", "⋗");
        h.Add("gtreqless;", "⋛");
        h.Add("gtreqqless;", "⪌");
        h.Add("gtrless;", "≷");
        h.Add("gtrsim;", "≳");
        h.Add("gvertneqq;", "≩\uFE00");
        h.Add("gvnE;", "≩\uFE00");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'h' table, stored in slot 33.
    /// </summary>
    private static HtmlEntityTable BuildCharsForh()
    {
        // 28 entries, none without a semicolon.
        HtmlEntityTable h = new HtmlEntityTable(28);

        h.Add("hArr;", "⇔");
        // hairsp; gives U+200A as an escape, the same character as VeryThinSpace;.
        h.Add("hairsp;", "\u200A");
        h.Add("half;", "½");
        h.Add("hamilt;", "ℋ");
        h.Add("hardcy;", "ъ");
        h.Add("harr;", "↔");
        h.Add("harrcir;", "⥈");
        h.Add("harrw;", "↭");
        h.Add("hbar;", "ℏ");
        h.Add("hcirc;", "ĥ");
        h.Add("hearts;", "♥");
        h.Add("heartsuit;", "♥");
        h.Add("hellip;", "…");
        h.Add("hercon;", "⊹");
        h.Add("hfr;", "𝔥");
        h.Add("hksearow;", "⤥");
        h.Add("hkswarow;", "⤦");
        h.Add("hoarr;", "⇿");
        h.Add("homtht;", "∻");
        h.Add("hookleftarrow;", "↩");
        h.Add("hookrightarrow;", "↪");
        h.Add("hopf;", "𝕙");
        h.Add("horbar;", "―");
        h.Add("hscr;", "𝒽");
        h.Add("hslash;", "ℏ");
        h.Add("hstrok;", "ħ");
        h.Add("hybull;", "⁃");
        h.Add("hyphen;", "‐");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'i' table, stored in slot 34.
    /// </summary>
    private static HtmlEntityTable BuildCharsFori()
    {
        // 56 entries. The bare names are iacute, icirc, iexcl, igrave, iquest and iuml.
        HtmlEntityTable h = new HtmlEntityTable(56);

        h.Add("iacute", "í");
        h.Add("iacute;", "í");
        // ic; and it; are short keys that give the same invisible characters as InvisibleComma;
        // and InvisibleTimes;.
        h.Add("ic;", "\u2063");
        h.Add("icirc", "î");
        h.Add("icirc;", "î");
        h.Add("icy;", "и");
        h.Add("iecy;", "е");
        h.Add("iexcl", "¡");
        h.Add("iexcl;", "¡");
        h.Add("iff;", "⇔");
        h.Add("ifr;", "𝔦");
        h.Add("igrave", "ì");
        h.Add("igrave;", "ì");
        h.Add("ii;", "ⅈ");
        h.Add("iiiint;", "⨌");
        h.Add("iiint;", "∭");
        h.Add("iinfin;", "⧜");
        h.Add("iiota;", "℩");
        h.Add("ijlig;", "ĳ");
        h.Add("imacr;", "ī");
        h.Add("image;", "ℑ");
        h.Add("imagline;", "ℐ");
        h.Add("imagpart;", "ℑ");
        h.Add("imath;", "ı");
        h.Add("imof;", "⊷");
        h.Add("imped;", "Ƶ");
        h.Add("in;", "∈");
        h.Add("incare;", "℅");
        h.Add("infin;", "∞");
        h.Add("infintie;", "⧝");
        h.Add("inodot;", "ı");
        h.Add("int;", "∫");
        h.Add("intcal;", "⊺");
        h.Add("integers;", "ℤ");
        h.Add("intercal;", "⊺");
        h.Add("intlarhk;", "⨗");
        h.Add("intprod;", "⨼");
        h.Add("iocy;", "ё");
        h.Add("iogon;", "į");
        h.Add("iopf;", "𝕚");
        h.Add("iota;", "ι");
        h.Add("iprod;", "⨼");
        h.Add("iquest", "¿");
        h.Add("iquest;", "¿");
        h.Add("iscr;", "𝒾");
        h.Add("isin;", "∈");
        h.Add("isinE;", "⋹");
        h.Add("isindot;", "⋵");
        h.Add("isins;", "⋴");
        h.Add("isinsv;", "⋳");
        h.Add("isinv;", "∈");
        h.Add("it;", "\u2062");
        h.Add("itilde;", "ĩ");
        h.Add("iukcy;", "і");
        h.Add("iuml", "ï");
        h.Add("iuml;", "ï");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'j' table, stored in slot 35.
    /// </summary>
    private static HtmlEntityTable BuildCharsForj()
    {
        // 8 entries. jmath; is a single UTF-16 unit, while jfr;, jopf; and jscr; are surrogate
        // pairs.
        HtmlEntityTable h = new HtmlEntityTable(8);

        h.Add("jcirc;", "ĵ");
        h.Add("jcy;", "й");
        h.Add("jfr;", "𝔧");
        h.Add("jmath;", "ȷ");
        h.Add("jopf;", "𝕛");
        h.Add("jscr;", "𝒿");
        h.Add("jsercy;", "ј");
        h.Add("jukcy;", "є");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'k' table, stored in slot 36.
    /// </summary>
    private static HtmlEntityTable BuildCharsFork()
    {
        // 10 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(10);

        h.Add("kappa;", "κ");
        h.Add("kappav;", "ϰ");
        h.Add("kcedil;", "ķ");
        h.Add("kcy;", "к");
        h.Add("kfr;", "𝔨");
        h.Add("kgreen;", "ĸ");
        h.Add("khcy;", "х");
        h.Add("kjcy;", "ќ");
        h.Add("kopf;", "𝕜");
        h.Add("kscr;", "𝓀");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'l' table, stored in slot 37 ('l' is 108, and 108 - 97 + 26 = 37).
    /// </summary>
    private static HtmlEntityTable BuildCharsForl()
    {
        // 154 entries. Only the 'n' table (168) and the 's' table (158) are larger. laquo and lt
        // are the bare names.
        HtmlEntityTable h = new HtmlEntityTable(154);

        h.Add("lAarr;", "⇚");
        h.Add("lArr;", "⇐");
        h.Add("lAtail;", "⤛");
        h.Add("lBarr;", "⤎");
        h.Add("lE;", "≦");
        h.Add("lEg;", "⪋");
        h.Add("lHar;", "⥢");
        h.Add("lacute;", "ĺ");
        h.Add("laemptyv;", "⦴");
        h.Add("lagran;", "ℒ");
        h.Add("lambda;", "λ");
        h.Add("lang;", "⟨");
        h.Add("langd;", "⦑");
        h.Add("langle;", "⟨");
        h.Add("lap;", "⪅");
        h.Add("laquo", "«");
        h.Add("laquo;", "«");
        h.Add("larr;", "←");
        h.Add("larrb;", "⇤");
        h.Add("larrbfs;", "⤟");
        h.Add("larrfs;", "⤝");
        h.Add("larrhk;", "↩");
        h.Add("larrlp;", "↫");
        h.Add("larrpl;", "⤹");
        h.Add("larrsim;", "⥳");
        h.Add("larrtl;", "↢");
        h.Add("lat;", "⪫");
        h.Add("latail;", "⤙");
        h.Add("late;", "⪭");
        // lates;, lesg;, lvertneqq; and lvnE; add the variation selector U+FE00 after the base
        // symbol, so each value is two code points.
        h.Add("lates;", "⪭\uFE00");
        h.Add("lbarr;", "⤌");
        h.Add("lbbrk;", "❲");
        h.Add("lbrace;", "{");
        h.Add("lbrack;", "[");
        h.Add("lbrke;", "⦋");
        h.Add("lbrksld;", "⦏");
        h.Add("lbrkslu;", "⦍");
        h.Add("lcaron;", "ľ");
        h.Add("lcedil;", "ļ");
        h.Add("lceil;", "⌈");
        h.Add("lcub;", "{");
        h.Add("lcy;", "л");
        h.Add("ldca;", "⤶");
        h.Add("ldquo;", "“");
        h.Add("ldquor;", "„");
        h.Add("ldrdhar;", "⥧");
        h.Add("ldrushar;", "⥋");
        h.Add("ldsh;", "↲");
        h.Add("le;", "≤");
        h.Add("leftarrow;", "←");
        h.Add("leftarrowtail;", "↢");
        h.Add("leftharpoondown;", "↽");
        h.Add("leftharpoonup;", "↼");
        h.Add("leftleftarrows;", "⇇");
        h.Add("leftrightarrow;", "↔");
        h.Add("leftrightarrows;", "⇆");
        h.Add("leftrightharpoons;", "⇋");
        h.Add("leftrightsquigarrow;", "↭");
        h.Add("leftthreetimes;", "⋋");
        h.Add("leg;", "⋚");
        h.Add("leq;", "≤");
        h.Add("leqq;", "≦");
        h.Add("leqslant;", "⩽");
        h.Add("les;", "⩽");
        h.Add("lescc;", "⪨");
        h.Add("lesdot;", "⩿");
        h.Add("lesdoto;", "⪁");
        h.Add("lesdotor;", "⪃");
        h.Add("lesg;", "⋚\uFE00");
        h.Add("lesges;", "⪓");
        h.Add("lessapprox;", "⪅");
        h.Add("lessdot;", "⋖");
        h.Add("lesseqgtr;", "⋚");
        h.Add("lesseqqgtr;", "⪋");
        h.Add("lessgtr;", "≶");
        h.Add("lesssim;", "≲");
        h.Add("lfisht;", "⥼");
        h.Add("lfloor;", "⌊");
        h.Add("lfr;", "𝔩");
        h.Add("lg;", "≶");
        h.Add("lgE;", "⪑");
        h.Add("lhard;", "↽");
        h.Add("lharu;", "↼");
        h.Add("lharul;", "⥪");
        h.Add("lhblk;", "▄");
        h.Add("ljcy;", "љ");
        h.Add("ll;", "≪");
        h.Add("llarr;", "⇇");
        h.Add("llcorner;", "⌞");
        h.Add("llhard;", "⥫");
        h.Add("lltri;", "◺");
        h.Add("lmidot;", "ŀ");
        h.Add("lmoust;", "⎰");
        h.Add("lmoustache;", "⎰");
        h.Add("lnE;", "≨");
        h.Add("lnap;", "⪉");
        h.Add("lnapprox;", "⪉");
        h.Add("lne;", "⪇");
        h.Add("lneq;", "⪇");
        h.Add("lneqq;", "≨");
        h.Add("lnsim;", "⋦");
        h.Add("loang;", "⟬");
        h.Add("loarr;", "⇽");
        h.Add("lobrk;", "⟦");
        h.Add("longleftarrow;", "⟵");
        h.Add("longleftrightarrow;", "⟷");
        h.Add("longmapsto;", "⟼");
        h.Add("longrightarrow;", "⟶");
        h.Add("looparrowleft;", "↫");
        h.Add("looparrowright;", "↬");
        h.Add("lopar;", "⦅");
        h.Add("lopf;", "𝕝");
        h.Add("loplus;", "⨭");
        h.Add("lotimes;", "⨴");
        h.Add("lowast;", "∗");
        h.Add("lowbar;", "_");
        h.Add("loz;", "◊");
        h.Add("lozenge;", "◊");
        h.Add("lozf;", "⧫");
        h.Add("lpar;", "(");
        h.Add("lparlt;", "⦓");
        h.Add("lrarr;", "⇆");
        h.Add("lrcorner;", "⌟");
        h.Add("lrhar;", "⇋");
        h.Add("lrhard;", "⥭");
        // lrm; gives the invisible U+200E character. Its counterpart rlm; in the 'r' table gives
        // U+200F.
        h.Add("lrm;", "\u200E");
        h.Add("lrtri;", "⊿");
        h.Add("lsaquo;", "‹");
        h.Add("lscr;", "𝓁");
        h.Add("lsh;", "↰");
        h.Add("lsim;", "≲");
        h.Add("lsime;", "⪍");
        h.Add("lsimg;", "⪏");
        h.Add("lsqb;", "[");
        h.Add("lsquo;", "‘");
        h.Add("lsquor;", "‚");
        h.Add("lstrok;", "ł");
        h.Add("lt", "<");
        h.Add("lt;", "<");
        h.Add("ltcc;", "⪦");
        h.Add("ltcir;", "⩹");
        h.Add("ltdot;", "⋖");
        h.Add("lthree;", "⋋");
        h.Add("ltimes;", "⋉");
        h.Add("ltlarr;", "⥶");
        h.Add("ltquest;", "⩻");
        h.Add("ltrPar;", "⦖");
        h.Add("ltri;", "◃");
        h.Add("ltrie;", "⊴");
        h.Add("ltrif;", "◂");
        h.Add("lurdshar;", "⥊");
        h.Add("luruhar;", "⥦");
        h.Add("lvertneqq;", "≨\uFE00");
        h.Add("lvnE;", "≨\uFE00");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'm' table, stored in slot 38.
    /// </summary>
    private static HtmlEntityTable BuildCharsForm()
    {
        // 40 entries. macr, micro and middot have bare forms.
        HtmlEntityTable h = new HtmlEntityTable(40);

        h.Add("mDDot;", "∺");
        h.Add("macr", "¯");
        h.Add("macr;", "¯");
        h.Add("male;", "♂");
        h.Add("malt;", "✠");
        h.Add("maltese;", "✠");
        h.Add("map;", "↦");
        h.Add("mapsto;", "↦");
        h.Add("mapstodown;", "↧");
        h.Add("mapstoleft;", "↤");
        h.Add("mapstoup;", "↥");
        h.Add("marker;", "▮");
        h.Add("mcomma;", "⨩");
        h.Add("mcy;", "м");
        h.Add("mdash;", "—");
        h.Add("measuredangle;", "∡");
        h.Add("mfr;", "𝔪");
        h.Add("mho;", "℧");
        h.Add("micro", "µ");
        h.Add("micro;", "µ");
        h.Add("mid;", "∣");
        // midast; gives a plain '*', as ast; does.
        h.Add("midast;", "*");
        h.Add("midcir;", "⫰");
        h.Add("middot", "·");
        h.Add("middot;", "·");
        h.Add("minus;", "−");
        h.Add("minusb;", "⊟");
        h.Add("minusd;", "∸");
        h.Add("minusdu;", "⨪");
        h.Add("mlcp;", "⫛");
        h.Add("mldr;", "…");
        h.Add("mnplus;", "∓");
        h.Add("models;", "⊧");
        h.Add("mopf;", "𝕞");
        h.Add("mp;", "∓");
        h.Add("mscr;", "𝓂");
        h.Add("mstpos;", "∾");
        h.Add("mu;", "μ");
        h.Add("multimap;", "⊸");
        h.Add("mumap;", "⊸");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'n' table, stored in slot 39.
    /// </summary>
    private static HtmlEntityTable BuildCharsForn()
    {
        // 168 entries, the largest table in the lookup. The bare names are nbsp, not and ntilde.
        HtmlEntityTable h = new HtmlEntityTable(168);

        // Many values in this table add U+0338 or U+20D2 after a base symbol. For example, nGt; is
        // ≫ followed by U+20D2 and nGtv; is ≫ followed by U+0338; both values have Length 2.
        h.Add("nGg;", "⋙̸");
        h.Add("nGt;", "≫⃒");
        h.Add("nGtv;", "≫̸");
        h.Add("nLeftarrow;", "⇍");
        h.Add("nLeftrightarrow;", "⇎");
        h.Add("nLl;", "⋘̸");
        h.Add("nLt;", "≪⃒");
        h.Add("nLtv;", "≪̸");
        h.Add("nRightarrow;", "⇏");
        h.Add("nVDash;", "⊯");
        h.Add("nVdash;", "⊮");
        h.Add("nabla;", "∇");
        h.Add("nacute;", "ń");
        h.Add("nang;", "∠⃒");
        h.Add("nap;", "≉");
        h.Add("napE;", "⩰̸");
        h.Add("napid;", "≋̸");
        h.Add("napos;", "ŉ");
        h.Add("napprox;", "≉");
        h.Add("natur;", "♮");
        h.Add("natural;", "♮");
        h.Add("naturals;", "ℕ");
        // nbsp gives U+00A0, written as an escape, the same string that NonBreakingSpace; gives.
        h.Add("nbsp", "\u00A0");
        h.Add("nbsp;", "\u00A0");
        h.Add("nbump;", "≎̸");
        h.Add("nbumpe;", "≏̸");
        h.Add("ncap;", "⩃");
        h.Add("ncaron;", "ň");
        h.Add("ncedil;", "ņ");
        h.Add("ncong;", "≇");
        h.Add("ncongdot;", "⩭̸");
        h.Add("ncup;", "⩂");
        h.Add("ncy;", "н");
        h.Add("ndash;", "–");
        h.Add("ne;", "≠");
        h.Add("neArr;", "⇗");
        h.Add("nearhk;", "⤤");
        h.Add("nearr;", "↗");
        h.Add("nearrow;", "↗");
        h.Add("nedot;", "≐̸");
        h.Add("nequiv;", "≢");
        h.Add("nesear;", "⤨");
        h.Add("nesim;", "≂̸");
        h.Add("nexist;", "∄");
        h.Add("nexists;", "∄");
        h.Add("nfr;", "𝔫");
        h.Add("ngE;", "≧̸");
        h.Add("nge;", "≱");
        h.Add("ngeq;", "≱");
        h.Add("ngeqq;", "≧̸");
        h.Add("ngeqslant;", "⩾̸");
        h.Add("nges;", "⩾̸");
        h.Add("ngsim;", "≵");
        h.Add("ngt;", "≯");
        h.Add("ngtr;", "≯");
        h.Add("nhArr;", "⇎");
        h.Add("nharr;", "↮");
        h.Add("nhpar;", "⫲");
        h.Add("ni;", "∋");
        h.Add("nis;", "⋼");
        h.Add("nisd;", "⋺");
        h.Add("niv;", "∋");
        h.Add("njcy;", "њ");
        h.Add("nlArr;", "⇍");
        h.Add("nlE;", "≦̸");
        h.Add("nlarr;", "↚");
        h.Add("nldr;", "‥");
        h.Add("nle;", "≰");
        h.Add("nleftarrow;", "↚");
        h.Add("nleftrightarrow;", "↮");
        h.Add("nleq;", "≰");
        h.Add("nleqq;", "≦̸");
        h.Add("nleqslant;", "⩽̸");
        h.Add("nles;", "⩽̸");
        h.Add("nless;", "≮");
        h.Add("nlsim;", "≴");
        h.Add("nlt;", "≮");
        h.Add("nltri;", "⋪");
        h.Add("nltrie;", "⋬");
        h.Add("nmid;", "∤");
        h.Add("nopf;", "𝕟");
        // not and not; both give '¬'. The bare key is also the leading part of notin;, notni; and
        // several other keys in this table.
        h.Add("not", "¬");
        h.Add("not;", "¬");
        h.Add("notin;", "∉");
        h.Add("notinE;", "⋹̸");
        h.Add("notindot;", "⋵̸");
        h.Add("notinva;", "∉");
        h.Add("notinvb;", "⋷");
        h.Add("notinvc;", "⋶");
        h.Add("notni;", "∌");
        h.Add("notniva;", "∌");
        h.Add("notnivb;", "⋾");
        h.Add("notnivc;", "⋽");
        h.Add("npar;", "∦");
        h.Add("nparallel;", "∦");
        h.Add("nparsl;", "⫽⃥");
        h.Add("npart;", "∂̸");
        h.Add("npolint;", "⨔");
        h.Add("npr;", "⊀");
        h.Add("nprcue;", "⋠");
        h.Add("npre;", "⪯̸");
        h.Add("nprec;", "⊀");
        h.Add("npreceq;", "⪯̸");
        h.Add("nrArr;", "⇏");
        h.Add("nrarr;", "↛");
        h.Add("nrarrc;", "⤳̸");
        h.Add("nrarrw;", "↝̸");
        h.Add("nrightarrow;", "↛");
        h.Add("nrtri;", "⋫");
        h.Add("nrtrie;", "⋭");
        h.Add("nsc;", "⊁");
        h.Add("nsccue;", "⋡");
        h.Add("nsce;", "⪰̸");
        h.Add("nscr;", "𝓃");
        h.Add("nshortmid;", "∤");
        h.Add("nshortparallel;", "∦");
        h.Add("nsim;", "≁");
        h.Add("nsime;", "≄");
        h.Add("nsimeq;", "≄");
        h.Add("nsmid;", "∤");
        h.Add("nspar;", "∦");
        h.Add("nsqsube;", "⋢");
        h.Add("nsqsupe;", "⋣");
        h.Add("nsub;", "⊄");
        h.Add("nsubE;", "⫅̸");
        h.Add("nsube;", "⊈");
        h.Add("nsubset;", "⊂⃒");
        h.Add("nsubseteq;", "⊈");
        h.Add("nsubseteqq;", "⫅̸");
        h.Add("nsucc;", "⊁");
        h.Add("nsucceq;", "⪰̸");
        h.Add("nsup;", "⊅");
        h.Add("nsupE;", "⫆̸");
        h.Add("nsupe;", "⊉");
        h.Add("nsupset;", "⊃⃒");
        h.Add("nsupseteq;", "⊉");
        h.Add("nsupseteqq;", "⫆̸");
        h.Add("ntgl;", "≹");
        h.Add("ntilde", "ñ");
        h.Add("ntilde;", "ñ");
        h.Add("ntlg;", "≸");
        h.Add("ntriangleleft;", "⋪");
        h.Add("ntrianglelefteq;", "⋬");
        h.Add("ntriangleright;", "⋫");
        h.Add("ntrianglerighteq;", "⋭");
        h.Add("nu;", "ν");
        h.Add("num;", "#");
        h.Add("numero;", "№");
        h.Add("numsp;", "\u2007");
        h.Add("nvDash;", "⊭");
        h.Add("nvHarr;", "⤄");
        h.Add("nvap;", "≍⃒");
        h.Add("nvdash;", "⊬");
        h.Add("nvge;", "≥⃒");
        // nvgt; and nvlt; put the overlay U+20D2 on ASCII '>' and '<', so each value is two
        // characters.
        h.Add("nvgt;", ">⃒");
        h.Add("nvinfin;", "⧞");
        h.Add("nvlArr;", "⤂");
        h.Add("nvle;", "≤⃒");
        h.Add("nvlt;", "<⃒");
        h.Add("nvltrie;", "⊴⃒");
        h.Add("nvrArr;", "⤃");
        h.Add("nvrtrie;", "⊵⃒");
        h.Add("nvsim;", "∼⃒");
        h.Add("nwArr;", "⇖");
        h.Add("nwarhk;", "⤣");
        h.Add("nwarr;", "↖");
        h.Add("nwarrow;", "↖");
        h.Add("nwnear;", "⤧");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'o' table, stored in slot 40.
    /// </summary>
    private static HtmlEntityTable BuildCharsForo()
    {
        // 61 entries. The bare names are oacute, ocirc, ograve, ordf, ordm, oslash, otilde and
        // ouml.
        HtmlEntityTable h = new HtmlEntityTable(61);

        h.Add("oS;", "Ⓢ");
        h.Add("oacute", "ó");
        h.Add("oacute;", "ó");
        h.Add("oast;", "⊛");
        h.Add("ocir;", "⊚");
        h.Add("ocirc", "ô");
        h.Add("ocirc;", "ô");
        h.Add("ocy;", "о");
        h.Add("odash;", "⊝");
        h.Add("odblac;", "ő");
        h.Add("odiv;", "⨸");
        h.Add("odot;", "⊙");
        h.Add("odsold;", "⦼");
        h.Add("oelig;", "œ");
        h.Add("ofcir;", "⦿");
        h.Add("ofr;", "𝔬");
        h.Add("ogon;", "˛");
        h.Add("ograve", "ò");
        h.Add("ograve;", "ò");
        h.Add("ogt;", "⧁");
        h.Add("ohbar;", "⦵");
        h.Add("ohm;", "Ω");
        h.Add("oint;", "∮");
        h.Add("olarr;", "↺");
        h.Add("olcir;", "⦾");
        h.Add("olcross;", "⦻");
        h.Add("oline;", "‾");
        h.Add("olt;", "⧀");
        h.Add("omacr;", "ō");
        h.Add("omega;", "ω");
        h.Add("omicron;", "ο");
        h.Add("omid;", "⦶");
        h.Add("ominus;", "⊖");
        h.Add("oopf;", "𝕠");
        h.Add("opar;", "⦷");
        h.Add("operp;", "⦹");
        h.Add("oplus;", "⊕");
        h.Add("or;", "∨");
        h.Add("orarr;", "↻");
        h.Add("ord;", "⩝");
        // order;, orderof; and oscr; share one script letter, which fits in a single UTF-16 unit.
        h.Add("order;", "ℴ");
        h.Add("orderof;", "ℴ");
        h.Add("ordf", "ª");
        h.Add("ordf;", "ª");
        h.Add("ordm", "º");
        h.Add("ordm;", "º");
        h.Add("origof;", "⊶");
        h.Add("oror;", "⩖");
        h.Add("orslope;", "⩗");
        h.Add("orv;", "⩛");
        h.Add("oscr;", "ℴ");
        h.Add("oslash", "ø");
        h.Add("oslash;", "ø");
        h.Add("osol;", "⊘");
        h.Add("otilde", "õ");
        h.Add("otilde;", "õ");
        h.Add("otimes;", "⊗");
        h.Add("otimesas;", "⨶");
        h.Add("ouml", "ö");
        h.Add("ouml;", "ö");
        h.Add("ovbar;", "⌽");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'p' table, stored in slot 41.
    /// </summary>
    private static HtmlEntityTable BuildCharsForp()
    {
        // 69 entries. para, plusmn and pound have bare forms.
        HtmlEntityTable h = new HtmlEntityTable(69);

        h.Add("par;", "∥");
        h.Add("para", "¶");
        h.Add("para;", "¶");
        h.Add("parallel;", "∥");
        h.Add("parsim;", "⫳");
        h.Add("parsl;", "⫽");
        h.Add("part;", "∂");
        h.Add("pcy;", "п");
        // percnt; and period; map to plain ASCII '%' and '.'.
        h.Add("percnt;", "%");
        h.Add("period;", ".");
        h.Add("permil;", "‰");
        h.Add("perp;", "⊥");
        h.Add("pertenk;", "‱");
        h.Add("pfr;", "𝔭");
        h.Add("phi;", "φ");
        h.Add("phiv;", "ϕ");
        h.Add("phmmat;", "ℳ");
        h.Add("phone;", "☎");
        h.Add("pi;", "π");
        h.Add("pitchfork;", "⋔");
        h.Add("piv;", "ϖ");
        h.Add("planck;", "ℏ");
        h.Add("planckh;", "ℎ");
        h.Add("plankv;", "ℏ");
        h.Add("plus;", "+");
        h.Add("plusacir;", "⨣");
        h.Add("plusb;", "⊞");
        h.Add("pluscir;", "⨢");
        h.Add("plusdo;", "∔");
        h.Add("plusdu;", "⨥");
        h.Add("pluse;", "⩲");
        h.Add("plusmn", "±");
        h.Add("plusmn;", "±");
        h.Add("plussim;", "⨦");
        h.Add("plustwo;", "⨧");
        h.Add("pm;", "±");
        h.Add("pointint;", "⨕");
        h.Add("popf;", "𝕡");
        h.Add("pound", "£");
        h.Add("pound;", "£");
        h.Add("pr;", "≺");
        h.Add("prE;", "⪳");
        h.Add("prap;", "⪷");
        h.Add("prcue;", "≼");
        h.Add("pre;", "⪯");
        h.Add("prec;", "≺");
        h.Add("precapprox;", "⪷");
        h.Add("preccurlyeq;", "≼");
        h.Add("preceq;", "⪯");
        h.Add("precnapprox;", "⪹");
        h.Add("precneqq;", "⪵");
        h.Add("precnsim;", "⋨");
        h.Add("precsim;", "≾");
        h.Add("prime;", "′");
        h.Add("primes;", "ℙ");
        h.Add("prnE;", "⪵");
        h.Add("prnap;", "⪹");
        h.Add("prnsim;", "⋨");
        h.Add("prod;", "∏");
        h.Add("profalar;", "⌮");
        h.Add("profline;", "⌒");
        h.Add("profsurf;", "⌓");
        h.Add("prop;", "∝");
        h.Add("propto;", "∝");
        h.Add("prsim;", "≾");
        h.Add("prurel;", "⊰");
        h.Add("pscr;", "𝓅");
        h.Add("psi;", "ψ");
        // puncsp; gives U+2008, written as an escape.
        h.Add("puncsp;", "\u2008");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'q' table, stored in slot 42.
    /// </summary>
    private static HtmlEntityTable BuildCharsForq()
    {
        // 11 entries. quot is the only bare name, and its value is written as the escaped "\"".
        HtmlEntityTable h = new HtmlEntityTable(11);

        h.Add("qfr;", "𝔮");
        h.Add("qint;", "⨌");
        h.Add("qopf;", "𝕢");
        h.Add("qprime;", "⁗");
        h.Add("qscr;", "𝓆");
        h.Add("quaternions;", "ℍ");
        h.Add("quatint;", "⨖");
        h.Add("quest;", "?");
        h.Add("questeq;", "≟");
        h.Add("quot", "\"");
        h.Add("quot;", "\"");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'r' table, stored in slot 43.
    /// </summary>
    private static HtmlEntityTable BuildCharsForr()
    {
        // 104 entries. raquo and reg are the bare names.
        HtmlEntityTable h = new HtmlEntityTable(104);

        h.Add("rAarr;", "⇛");
        h.Add("rArr;", "⇒");
        h.Add("rAtail;", "⤜");
        h.Add("rBarr;", "⤏");
        h.Add("rHar;", "⥤");
        // race; is a base symbol followed by a combining mark below, so its value is two code
        // points.
        h.Add("race;", "∽̱");
        h.Add("racute;", "ŕ");
        h.Add("radic;", "√");
        h.Add("raemptyv;", "⦳");
        h.Add("rang;", "⟩");
        h.Add("rangd;", "⦒");
        h.Add("range;", "⦥");
        h.Add("rangle;", "⟩");
        h.Add("raquo", "»");
        h.Add("raquo;", "»");
        h.Add("rarr;", "→");
        h.Add("rarrap;", "⥵");
        h.Add("rarrb;", "⇥");
        h.Add("rarrbfs;", "⤠");
        h.Add("rarrc;", "⤳");
        h.Add("rarrfs;", "⤞");
        h.Add("rarrhk;", "↪");
        h.Add("rarrlp;", "↬");
        h.Add("rarrpl;", "⥅");
        h.Add("rarrsim;", "⥴");
        h.Add("rarrtl;", "↣");
        h.Add("rarrw;", "↝");
        h.Add("ratail;", "⤚");
        h.Add("ratio;", "∶");
        h.Add("rationals;", "ℚ");
        h.Add("rbarr;", "⤍");
        h.Add("rbbrk;", "❳");
        h.Add("rbrace;", "}");
        h.Add("rbrack;", "]");
        h.Add("rbrke;", "⦌");
        h.Add("rbrksld;", "⦎");
        h.Add("rbrkslu;", "⦐");
        h.Add("rcaron;", "ř");
        h.Add("rcedil;", "ŗ");
        h.Add("rceil;", "⌉");
        h.Add("rcub;", "}");
        h.Add("rcy;", "р");
        h.Add("rdca;", "⤷");
        h.Add("rdldhar;", "⥩");
        h.Add("rdquo;", "”");
        h.Add("rdquor;", "”");
        h.Add("rdsh;", "↳");
        h.Add("real;", "ℜ");
        h.Add("realine;", "ℛ");
        h.Add("realpart;", "ℜ");
        h.Add("reals;", "ℝ");
        h.Add("rect;", "▭");
        h.Add("reg", "®");
        h.Add("reg;", "®");
        h.Add("rfisht;", "⥽");
        h.Add("rfloor;", "⌋");
        h.Add("rfr;", "𝔯");
        h.Add("rhard;", "⇁");
        h.Add("rharu;", "⇀");
        h.Add("rharul;", "⥬");
        h.Add("rho;", "ρ");
        h.Add("rhov;", "ϱ");
        h.Add("rightarrow;", "→");
        h.Add("rightarrowtail;", "↣");
        h.Add("rightharpoondown;", "⇁");
        h.Add("rightharpoonup;", "⇀");
        h.Add("rightleftarrows;", "⇄");
        h.Add("rightleftharpoons;", "⇌");
        h.Add("rightrightarrows;", "⇉");
        h.Add("rightsquigarrow;", "↝");
        h.Add("rightthreetimes;", "⋌");
        h.Add("ring;", "˚");
        h.Add("risingdotseq;", "≓");
        h.Add("rlarr;", "⇄");
        h.Add("rlhar;", "⇌");
        // rlm; gives U+200F, written as an escape.
        h.Add("rlm;", "\u200F");
        h.Add("rmoust;", "⎱");
        h.Add("rmoustache;", "⎱");
        h.Add("rnmid;", "⫮");
        h.Add("roang;", "⟭");
        h.Add("roarr;", "⇾");
        h.Add("robrk;", "⟧");
        h.Add("ropar;", "⦆");
        h.Add("ropf;", "𝕣");
        h.Add("roplus;", "⨮");
        h.Add("rotimes;", "⨵");
        h.Add("rpar;", ")");
        h.Add("rpargt;", "⦔");
        h.Add("rppolint;", "⨒");
        h.Add("rrarr;", "⇉");
        h.Add("rsaquo;", "›");
        h.Add("rscr;", "𝓇");
        h.Add("rsh;", "↱");
        h.Add("rsqb;", "]");
        h.Add("rsquo;", "’");
        h.Add("rsquor;", "’");
        h.Add("rthree;", "⋌");
        h.Add("rtimes;", "⋊");
        h.Add("rtri;", "▹");
        h.Add("rtrie;", "⊵");
        h.Add("rtrif;", "▸");
        h.Add("rtriltri;", "⧎");
        h.Add("ruluhar;", "⥨");
        h.Add("rx;", "℞");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 's' table, stored in slot 44.
    /// </summary>
    private static HtmlEntityTable BuildCharsFors()
    {
        // 158 entries. The bare names are sect, shy, sup1, sup2, sup3 and szlig.
        HtmlEntityTable h = new HtmlEntityTable(158);

        h.Add("sacute;", "ś");
        h.Add("sbquo;", "‚");
        h.Add("sc;", "≻");
        h.Add("scE;", "⪴");
        h.Add("scap;", "⪸");
        h.Add("scaron;", "š");
        h.Add("sccue;", "≽");
        h.Add("sce;", "⪰");
        h.Add("scedil;", "ş");
        h.Add("scirc;", "ŝ");
        h.Add("scnE;", "⪶");
        h.Add("scnap;", "⪺");
        h.Add("scnsim;", "⋩");
        h.Add("scpolint;", "⨓");
        h.Add("scsim;", "≿");
        h.Add("scy;", "с");
        h.Add("sdot;", "⋅");
        h.Add("sdotb;", "⊡");
        h.Add("sdote;", "⩦");
        h.Add("seArr;", "⇘");
        h.Add("searhk;", "⤥");
        h.Add("searr;", "↘");
        h.Add("searrow;", "↘");
        h.Add("sect", "§");
        h.Add("sect;", "§");
        h.Add("semi;", ";");
        h.Add("seswar;", "⤩");
        h.Add("setminus;", "∖");
        h.Add("setmn;", "∖");
        h.Add("sext;", "✶");
        h.Add("sfr;", "𝔰");
        h.Add("sfrown;", "⌢");
        h.Add("sharp;", "♯");
        h.Add("shchcy;", "щ");
        h.Add("shcy;", "ш");
        h.Add("shortmid;", "∣");
        h.Add("shortparallel;", "∥");
        // shy gives U+00AD, written as an escape, in both its bare and semicolon forms.
        h.Add("shy", "\u00AD");
        h.Add("shy;", "\u00AD");
        h.Add("sigma;", "σ");
        h.Add("sigmaf;", "ς");
        h.Add("sigmav;", "ς");
        h.Add("sim;", "∼");
        h.Add("simdot;", "⩪");
        h.Add("sime;", "≃");
        h.Add("simeq;", "≃");
        h.Add("simg;", "⪞");
        h.Add("simgE;", "⪠");
        h.Add("siml;", "⪝");
        h.Add("simlE;", "⪟");
        h.Add("simne;", "≆");
        h.Add("simplus;", "⨤");
        h.Add("simrarr;", "⥲");
        h.Add("slarr;", "←");
        h.Add("smallsetminus;", "∖");
        h.Add("smashp;", "⨳");
        h.Add("smeparsl;", "⧤");
        h.Add("smid;", "∣");
        h.Add("smile;", "⌣");
        h.Add("smt;", "⪪");
        h.Add("smte;", "⪬");
        h.Add("smtes;", "⪬\uFE00");
        h.Add("softcy;", "ь");
        h.Add("sol;", "/");
        h.Add("solb;", "⧄");
        h.Add("solbar;", "⌿");
        h.Add("sopf;", "𝕤");
        h.Add("spades;", "♠");
        h.Add("spadesuit;", "♠");
        h.Add("spar;", "∥");
        h.Add("sqcap;", "⊓");
        // sqcaps;, sqcups; and smtes; also add the variation selector U+FE00 after the base
        // symbol.
        h.Add("sqcaps;", "⊓\uFE00");
        h.Add("sqcup;", "⊔");
        h.Add("sqcups;", "⊔\uFE00");
        h.Add("sqsub;", "⊏");
        h.Add("sqsube;", "⊑");
        h.Add("sqsubset;", "⊏");
        h.Add("sqsubseteq;", "⊑");
        h.Add("sqsup;", "⊐");
        h.Add("sqsupe;", "⊒");
        h.Add("sqsupset;", "⊐");
        h.Add("sqsupseteq;", "⊒");
        h.Add("squ;", "□");
        h.Add("square;", "□");
        h.Add("squarf;", "▪");
        h.Add("squf;", "▪");
        h.Add("srarr;", "→");
        h.Add("sscr;", "𝓈");
        h.Add("ssetmn;", "∖");
        h.Add("ssmile;", "⌣");
        h.Add("sstarf;", "⋆");
        h.Add("star;", "☆");
        h.Add("starf;", "★");
        h.Add("straightepsilon;", "ϵ");
        h.Add("straightphi;", "ϕ");
        h.Add("strns;", "¯");
        h.Add("sub;", "⊂");
        h.Add("subE;", "⫅");
        h.Add("subdot;", "⪽");
        h.Add("sube;", "⊆");
        h.Add("subedot;", "⫃");
        h.Add("submult;", "⫁");
        h.Add("subnE;", "⫋");
        h.Add("subne;", "⊊");
        h.Add("subplus;", "⪿");
        h.Add("subrarr;", "⥹");
        h.Add("subset;", "⊂");
        h.Add("subseteq;", "⊆");
        h.Add("subseteqq;", "⫅");
        h.Add("subsetneq;", "⊊");
        h.Add("subsetneqq;", "⫋");
        h.Add("subsim;", "⫇");
        h.Add("subsub;", "⫕");
        h.Add("subsup;", "⫓");
        h.Add("succ;", "≻");
        h.Add("succapprox;", "⪸");
        h.Add("succcurlyeq;", "≽");
        h.Add("succeq;", "⪰");
        h.Add("succnapprox;", "⪺");
        h.Add("succneqq;", "⪶");
        h.Add("succnsim;", "⋩");
        h.Add("succsim;", "≿");
        h.Add("sum;", "∑");
        h.Add("sung;", "♪");
        // sup1, sup2 and sup3, in bare and semicolon forms, come before sup; because the digits
        // sort ahead of ';' in code order.
        h.Add("sup1", "¹");
        h.Add("sup1;", "¹");
        h.Add("sup2", "²");
        h.Add("sup2;", "²");
        h.Add("sup3", "³");
        h.Add("sup3;", "³");
        h.Add("sup;", "⊃");
        h.Add("supE;", "⫆");
        h.Add("supdot;", "⪾");
        h.Add("supdsub;", "⫘");
        h.Add("supe;", "⊇");
        h.Add("supedot;", "⫄");
        h.Add("suphsol;", "⟉");
        h.Add("suphsub;", "⫗");
        h.Add("suplarr;", "⥻");
        h.Add("supmult;", "⫂");
        h.Add("supnE;", "⫌");
        h.Add("supne;", "⊋");
        h.Add("supplus;", "⫀");
        h.Add("supset;", "⊃");
        h.Add("supseteq;", "⊇");
        h.Add("supseteqq;", "⫆");
        h.Add("supsetneq;", "⊋");
        h.Add("supsetneqq;", "⫌");
        h.Add("supsim;", "⫈");
        h.Add("supsub;", "⫔");
        h.Add("supsup;", "⫖");
        h.Add("swArr;", "⇙");
        h.Add("swarhk;", "⤦");
        h.Add("swarr;", "↙");
        h.Add("swarrow;", "↙");
        h.Add("swnwar;", "⤪");
        h.Add("szlig", "ß");
        h.Add("szlig;", "ß");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 't' table, stored in slot 45.
    /// </summary>
    private static HtmlEntityTable BuildCharsFort()
    {
        // 58 entries. thorn and times are the bare names.
        HtmlEntityTable h = new HtmlEntityTable(58);

        h.Add("target;", "⌖");
        h.Add("tau;", "τ");
        h.Add("tbrk;", "⎴");
        h.Add("tcaron;", "ť");
        h.Add("tcedil;", "ţ");
        h.Add("tcy;", "т");
        // tdot; gives the same lone combining mark as TripleDot;, with no base character of its
        // own.
        h.Add("tdot;", "⃛");
        h.Add("telrec;", "⌕");
        h.Add("tfr;", "𝔱");
        // there4; and therefore; share one symbol. The digit in the key does not affect which slot
        // is chosen, because only the first character is used for that.
        h.Add("there4;", "∴");
        h.Add("therefore;", "∴");
        h.Add("theta;", "θ");
        h.Add("thetasym;", "ϑ");
        h.Add("thetav;", "ϑ");
        h.Add("thickapprox;", "≈");
        h.Add("thicksim;", "∼");
        h.Add("thinsp;", "\u2009");
        h.Add("thkap;", "≈");
        h.Add("thksim;", "∼");
        h.Add("thorn", "þ");
        h.Add("thorn;", "þ");
        h.Add("tilde;", "˜");
        h.Add("times", "×");
        h.Add("times;", "×");
        h.Add("timesb;", "⊠");
        h.Add("timesbar;", "⨱");
        h.Add("timesd;", "⨰");
        h.Add("tint;", "∭");
        h.Add("toea;", "⤨");
        h.Add("top;", "⊤");
        h.Add("topbot;", "⌶");
        h.Add("topcir;", "⫱");
        h.Add("topf;", "𝕥");
        h.Add("topfork;", "⫚");
        h.Add("tosa;", "⤩");
        h.Add("tprime;", "‴");
        h.Add("trade;", "™");
        h.Add("triangle;", "▵");
        h.Add("triangledown;", "▿");
        h.Add("triangleleft;", "◃");
        h.Add("trianglelefteq;", "⊴");
        h.Add("triangleq;", "≜");
        h.Add("triangleright;", "▹");
        h.Add("trianglerighteq;", "⊵");
        h.Add("tridot;", "◬");
        h.Add("trie;", "≜");
        h.Add("triminus;", "⨺");
        h.Add("triplus;", "⨹");
        h.Add("trisb;", "⧍");
        h.Add("tritime;", "⨻");
        h.Add("trpezium;", "⏢");
        h.Add("tscr;", "𝓉");
        h.Add("tscy;", "ц");
        h.Add("tshcy;", "ћ");
        h.Add("tstrok;", "ŧ");
        h.Add("twixt;", "≬");
        h.Add("twoheadleftarrow;", "↞");
        h.Add("twoheadrightarrow;", "↠");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'u' table, stored in slot 46.
    /// </summary>
    private static HtmlEntityTable BuildCharsForu()
    {
        // 52 entries. The bare names are uacute, ucirc, ugrave, uml and uuml.
        HtmlEntityTable h = new HtmlEntityTable(52);

        h.Add("uArr;", "⇑");
        h.Add("uHar;", "⥣");
        h.Add("uacute", "ú");
        h.Add("uacute;", "ú");
        h.Add("uarr;", "↑");
        h.Add("ubrcy;", "ў");
        h.Add("ubreve;", "ŭ");
        h.Add("ucirc", "û");
        h.Add("ucirc;", "û");
        h.Add("ucy;", "у");
        h.Add("udarr;", "⇅");
        h.Add("udblac;", "ű");
        h.Add("udhar;", "⥮");
        h.Add("ufisht;", "⥾");
        h.Add("ufr;", "𝔲");
        h.Add("ugrave", "ù");
        h.Add("ugrave;", "ù");
        h.Add("uharl;", "↿");
        h.Add("uharr;", "↾");
        h.Add("uhblk;", "▀");
        h.Add("ulcorn;", "⌜");
        h.Add("ulcorner;", "⌜");
        h.Add("ulcrop;", "⌏");
        h.Add("ultri;", "◸");
        h.Add("umacr;", "ū");
        h.Add("uml", "¨");
        h.Add("uml;", "¨");
        h.Add("uogon;", "ų");
        h.Add("uopf;", "𝕦");
        h.Add("uparrow;", "↑");
        h.Add("updownarrow;", "↕");
        h.Add("upharpoonleft;", "↿");
        h.Add("upharpoonright;", "↾");
        h.Add("uplus;", "⊎");
        h.Add("upsi;", "υ");
        h.Add("upsih;", "ϒ");
        h.Add("upsilon;", "υ");
        h.Add("upuparrows;", "⇈");
        h.Add("urcorn;", "⌝");
        h.Add("urcorner;", "⌝");
        h.Add("urcrop;", "⌎");
        h.Add("uring;", "ů");
        h.Add("urtri;", "◹");
        h.Add("uscr;", "𝓊");
        h.Add("utdot;", "⋰");
        h.Add("utilde;", "ũ");
        h.Add("utri;", "▵");
        h.Add("utrif;", "▴");
        h.Add("uuarr;", "⇈");
        h.Add("uuml", "ü");
        h.Add("uuml;", "ü");
        h.Add("uwangle;", "⦧");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'v' table, stored in slot 47.
    /// </summary>
    private static HtmlEntityTable BuildCharsForv()
    {
        // 42 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(42);

        h.Add("vArr;", "⇕");
        h.Add("vBar;", "⫨");
        h.Add("vBarv;", "⫩");
        h.Add("vDash;", "⊨");
        h.Add("vangrt;", "⦜");
        h.Add("varepsilon;", "ϵ");
        h.Add("varkappa;", "ϰ");
        h.Add("varnothing;", "∅");
        h.Add("varphi;", "ϕ");
        h.Add("varpi;", "ϖ");
        h.Add("varpropto;", "∝");
        h.Add("varr;", "↕");
        h.Add("varrho;", "ϱ");
        h.Add("varsigma;", "ς");
        // These four var* keys and vsubnE;, vsubne;, vsupnE; and vsupne; add U+FE00 after the base
        // symbol. Each var* key shares its value with one vs* key; for example, varsubsetneq; and
        // vsubne; give the same string.
        h.Add("varsubsetneq;", "⊊\uFE00");
        h.Add("varsubsetneqq;", "⫋\uFE00");
        h.Add("varsupsetneq;", "⊋\uFE00");
        h.Add("varsupsetneqq;", "⫌\uFE00");
        h.Add("vartheta;", "ϑ");
        h.Add("vartriangleleft;", "⊲");
        h.Add("vartriangleright;", "⊳");
        h.Add("vcy;", "в");
        h.Add("vdash;", "⊢");
        h.Add("vee;", "∨");
        h.Add("veebar;", "⊻");
        h.Add("veeeq;", "≚");
        h.Add("vellip;", "⋮");
        // verbar; and vert; give ASCII '|', as VerticalLine; does, while Verbar; and Vert; give a
        // double bar.
        h.Add("verbar;", "|");
        h.Add("vert;", "|");
        h.Add("vfr;", "𝔳");
        h.Add("vltri;", "⊲");
        h.Add("vnsub;", "⊂⃒");
        h.Add("vnsup;", "⊃⃒");
        h.Add("vopf;", "𝕧");
        h.Add("vprop;", "∝");
        h.Add("vrtri;", "⊳");
        h.Add("vscr;", "𝓋");
        h.Add("vsubnE;", "⫋\uFE00");
        h.Add("vsubne;", "⊊\uFE00");
        h.Add("vsupnE;", "⫌\uFE00");
        h.Add("vsupne;", "⊋\uFE00");
        h.Add("vzigzag;", "⦚");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'w' table, stored in slot 48.
    /// </summary>
    private static HtmlEntityTable BuildCharsForw()
    {
        // 11 entries. weierp; and wp; share one value, and so do wr; and wreath;.
        HtmlEntityTable h = new HtmlEntityTable(11);

        h.Add("wcirc;", "ŵ");
        h.Add("wedbar;", "⩟");
        h.Add("wedge;", "∧");
        h.Add("wedgeq;", "≙");
        h.Add("weierp;", "℘");
        h.Add("wfr;", "𝔴");
        h.Add("wopf;", "𝕨");
        h.Add("wp;", "℘");
        h.Add("wr;", "≀");
        h.Add("wreath;", "≀");
        h.Add("wscr;", "𝓌");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'x' table, stored in slot 49.
    /// </summary>
    private static HtmlEntityTable BuildCharsForx()
    {
        // 24 entries. Several x-prefixed large operators repeat values from the big* names in the
        // 'b' table; for example, xcap; and bigcap; give the same symbol.
        HtmlEntityTable h = new HtmlEntityTable(24);

        h.Add("xcap;", "⋂");
        h.Add("xcirc;", "◯");
        h.Add("xcup;", "⋃");
        h.Add("xdtri;", "▽");
        h.Add("xfr;", "𝔵");
        h.Add("xhArr;", "⟺");
        h.Add("xharr;", "⟷");
        h.Add("xi;", "ξ");
        h.Add("xlArr;", "⟸");
        h.Add("xlarr;", "⟵");
        h.Add("xmap;", "⟼");
        h.Add("xnis;", "⋻");
        h.Add("xodot;", "⨀");
        h.Add("xopf;", "𝕩");
        h.Add("xoplus;", "⨁");
        h.Add("xotime;", "⨂");
        h.Add("xrArr;", "⟹");
        h.Add("xrarr;", "⟶");
        h.Add("xscr;", "𝓍");
        h.Add("xsqcup;", "⨆");
        h.Add("xuplus;", "⨄");
        h.Add("xutri;", "△");
        h.Add("xvee;", "⋁");
        h.Add("xwedge;", "⋀");

        return h;
    }

    /// <summary>
    /// Builds the lower-case 'y' table, stored in slot 50.
    /// </summary>
    private static HtmlEntityTable BuildCharsFory()
    {
        // 14 entries. yacute, yen and yuml have bare forms.
        HtmlEntityTable h = new HtmlEntityTable(14);

        h.Add("yacute", "ý");
        h.Add("yacute;", "ý");
        h.Add("yacy;", "я");
        h.Add("ycirc;", "ŷ");
        h.Add("ycy;", "ы");
        h.Add("yen", "¥");
        h.Add("yen;", "¥");
        h.Add("yfr;", "𝔶");
        h.Add("yicy;", "ї");
        h.Add("yopf;", "𝕪");
        h.Add("yscr;", "𝓎");
        h.Add("yucy;", "ю");
        h.Add("yuml", "ÿ");
        h.Add("yuml;", "ÿ");

        return h;
    }

    /// <summary>
    /// The last builder; its table goes into slot 51, the final index of the lookup array.
    /// </summary>
    private static HtmlEntityTable BuildCharsForz()
    {
        // 13 entries, all semicolon-terminated.
        HtmlEntityTable h = new HtmlEntityTable(13);

        h.Add("zacute;", "ź");
        h.Add("zcaron;", "ž");
        h.Add("zcy;", "з");
        h.Add("zdot;", "ż");
        h.Add("zeetrf;", "ℨ");
        h.Add("zeta;", "ζ");
        h.Add("zfr;", "𝔷");
        h.Add("zhcy;", "ж");
        h.Add("zigrarr;", "⇝");
        h.Add("zopf;", "𝕫");
        h.Add("zscr;", "𝓏");
        // zwj; and zwnj; give the invisible joiner characters U+200D and U+200C, written as
        // escapes.
        h.Add("zwj;", "\u200D");
        h.Add("zwnj;", "\u200C");

        return h;
    }
#endregion
}

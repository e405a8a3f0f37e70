/// <summary>
/// Maps Arabic-script characters to their joining behaviour and to positional presentation-form
/// glyphs. The static constructor fills one CharTable. Each key packs a base character into the low
/// 16 bits and a CharContext value shifted left by 16. GetPresentationForm rebuilds the same key to
/// fetch a glyph and falls back to the input character when there is no entry. GetJoiningType does
/// not use the table: it walks a fixed series of code-point ranges, and for any character not
/// listed it uses the category from BidiClassifier.
/// </summary>
internal static class ArabicPresentationForms
{
    /// <summary>
    /// Only the static constructor writes to this table. The runtime runs that constructor once,
    /// before the class is first used, so a lookup never sees a partly filled table.
    /// </summary>
    private static readonly CharTable PresentationForms;

    static ArabicPresentationForms()
    {
        // Each key below is (int)context << 16 | character, which is the key GetPresentationForm
        // builds. For example, 1576 is 0x0628 with context 0, 67112 is 0x0628 | 1 << 16, 132648 is
        // 0x0628 | 2 << 16 and 198184 is 0x0628 | 3 << 16. One letter can therefore own up to four
        // entries.
        PresentationForms = new CharTable();
        // Entries are grouped by base character, mostly in context order 3, 2, 0, 1. The first two
        // keys are 0x0671 with contexts 3 and 2; the next four are 0x067B with all four contexts.
        PresentationForms[198257] = 'ﭐ';
        PresentationForms[132721] = 'ﭑ';
        PresentationForms[198267] = 'ﭒ';
        PresentationForms[132731] = 'ﭓ';
        PresentationForms[1659] = 'ﭔ';
        PresentationForms[67195] = 'ﭕ';
        PresentationForms[198270] = 'ﭖ';
        PresentationForms[132734] = 'ﭗ';
        PresentationForms[1662] = 'ﭘ';
        PresentationForms[67198] = 'ﭙ';
        PresentationForms[198272] = 'ﭚ';
        PresentationForms[132736] = 'ﭛ';
        PresentationForms[1664] = 'ﭜ';
        PresentationForms[67200] = 'ﭝ';
        PresentationForms[198266] = 'ﭞ';
        PresentationForms[132730] = 'ﭟ';
        PresentationForms[1658] = 'ﭠ';
        PresentationForms[67194] = 'ﭡ';
        PresentationForms[198271] = 'ﭢ';
        PresentationForms[132735] = 'ﭣ';
        PresentationForms[1663] = 'ﭤ';
        PresentationForms[67199] = 'ﭥ';
        PresentationForms[198265] = 'ﭦ';
        PresentationForms[132729] = 'ﭧ';
        PresentationForms[1657] = 'ﭨ';
        PresentationForms[67193] = 'ﭩ';
        PresentationForms[198308] = 'ﭪ';
        PresentationForms[132772] = 'ﭫ';
        PresentationForms[1700] = 'ﭬ';
        PresentationForms[67236] = 'ﭭ';
        PresentationForms[198310] = 'ﭮ';
        PresentationForms[132774] = 'ﭯ';
        PresentationForms[1702] = 'ﭰ';
        PresentationForms[67238] = 'ﭱ';
        PresentationForms[198276] = 'ﭲ';
        PresentationForms[132740] = 'ﭳ';
        PresentationForms[1668] = 'ﭴ';
        PresentationForms[67204] = 'ﭵ';
        PresentationForms[198275] = 'ﭶ';
        PresentationForms[132739] = 'ﭷ';
        PresentationForms[1667] = 'ﭸ';
        PresentationForms[67203] = 'ﭹ';
        PresentationForms[198278] = 'ﭺ';
        PresentationForms[132742] = 'ﭻ';
        PresentationForms[1670] = 'ﭼ';
        PresentationForms[67206] = 'ﭽ';
        PresentationForms[198279] = 'ﭾ';
        PresentationForms[132743] = 'ﭿ';
        PresentationForms[1671] = 'ﮀ';
        PresentationForms[67207] = 'ﮁ';
        // 0x068D and its neighbours here have only context 3 and context 2 entries. For context 0
        // or 1 the lookup finds nothing and the letter comes back unchanged. This matches
        // GetJoiningType, which classes 0x0688–0x0699 as right-joining.
        PresentationForms[198285] = 'ﮂ';
        PresentationForms[132749] = 'ﮃ';
        // The table is not in code-point order: 0x068C comes after 0x068D. Each assignment writes
        // its own distinct key, so the order of these lines does not affect lookups.
        PresentationForms[198284] = 'ﮄ';
        PresentationForms[132748] = 'ﮅ';
        PresentationForms[198286] = 'ﮆ';
        PresentationForms[132750] = 'ﮇ';
        PresentationForms[198280] = 'ﮈ';
        PresentationForms[132744] = 'ﮉ';
        PresentationForms[198296] = 'ﮊ';
        PresentationForms[132760] = 'ﮋ';
        PresentationForms[198289] = 'ﮌ';
        PresentationForms[132753] = 'ﮍ';
        PresentationForms[198313] = 'ﮎ';
        PresentationForms[132777] = 'ﮏ';
        PresentationForms[1705] = 'ﮐ';
        PresentationForms[67241] = 'ﮑ';
        PresentationForms[198319] = 'ﮒ';
        PresentationForms[132783] = 'ﮓ';
        PresentationForms[1711] = 'ﮔ';
        PresentationForms[67247] = 'ﮕ';
        PresentationForms[198323] = 'ﮖ';
        PresentationForms[132787] = 'ﮗ';
        PresentationForms[1715] = 'ﮘ';
        PresentationForms[67251] = 'ﮙ';
        PresentationForms[198321] = 'ﮚ';
        PresentationForms[132785] = 'ﮛ';
        PresentationForms[1713] = 'ﮜ';
        PresentationForms[67249] = 'ﮝ';
        PresentationForms[198330] = 'ﮞ';
        PresentationForms[132794] = 'ﮟ';
        PresentationForms[198331] = 'ﮠ';
        PresentationForms[132795] = 'ﮡ';
        PresentationForms[1723] = 'ﮢ';
        PresentationForms[67259] = 'ﮣ';
        // 0x06C0 gets only contexts 3 and 2, while 0x06C1 just below gets all four. This follows
        // GetJoiningType, which returns Right for 0x06C0 and Dual for 0x06C1–0x06C2.
        PresentationForms[198336] = 'ﮤ';
        PresentationForms[132800] = 'ﮥ';
        PresentationForms[198337] = 'ﮦ';
        PresentationForms[132801] = 'ﮧ';
        PresentationForms[1729] = 'ﮨ';
        PresentationForms[67265] = 'ﮩ';
        PresentationForms[198334] = 'ﮪ';
        PresentationForms[132798] = 'ﮫ';
        PresentationForms[1726] = 'ﮬ';
        PresentationForms[67262] = 'ﮭ';
        // 198354 and 198355 are 0x06D2 and 0x06D3 with context 3. The entries after them jump back
        // to 0x06AD, another sign that the table is ordered by glyph rather than by base
        // character.
        PresentationForms[198354] = 'ﮮ';
        PresentationForms[132818] = 'ﮯ';
        PresentationForms[198355] = 'ﮰ';
        PresentationForms[132819] = 'ﮱ';
        PresentationForms[198317] = 'ﯓ';
        PresentationForms[132781] = 'ﯔ';
        PresentationForms[1709] = 'ﯕ';
        PresentationForms[67245] = 'ﯖ';
        PresentationForms[198343] = 'ﯗ';
        PresentationForms[132807] = 'ﯘ';
        PresentationForms[198342] = 'ﯙ';
        PresentationForms[132806] = 'ﯚ';
        PresentationForms[198344] = 'ﯛ';
        PresentationForms[132808] = 'ﯜ';
        // 198263 is 0x0677 with context 3 on its own. 0x0677 has no entry for context 2, 0 or 1,
        // so only the context 3 lookup is shaped.
        PresentationForms[198263] = 'ﯝ';
        PresentationForms[198347] = 'ﯞ';
        PresentationForms[132811] = 'ﯟ';
        PresentationForms[198341] = 'ﯠ';
        PresentationForms[132805] = 'ﯡ';
        PresentationForms[198345] = 'ﯢ';
        PresentationForms[132809] = 'ﯣ';
        PresentationForms[198352] = 'ﯤ';
        PresentationForms[132816] = 'ﯥ';
        PresentationForms[1744] = 'ﯦ';
        PresentationForms[67280] = 'ﯧ';
        // 1609 is 0x0649 with context 0. Together with 198217 and 132681 further down, 0x0649 has
        // all four contexts, but its entries are split across two places in the table.
        PresentationForms[1609] = 'ﯨ';
        PresentationForms[67145] = 'ﯩ';
        // 0x06CC (1740) gets all four contexts, in line with GetJoiningType returning Dual for it.
        PresentationForms[198348] = 'ﯼ';
        PresentationForms[132812] = 'ﯽ';
        PresentationForms[1740] = 'ﯾ';
        PresentationForms[67276] = 'ﯿ';
        // 198177 is 0x0621 with context 3 only. GetJoiningType reports 0x0621 as non-joining, and
        // no other context of it has a glyph.
        PresentationForms[198177] = 'ﺀ';
        // From here the letters 0x0622–0x064A follow in code-point order, skipping those without
        // entries. Each right-joining letter in this run has two entries (contexts 3 and 2). Each
        // dual-joining letter has four, counting the 0x0649 entries placed earlier.
        PresentationForms[198178] = 'ﺁ';
        PresentationForms[132642] = 'ﺂ';
        PresentationForms[198179] = 'ﺃ';
        PresentationForms[132643] = 'ﺄ';
        PresentationForms[198180] = 'ﺅ';
        PresentationForms[132644] = 'ﺆ';
        PresentationForms[198181] = 'ﺇ';
        PresentationForms[132645] = 'ﺈ';
        PresentationForms[198182] = 'ﺉ';
        PresentationForms[132646] = 'ﺊ';
        PresentationForms[1574] = 'ﺋ';
        PresentationForms[67110] = 'ﺌ';
        PresentationForms[198183] = 'ﺍ';
        PresentationForms[132647] = 'ﺎ';
        PresentationForms[198184] = 'ﺏ';
        PresentationForms[132648] = 'ﺐ';
        PresentationForms[1576] = 'ﺑ';
        PresentationForms[67112] = 'ﺒ';
        PresentationForms[198185] = 'ﺓ';
        PresentationForms[132649] = 'ﺔ';
        PresentationForms[198186] = 'ﺕ';
        PresentationForms[132650] = 'ﺖ';
        PresentationForms[1578] = 'ﺗ';
        PresentationForms[67114] = 'ﺘ';
        PresentationForms[198187] = 'ﺙ';
        PresentationForms[132651] = 'ﺚ';
        PresentationForms[1579] = 'ﺛ';
        PresentationForms[67115] = 'ﺜ';
        PresentationForms[198188] = 'ﺝ';
        PresentationForms[132652] = 'ﺞ';
        PresentationForms[1580] = 'ﺟ';
        PresentationForms[67116] = 'ﺠ';
        PresentationForms[198189] = 'ﺡ';
        PresentationForms[132653] = 'ﺢ';
        PresentationForms[1581] = 'ﺣ';
        PresentationForms[67117] = 'ﺤ';
        PresentationForms[198190] = 'ﺥ';
        PresentationForms[132654] = 'ﺦ';
        PresentationForms[1582] = 'ﺧ';
        PresentationForms[67118] = 'ﺨ';
        PresentationForms[198191] = 'ﺩ';
        PresentationForms[132655] = 'ﺪ';
        PresentationForms[198192] = 'ﺫ';
        PresentationForms[132656] = 'ﺬ';
        PresentationForms[198193] = 'ﺭ';
        PresentationForms[132657] = 'ﺮ';
        PresentationForms[198194] = 'ﺯ';
        PresentationForms[132658] = 'ﺰ';
        PresentationForms[198195] = 'ﺱ';
        PresentationForms[132659] = 'ﺲ';
        PresentationForms[1587] = 'ﺳ';
        PresentationForms[67123] = 'ﺴ';
        PresentationForms[198196] = 'ﺵ';
        PresentationForms[132660] = 'ﺶ';
        PresentationForms[1588] = 'ﺷ';
        PresentationForms[67124] = 'ﺸ';
        PresentationForms[198197] = 'ﺹ';
        PresentationForms[132661] = 'ﺺ';
        PresentationForms[1589] = 'ﺻ';
        PresentationForms[67125] = 'ﺼ';
        PresentationForms[198198] = 'ﺽ';
        PresentationForms[132662] = 'ﺾ';
        PresentationForms[1590] = 'ﺿ';
        PresentationForms[67126] = 'ﻀ';
        PresentationForms[198199] = 'ﻁ';
        PresentationForms[132663] = 'ﻂ';
        PresentationForms[1591] = 'ﻃ';
        PresentationForms[67127] = 'ﻄ';
        PresentationForms[198200] = 'ﻅ';
        PresentationForms[132664] = 'ﻆ';
        PresentationForms[1592] = 'ﻇ';
        PresentationForms[67128] = 'ﻈ';
        PresentationForms[198201] = 'ﻉ';
        PresentationForms[132665] = 'ﻊ';
        PresentationForms[1593] = 'ﻋ';
        PresentationForms[67129] = 'ﻌ';
        PresentationForms[198202] = 'ﻍ';
        PresentationForms[132666] = 'ﻎ';
        PresentationForms[1594] = 'ﻏ';
        PresentationForms[67130] = 'ﻐ';
        PresentationForms[198209] = 'ﻑ';
        PresentationForms[132673] = 'ﻒ';
        PresentationForms[1601] = 'ﻓ';
        PresentationForms[67137] = 'ﻔ';
        PresentationForms[198210] = 'ﻕ';
        PresentationForms[132674] = 'ﻖ';
        PresentationForms[1602] = 'ﻗ';
        PresentationForms[67138] = 'ﻘ';
        PresentationForms[198211] = 'ﻙ';
        PresentationForms[132675] = 'ﻚ';
        PresentationForms[1603] = 'ﻛ';
        PresentationForms[67139] = 'ﻜ';
        PresentationForms[198212] = 'ﻝ';
        PresentationForms[132676] = 'ﻞ';
        PresentationForms[1604] = 'ﻟ';
        PresentationForms[67140] = 'ﻠ';
        PresentationForms[198213] = 'ﻡ';
        PresentationForms[132677] = 'ﻢ';
        PresentationForms[1605] = 'ﻣ';
        PresentationForms[67141] = 'ﻤ';
        PresentationForms[198214] = 'ﻥ';
        PresentationForms[132678] = 'ﻦ';
        PresentationForms[1606] = 'ﻧ';
        PresentationForms[67142] = 'ﻨ';
        PresentationForms[198215] = 'ﻩ';
        PresentationForms[132679] = 'ﻪ';
        PresentationForms[1607] = 'ﻫ';
        PresentationForms[67143] = 'ﻬ';
        PresentationForms[198216] = 'ﻭ';
        PresentationForms[132680] = 'ﻮ';
        PresentationForms[198217] = 'ﻯ';
        PresentationForms[132681] = 'ﻰ';
        PresentationForms[198218] = 'ﻱ';
        PresentationForms[132682] = 'ﻲ';
        PresentationForms[1610] = 'ﻳ';
        PresentationForms[67146] = 'ﻴ';
    }

    /// <summary>
    /// Classifies one UTF-16 code unit by how it connects to its neighbours. The explicit checks
    /// ascend by code point and never overlap, so reordering them would change nothing; only the
    /// category fallback must stay last. Example: 0x0644 fails every earlier test, matches
    /// 0x0641–0x0647 and returns Dual.
    /// </summary>
    public static JoiningType GetJoiningType(char ch)
    {
        // 0x0600–0x0603, 0x0608, 0x060B and 0x0621 are fixed as NonJoining here. That result
        // therefore holds whatever BidiClassifier.GetCategory would report for them.
        if (ch is >= '\u0600' and <= '\u0603')
        {
            return JoiningType.NonJoining;
        }
        if (ch == '\u0608')
        {
            return JoiningType.NonJoining;
        }
        if (ch == '\u060B')
        {
            return JoiningType.NonJoining;
        }
        if (ch == '\u0621')
        {
            return JoiningType.NonJoining;
        }
        // Letters that connect only to the preceding letter get Right. Letters that connect on
        // both sides get Dual. Example: 0x0627 returns Right, while 0x0628 next to it returns
        // Dual.
        if (ch is >= '\u0622' and <= '\u0625')
        {
            return JoiningType.Right;
        }
        if (ch == '\u0626')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u0627')
        {
            return JoiningType.Right;
        }
        if (ch == '\u0628')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u0629')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u062A' and <= '\u062E')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u062F' and <= '\u0632')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u0633' and <= '\u063F')
        {
            return JoiningType.Dual;
        }
        // 0x0640 is the only character in this block marked Causing. It forces a join on both
        // sides without being a letter with its own presentation forms here.
        if (ch == '\u0640')
        {
            return JoiningType.Causing;
        }
        if (ch is >= '\u0641' and <= '\u0647')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u0648')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u0649' and <= '\u064A')
        {
            return JoiningType.Dual;
        }
        // Code points in the gaps between listed ranges, such as 0x064B–0x066D or 0x0670, reach
        // the category fallback at the end. Combining marks among them become Transparent and
        // everything else NonJoining.
        if (ch is >= '\u066E' and <= '\u066F')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u0671' and <= '\u0673')
        {
            return JoiningType.Right;
        }
        if (ch == '\u0674')
        {
            return JoiningType.NonJoining;
        }
        if (ch is >= '\u0675' and <= '\u0677')
        {
            return JoiningType.Right;
        }
        // 0x0678–0x0687 and 0x069A–0x06BF are wide Dual ranges, with the Right range 0x0688–0x0699
        // between them. A change at any boundary moves a whole run of letters from one joining
        // type to the other.
        if (ch is >= '\u0678' and <= '\u0687')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u0688' and <= '\u0699')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u069A' and <= '\u06BF')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u06C0')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u06C1' and <= '\u06C2')
        {
            return JoiningType.Dual;
        }
        // From 0x06C3 to 0x06D3 the types alternate almost character by character, so each
        // single-character check here carries its own result.
        if (ch is >= '\u06C3' and <= '\u06CB')
        {
            return JoiningType.Right;
        }
        if (ch == '\u06CC')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u06CD')
        {
            return JoiningType.Right;
        }
        if (ch == '\u06CE')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u06CF')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u06D0' and <= '\u06D1')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u06D2' and <= '\u06D3')
        {
            return JoiningType.Right;
        }
        if (ch == '\u06D5')
        {
            return JoiningType.Right;
        }
        if (ch == '\u06DD')
        {
            return JoiningType.NonJoining;
        }
        if (ch is >= '\u06EE' and <= '\u06EF')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u06FA' and <= '\u06FC')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u06FF')
        {
            return JoiningType.Dual;
        }
        // From 0x0710 the checks cover the next script block and the 0x074D–0x077F range, again
        // alternating Right and Dual. 0x0711 is not listed and therefore goes to the category
        // fallback.
        if (ch == '\u0710')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u0712' and <= '\u0714')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u0715' and <= '\u0719')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u071A' and <= '\u071D')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u071E')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u071F' and <= '\u0727')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u0728')
        {
            return JoiningType.Right;
        }
        if (ch == '\u0729')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u072A')
        {
            return JoiningType.Right;
        }
        if (ch == '\u072B')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u072C')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u072D' and <= '\u072E')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u072F')
        {
            return JoiningType.Right;
        }
        if (ch == '\u074D')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u074E' and <= '\u0758')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u0759' and <= '\u075B')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u075C' and <= '\u076A')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u076B' and <= '\u076C')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u076D' and <= '\u0770')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u0771')
        {
            return JoiningType.Right;
        }
        if (ch == '\u0772')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u0773' and <= '\u0774')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u0775' and <= '\u0777')
        {
            return JoiningType.Dual;
        }
        if (ch is >= '\u0778' and <= '\u0779')
        {
            return JoiningType.Right;
        }
        if (ch is >= '\u077A' and <= '\u077F')
        {
            return JoiningType.Dual;
        }
        // 0x07CA–0x07EA are all Dual and 0x07FA is Causing. This is the last script-specific range
        // before the general checks.
        if (ch is >= '\u07CA' and <= '\u07EA')
        {
            return JoiningType.Dual;
        }
        if (ch == '\u07FA')
        {
            return JoiningType.Causing;
        }
        // 0x200D has to be matched before the category lookup. Its Unicode general category is
        // Format, so if BidiClassifier reports it that way, the fallback would return Transparent
        // instead of Causing.
        if (ch == '\u200D')
        {
            return JoiningType.Causing;
        }
        // Every character not listed above ends up here, including all non-Arabic text.
        // Non-spacing marks, enclosing marks and format characters become Transparent, so they are
        // skipped when deciding whether the letters around them join. Any other category gives
        // NonJoining.
        CharCategory category = BidiClassifier.GetCategory(ch);
        return category switch
        {
            CharCategory.NonSpacingMark => JoiningType.Transparent,
            CharCategory.EnclosingMark  => JoiningType.Transparent,
            CharCategory.Format         => JoiningType.Transparent,
            _                           => JoiningType.NonJoining
        };
    }

    /// <summary>
    /// Returns the glyph stored for ch in the given context, or ch itself when there is none.
    /// Example: 0x0628 with context 1 builds key 67112, which is found, so 'ﺒ' comes back. 'A' with
    /// any context has no entry and is returned unchanged.
    /// </summary>
    public static char GetPresentationForm(char ch, CharContext context)
    {
        // The context goes above bit 15, which no char value reaches. Two different (char,
        // context) pairs therefore never share a key.
        int k = ch | (int)context << 16;
        char ch2 = PresentationForms[k];
        // A missing key shows up as a value that CharTable.IsEmpty accepts. In that case the
        // unshaped input character is the result.
        if (!CharTable.IsEmpty(ch2))
        {
            return ch2;
        }
        return ch;
    }
}

/// <summary>
/// Maps chart shape names to ChartShapeType codes and back through one NameCodeTable that the
/// static constructor fills once. Neither ConvertShapeType overload throws on a miss: an unknown
/// name yields code 0, and a code with no entry yields an empty string. The table holds 187 entries
/// whose codes cover 1 through 187, each exactly once. No entry uses 0, so the name fallback and
/// the code fallback line up.
/// </summary>
internal static class ChartShapeTypeConverter
{
    /// <summary>
    /// The static constructor fills this before any member runs, and nothing reassigns it
    /// afterwards, so both conversions read the same entries.
    /// </summary>
    private static readonly NameCodeTable shapeTypes;

    static ChartShapeTypeConverter()
    {
        // The entries are not in numeric order. Any code from 1 to 187 given to a new entry would
        // repeat one that is already present.
        NameCodeTable table = new NameCodeTable();
        // The first three entries take codes 39 to 41, and the next three take 33 to 35.
        table.Add(StringTable2.Lookup(-2076777078), 39);
        table.Add(StringTable2.Lookup(-2076777033), 40);
        table.Add(StringTable2.Lookup(-2076776996), 41);
        table.Add(StringTable2.Lookup(-2076776967), 33);
        table.Add(StringTable2.Lookup(-2076776980), 34);
        table.Add(StringTable2.Lookup(-2076777449), 35);
        // The next twelve entries, down to the one for 146, cover codes 136 to 147 once each, in
        // shuffled order.
        table.Add(StringTable2.Lookup(-2076777414), 141);
        table.Add(StringTable2.Lookup(-2076777381), 143);
        table.Add(StringTable2.Lookup(-2076777401), 136);
        table.Add(StringTable2.Lookup(-2076777361), 145);
        table.Add(StringTable2.Lookup(-2076777324), 142);
        table.Add(StringTable2.Lookup(-2076777282), 140);
        table.Add(StringTable2.Lookup(-2076777256), 138);
        table.Add(StringTable2.Lookup(-2076777279), 137);
        table.Add(StringTable2.Lookup(-2076777238), 139);
        table.Add(StringTable2.Lookup(-2076776684), 147);
        table.Add(StringTable2.Lookup(-2076776644), 144);
        table.Add(StringTable2.Lookup(-2076776613), 146);
        // Codes 22 to 25 follow in a row, and the nearby groups 36 to 38, 30 to 32 and 26 to 29
        // are also contiguous.
        table.Add(StringTable2.Lookup(-2076776637), 22);
        table.Add(StringTable2.Lookup(-2076776586), 23);
        table.Add(StringTable2.Lookup(-2076776551), 24);
        table.Add(StringTable2.Lookup(-2076776564), 25);
        table.Add(StringTable2.Lookup(-2076720531), 78);
        table.Add(StringTable2.Lookup(-2076776521), 36);
        table.Add(StringTable2.Lookup(-2076776486), 37);
        table.Add(StringTable2.Lookup(-2076776499), 38);
        // These entries, 134 and 133, together with 135 further down, fill in the block of codes
        // from 133 to 147.
        table.Add(StringTable2.Lookup(-2076776464), 134);
        table.Add(StringTable2.Lookup(-2076776480), 133);
        table.Add(StringTable2.Lookup(-2076776938), 30);
        table.Add(StringTable2.Lookup(-2076776953), 31);
        table.Add(StringTable2.Lookup(-2076776912), 32);
        table.Add(StringTable2.Lookup(-2076776927), 19);
        table.Add(StringTable2.Lookup(-2076776865), 44);
        table.Add(StringTable2.Lookup(-2076776887), 98);
        table.Add(StringTable2.Lookup(-2076776834), 15);
        table.Add(StringTable2.Lookup(-2076776853), 26);
        table.Add(StringTable2.Lookup(-2076776804), 27);
        table.Add(StringTable2.Lookup(-2076776827), 28);
        table.Add(StringTable2.Lookup(-2076776786), 29);
        table.Add(StringTable2.Lookup(-2076776745), 97);
        table.Add(StringTable2.Lookup(-2076776711), 95);
        table.Add(StringTable2.Lookup(-2076776733), 94);
        table.Add(StringTable2.Lookup(-2076796652), 96);
        table.Add(StringTable2.Lookup(-2076796616), 4);
        table.Add(StringTable2.Lookup(-2076796630), 20);
        table.Add(StringTable2.Lookup(-2076796634), 135);
        table.Add(StringTable2.Lookup(-2076796587), 62);
        table.Add(StringTable2.Lookup(-2076796603), 74);
        // Code 3 sits here; the low codes from 1 to 21 are spread through the table rather than
        // grouped.
        table.Add(StringTable2.Lookup(-2076904243), 3);
        // The thirty-one entries starting here, ending with code 108, together cover codes 99 to
        // 129 once each.
        table.Add(StringTable2.Lookup(-2076796562), 99);
        table.Add(StringTable2.Lookup(-2076796526), 100);
        table.Add(StringTable2.Lookup(-2076796539), 128);
        table.Add(StringTable2.Lookup(-2076796507), 117);
        table.Add(StringTable2.Lookup(-2076796466), 112);
        table.Add(StringTable2.Lookup(-2076796427), 102);
        table.Add(StringTable2.Lookup(-2076796899), 127);
        table.Add(StringTable2.Lookup(-2076796928), 126);
        table.Add(StringTable2.Lookup(-2076796887), 106);
        table.Add(StringTable2.Lookup(-2076796847), 119);
        table.Add(StringTable2.Lookup(-2076796806), 103);
        table.Add(StringTable2.Lookup(-2076796825), 105);
        table.Add(StringTable2.Lookup(-2076796800), 124);
        table.Add(StringTable2.Lookup(-2076796756), 125);
        table.Add(StringTable2.Lookup(-2076796728), 123);
        table.Add(StringTable2.Lookup(-2076796684), 110);
        table.Add(StringTable2.Lookup(-2076796143), 111);
        table.Add(StringTable2.Lookup(-2076796110), 120);
        table.Add(StringTable2.Lookup(-2076796123), 107);
        table.Add(StringTable2.Lookup(-2076796096), 121);
        table.Add(StringTable2.Lookup(-2076796062), 129);
        table.Add(StringTable2.Lookup(-2076796030), 122);
        table.Add(StringTable2.Lookup(-2076795987), 116);
        table.Add(StringTable2.Lookup(-2076795949), 104);
        table.Add(StringTable2.Lookup(-2076795918), 109);
        table.Add(StringTable2.Lookup(-2076796385), 101);
        table.Add(StringTable2.Lookup(-2076796416), 113);
        table.Add(StringTable2.Lookup(-2076796371), 114);
        table.Add(StringTable2.Lookup(-2076796342), 118);
        table.Add(StringTable2.Lookup(-2076796290), 115);
        table.Add(StringTable2.Lookup(-2076796257), 108);
        // From here down to code 16, the entries mix codes between 1 and 132 in no numeric order.
        table.Add(StringTable2.Lookup(-2076796283), 60);
        table.Add(StringTable2.Lookup(-2076796246), 9);
        table.Add(StringTable2.Lookup(-2076796252), 14);
        table.Add(StringTable2.Lookup(-2076796204), 91);
        table.Add(StringTable2.Lookup(-2076796163), 66);
        table.Add(StringTable2.Lookup(-2076796192), 67);
        table.Add(StringTable2.Lookup(-2076764990), 61);
        table.Add(StringTable2.Lookup(-2076795637), 71);
        table.Add(StringTable2.Lookup(-2076795588), 81);
        table.Add(StringTable2.Lookup(-2076795604), 79);
        table.Add(StringTable2.Lookup(-2076764961), 64);
        table.Add(StringTable2.Lookup(-2076795566), 75);
        table.Add(StringTable2.Lookup(-2076795522), 68);
        table.Add(StringTable2.Lookup(-2076795550), 17);
        table.Add(StringTable2.Lookup(-2076795489), 132);
        table.Add(StringTable2.Lookup(-2076795500), 46);
        table.Add(StringTable2.Lookup(-2076795516), 87);
        table.Add(StringTable2.Lookup(-2076795476), 10);
        table.Add(StringTable2.Lookup(-2076795426), 7);
        table.Add(StringTable2.Lookup(-2076795454), 45);
        table.Add(StringTable2.Lookup(-2076795405), 18);
        table.Add(StringTable2.Lookup(-2076887630), 11);
        // Code 1 is the lowest code in the table.
        table.Add(StringTable2.Lookup(-2076717074), 1);
        table.Add(StringTable2.Lookup(-2076795410), 42);
        table.Add(StringTable2.Lookup(-2076795879), 43);
        table.Add(StringTable2.Lookup(-2076764942), 13);
        table.Add(StringTable2.Lookup(-2076795893), 72);
        table.Add(StringTable2.Lookup(-2076795853), 82);
        table.Add(StringTable2.Lookup(-2076795870), 80);
        table.Add(StringTable2.Lookup(-2076795817), 89);
        table.Add(StringTable2.Lookup(-2076795834), 53);
        table.Add(StringTable2.Lookup(-2076795791), 55);
        table.Add(StringTable2.Lookup(-2076795796), 47);
        table.Add(StringTable2.Lookup(-2076795752), 50);
        table.Add(StringTable2.Lookup(-2076795756), 21);
        table.Add(StringTable2.Lookup(-2076795725), 86);
        table.Add(StringTable2.Lookup(-2076795685), 131);
        table.Add(StringTable2.Lookup(-2076795695), 5);
        table.Add(StringTable2.Lookup(-2076795710), 63);
        table.Add(StringTable2.Lookup(-2076795652), 73);
        table.Add(StringTable2.Lookup(-2076795673), 65);
        table.Add(StringTable2.Lookup(-2076795115), 76);
        table.Add(StringTable2.Lookup(-2076795076), 90);
        table.Add(StringTable2.Lookup(-2076795097), 59);
        table.Add(StringTable2.Lookup(-2076795044), 58);
        table.Add(StringTable2.Lookup(-2076795014), 56);
        table.Add(StringTable2.Lookup(-2076795037), 57);
        table.Add(StringTable2.Lookup(-2076794993), 2);
        table.Add(StringTable2.Lookup(-2076794945), 6);
        table.Add(StringTable2.Lookup(-2076794962), 77);
        table.Add(StringTable2.Lookup(-2076794921), 70);
        table.Add(StringTable2.Lookup(-2076794937), 83);
        table.Add(StringTable2.Lookup(-2076794891), 85);
        table.Add(StringTable2.Lookup(-2076794907), 84);
        table.Add(StringTable2.Lookup(-2076795381), 12);
        table.Add(StringTable2.Lookup(-2076795385), 93);
        table.Add(StringTable2.Lookup(-2076795338), 8);
        table.Add(StringTable2.Lookup(-2076795354), 130);
        table.Add(StringTable2.Lookup(-2076795313), 69);
        table.Add(StringTable2.Lookup(-2076765071), 92);
        table.Add(StringTable2.Lookup(-2076765010), 88);
        table.Add(StringTable2.Lookup(-2076795269), 16);
        // Codes 155 and 156 here, and 148 to 154 at the end of the table, extend the 133 to 147
        // block. Between them, codes 48, 49, 51, 52 and 54 form their own small run.
        table.Add(StringTable2.Lookup(-2076795279), 155);
        table.Add(StringTable2.Lookup(-2076795294), 156);
        table.Add(StringTable2.Lookup(-2076795234), 48);
        table.Add(StringTable2.Lookup(-2076795254), 49);
        table.Add(StringTable2.Lookup(-2076795258), 51);
        table.Add(StringTable2.Lookup(-2076795215), 52);
        table.Add(StringTable2.Lookup(-2076795220), 54);
        // The thirty-one entries from here cover codes 157 to 187 once each, with a few out of
        // order, such as 164 placed after 169.
        table.Add(StringTable2.Lookup(-2076795169), 157);
        table.Add(StringTable2.Lookup(-2076795187), 158);
        table.Add(StringTable2.Lookup(-2076795138), 159);
        table.Add(StringTable2.Lookup(-2076795155), 160);
        table.Add(StringTable2.Lookup(-2076798692), 161);
        table.Add(StringTable2.Lookup(-2076798710), 162);
        table.Add(StringTable2.Lookup(-2076798661), 163);
        table.Add(StringTable2.Lookup(-2076798667), 167);
        table.Add(StringTable2.Lookup(-2076798684), 168);
        table.Add(StringTable2.Lookup(-2076798636), 165);
        table.Add(StringTable2.Lookup(-2076798652), 166);
        table.Add(StringTable2.Lookup(-2076798615), 169);
        table.Add(StringTable2.Lookup(-2076798562), 164);
        table.Add(StringTable2.Lookup(-2076798577), 170);
        table.Add(StringTable2.Lookup(-2076765138), 171);
        table.Add(StringTable2.Lookup(-2076798549), 172);
        table.Add(StringTable2.Lookup(-2076765111), 173);
        table.Add(StringTable2.Lookup(-2076798499), 174);
        table.Add(StringTable2.Lookup(-2076798519), 176);
        table.Add(StringTable2.Lookup(-2076798524), 177);
        table.Add(StringTable2.Lookup(-2076798480), 178);
        table.Add(StringTable2.Lookup(-2076798484), 175);
        table.Add(StringTable2.Lookup(-2076798948), 179);
        table.Add(StringTable2.Lookup(-2076798962), 181);
        table.Add(StringTable2.Lookup(-2076798915), 180);
        table.Add(StringTable2.Lookup(-2076798931), 182);
        table.Add(StringTable2.Lookup(-2076798888), 183);
        table.Add(StringTable2.Lookup(-2076798897), 184);
        table.Add(StringTable2.Lookup(-2076798853), 185);
        table.Add(StringTable2.Lookup(-2076798869), 186);
        table.Add(StringTable2.Lookup(-2076798821), 187);
        // The last seven entries cover codes 148 to 154, and with them every number from 1 to 187
        // has exactly one entry.
        table.Add(StringTable2.Lookup(-2076798826), 148);
        table.Add(StringTable2.Lookup(-2076798842), 150);
        table.Add(StringTable2.Lookup(-2076798806), 149);
        table.Add(StringTable2.Lookup(-2076798754), 151);
        table.Add(StringTable2.Lookup(-2076798782), 152);
        table.Add(StringTable2.Lookup(-2076798735), 154);
        table.Add(StringTable2.Lookup(-2076798748), 153);
        // The table reaches the static field only after all 187 Add calls have run.
        shapeTypes = table;
    }

    /// <summary>
    /// Returns the code for a name by casting it directly to ChartShapeType. A name with no entry
    /// gives the fallback 0, which no entry uses, so a miss cannot be mistaken for any listed
    /// shape.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartShapeType ConvertShapeType(string name)
    {
        return (ZenbeMex.Drawing.Charts.ChartShapeType)shapeTypes.GetCodeOr(name, 0);
    }

    /// <summary>
    /// Looks up the name for the enum's integer value. For example, an unknown name converts to 0,
    /// and passing that 0 back here finds no entry and returns string.Empty, as does any value
    /// above 187.
    /// </summary>
    internal static string ConvertShapeType(ZenbeMex.Drawing.Charts.ChartShapeType shapeType)
    {
        return shapeTypes.GetNameOr((int)shapeType, string.Empty);
    }
}

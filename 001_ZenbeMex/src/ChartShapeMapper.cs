/*
 * Keeps a fixed two-way table between names read from StringTable and ChartShapeType values, built
 * once by the static constructor before any lookup. ParseChartShape turns a name into its value
 * and FormatChartShape turns a value back into its name, both through SymbolTable, with 0 and the
 * empty string as the results for anything not in the table. The table has 187 pairs whose ids
 * cover 1 through 187, each exactly once, so 0 is never a stored id and a parse result of 0 can
 * only mean no match.
 */
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Conversion table that maintains a consistent mapping between shape type ids and shape type names
/// </summary>
internal static class ChartShapeMapper
{
    /// <summary>
    /// Filled only in the static constructor, which the runtime runs before either lookup method
    /// can read it; nothing in this class changes it afterwards.
    /// </summary>
    private static readonly SymbolTable shapeTypes;

    /// <summary>
    /// Contains shape type mappings
    /// </summary>
    static ChartShapeMapper()
    {
        // The pairs are not added in id order. Because each id from 1 to 187 appears once, the Add
        // lines can be moved freely as long as each name stays with its id; a new pair needs an id
        // outside that range to keep ids unique.
        shapeTypes = new SymbolTable();
        // The table starts with 39 to 41 and 33 to 35, then moves on to the 136 to 147 group.
        shapeTypes.Add(StringTable.GetString(1247265834), 39);
        shapeTypes.Add(StringTable.GetString(1247265815), 40);
        shapeTypes.Add(StringTable.GetString(1247263740), 41);
        shapeTypes.Add(StringTable.GetString(1247263705), 33);
        shapeTypes.Add(StringTable.GetString(1247263692), 34);
        shapeTypes.Add(StringTable.GetString(1247263671), 35);
        // The twelve ids from 136 through 147 are all added in this run, in mixed order starting
        // 141, 143, 136.
        shapeTypes.Add(StringTable.GetString(1247263642), 141);
        shapeTypes.Add(StringTable.GetString(1247263611), 143);
        shapeTypes.Add(StringTable.GetString(1247263591), 136);
        shapeTypes.Add(StringTable.GetString(1247263567), 145);
        shapeTypes.Add(StringTable.GetString(1247263540), 142);
        shapeTypes.Add(StringTable.GetString(1247263518), 140);
        shapeTypes.Add(StringTable.GetString(1247263480), 138);
        shapeTypes.Add(StringTable.GetString(1247263457), 137);
        shapeTypes.Add(StringTable.GetString(1247263434), 139);
        shapeTypes.Add(StringTable.GetString(1247263412), 147);
        shapeTypes.Add(StringTable.GetString(1247263388), 144);
        shapeTypes.Add(StringTable.GetString(1247263355), 146);
        // Ids 22 to 25 come next, followed by the single 78 and then 36 to 38.
        shapeTypes.Add(StringTable.GetString(1247263331), 22);
        shapeTypes.Add(StringTable.GetString(1247263318), 23);
        shapeTypes.Add(StringTable.GetString(1247263289), 24);
        shapeTypes.Add(StringTable.GetString(1247263276), 25);
        shapeTypes.Add(StringTable.GetString(1247208841), 78);
        shapeTypes.Add(StringTable.GetString(1247263255), 36);
        shapeTypes.Add(StringTable.GetString(1247263226), 37);
        shapeTypes.Add(StringTable.GetString(1247263213), 38);
        // Here the table picks up 133 and 134, then the 30 to 32 and 26 to 29 ranges separated by
        // 19, 44, 98 and 15, and then 94 to 97.
        shapeTypes.Add(StringTable.GetString(1247263184), 134);
        shapeTypes.Add(StringTable.GetString(1247263168), 133);
        shapeTypes.Add(StringTable.GetString(1247263158), 30);
        shapeTypes.Add(StringTable.GetString(1247263143), 31);
        shapeTypes.Add(StringTable.GetString(1247263120), 32);
        shapeTypes.Add(StringTable.GetString(1247263105), 19);
        shapeTypes.Add(StringTable.GetString(1247263103), 44);
        shapeTypes.Add(StringTable.GetString(1247263081), 98);
        shapeTypes.Add(StringTable.GetString(1247263070), 15);
        shapeTypes.Add(StringTable.GetString(1247263051), 26);
        shapeTypes.Add(StringTable.GetString(1247263036), 27);
        shapeTypes.Add(StringTable.GetString(1247263013), 28);
        shapeTypes.Add(StringTable.GetString(1247262990), 29);
        shapeTypes.Add(StringTable.GetString(1247262967), 97);
        shapeTypes.Add(StringTable.GetString(1247262937), 95);
        shapeTypes.Add(StringTable.GetString(1247262915), 94);
        shapeTypes.Add(StringTable.GetString(1247262900), 96);
        // Ids 4 and 3 are added in this stretch among larger ones, together with 20, 135, 62 and
        // 74, before the 99 to 129 block.
        shapeTypes.Add(StringTable.GetString(1247262872), 4);
        shapeTypes.Add(StringTable.GetString(1247262858), 20);
        shapeTypes.Add(StringTable.GetString(1247262854), 135);
        shapeTypes.Add(StringTable.GetString(1247262837), 62);
        shapeTypes.Add(StringTable.GetString(1247262821), 74);
        shapeTypes.Add(StringTable.GetString(1247139200), 3);
        // This run, ending with 108, adds every id from 99 through 129 exactly once, in mixed
        // order.
        shapeTypes.Add(StringTable.GetString(1247262798), 99);
        shapeTypes.Add(StringTable.GetString(1247262770), 100);
        shapeTypes.Add(StringTable.GetString(1247262757), 128);
        shapeTypes.Add(StringTable.GetString(1247262725), 117);
        shapeTypes.Add(StringTable.GetString(1247264750), 112);
        shapeTypes.Add(StringTable.GetString(1247264725), 102);
        shapeTypes.Add(StringTable.GetString(1247264701), 127);
        shapeTypes.Add(StringTable.GetString(1247264672), 126);
        shapeTypes.Add(StringTable.GetString(1247264649), 106);
        shapeTypes.Add(StringTable.GetString(1247264625), 119);
        shapeTypes.Add(StringTable.GetString(1247264602), 103);
        shapeTypes.Add(StringTable.GetString(1247264583), 105);
        shapeTypes.Add(StringTable.GetString(1247264544), 124);
        shapeTypes.Add(StringTable.GetString(1247264524), 125);
        shapeTypes.Add(StringTable.GetString(1247264488), 123);
        shapeTypes.Add(StringTable.GetString(1247264468), 110);
        shapeTypes.Add(StringTable.GetString(1247264433), 111);
        shapeTypes.Add(StringTable.GetString(1247264402), 120);
        shapeTypes.Add(StringTable.GetString(1247264389), 107);
        shapeTypes.Add(StringTable.GetString(1247264352), 121);
        shapeTypes.Add(StringTable.GetString(1247264322), 129);
        shapeTypes.Add(StringTable.GetString(1247264290), 122);
        shapeTypes.Add(StringTable.GetString(1247264269), 116);
        shapeTypes.Add(StringTable.GetString(1247264243), 104);
        shapeTypes.Add(StringTable.GetString(1247264210), 109);
        shapeTypes.Add(StringTable.GetString(1247264191), 101);
        shapeTypes.Add(StringTable.GetString(1247264160), 113);
        shapeTypes.Add(StringTable.GetString(1247264141), 114);
        shapeTypes.Add(StringTable.GetString(1247264106), 118);
        shapeTypes.Add(StringTable.GetString(1247264094), 115);
        shapeTypes.Add(StringTable.GetString(1247264063), 108);
        // The next run adds most of the remaining ids below 94 plus 130 to 132, again unordered;
        // the smallest id, 1, is added in this run.
        shapeTypes.Add(StringTable.GetString(1247264037), 60);
        shapeTypes.Add(StringTable.GetString(1247264010), 9);
        shapeTypes.Add(StringTable.GetString(1247264004), 14);
        shapeTypes.Add(StringTable.GetString(1247263988), 91);
        shapeTypes.Add(StringTable.GetString(1247263965), 66);
        shapeTypes.Add(StringTable.GetString(1247263936), 67);
        shapeTypes.Add(StringTable.GetString(1247161009), 61);
        shapeTypes.Add(StringTable.GetString(1247263915), 71);
        shapeTypes.Add(StringTable.GetString(1247263900), 81);
        shapeTypes.Add(StringTable.GetString(1247263884), 79);
        shapeTypes.Add(StringTable.GetString(1247161038), 64);
        shapeTypes.Add(StringTable.GetString(1247263858), 75);
        shapeTypes.Add(StringTable.GetString(1247263838), 68);
        shapeTypes.Add(StringTable.GetString(1247263810), 17);
        shapeTypes.Add(StringTable.GetString(1247263807), 132);
        shapeTypes.Add(StringTable.GetString(1247263796), 46);
        shapeTypes.Add(StringTable.GetString(1247263780), 87);
        shapeTypes.Add(StringTable.GetString(1247263756), 10);
        shapeTypes.Add(StringTable.GetString(1247261694), 7);
        shapeTypes.Add(StringTable.GetString(1247261666), 45);
        shapeTypes.Add(StringTable.GetString(1247261651), 18);
        shapeTypes.Add(StringTable.GetString(1247024821), 11);
        shapeTypes.Add(StringTable.GetString(1247208258), 1);
        shapeTypes.Add(StringTable.GetString(1247261646), 42);
        shapeTypes.Add(StringTable.GetString(1247261625), 43);
        shapeTypes.Add(StringTable.GetString(1247160993), 13);
        shapeTypes.Add(StringTable.GetString(1247261611), 72);
        shapeTypes.Add(StringTable.GetString(1247261587), 82);
        shapeTypes.Add(StringTable.GetString(1247261570), 80);
        shapeTypes.Add(StringTable.GetString(1247261559), 89);
        shapeTypes.Add(StringTable.GetString(1247261542), 53);
        shapeTypes.Add(StringTable.GetString(1247261521), 55);
        shapeTypes.Add(StringTable.GetString(1247261516), 47);
        shapeTypes.Add(StringTable.GetString(1247261496), 50);
        shapeTypes.Add(StringTable.GetString(1247261492), 21);
        shapeTypes.Add(StringTable.GetString(1247261459), 86);
        shapeTypes.Add(StringTable.GetString(1247261435), 131);
        shapeTypes.Add(StringTable.GetString(1247261425), 5);
        shapeTypes.Add(StringTable.GetString(1247261410), 63);
        shapeTypes.Add(StringTable.GetString(1247261404), 73);
        shapeTypes.Add(StringTable.GetString(1247261383), 65);
        shapeTypes.Add(StringTable.GetString(1247261365), 76);
        shapeTypes.Add(StringTable.GetString(1247261340), 90);
        shapeTypes.Add(StringTable.GetString(1247261319), 59);
        shapeTypes.Add(StringTable.GetString(1247261308), 58);
        shapeTypes.Add(StringTable.GetString(1247261274), 56);
        shapeTypes.Add(StringTable.GetString(1247261251), 57);
        shapeTypes.Add(StringTable.GetString(1247261231), 2);
        shapeTypes.Add(StringTable.GetString(1247261215), 6);
        shapeTypes.Add(StringTable.GetString(1247261198), 77);
        shapeTypes.Add(StringTable.GetString(1247261175), 70);
        shapeTypes.Add(StringTable.GetString(1247261159), 83);
        shapeTypes.Add(StringTable.GetString(1247261141), 85);
        shapeTypes.Add(StringTable.GetString(1247261125), 84);
        shapeTypes.Add(StringTable.GetString(1247261099), 12);
        shapeTypes.Add(StringTable.GetString(1247261095), 93);
        shapeTypes.Add(StringTable.GetString(1247261078), 8);
        shapeTypes.Add(StringTable.GetString(1247261062), 130);
        shapeTypes.Add(StringTable.GetString(1247261039), 69);
        shapeTypes.Add(StringTable.GetString(1247161120), 92);
        shapeTypes.Add(StringTable.GetString(1247161053), 88);
        shapeTypes.Add(StringTable.GetString(1247261019), 16);
        // The rest adds 155 to 187 in mostly rising order, with 48, 49, 51, 52 and 54 placed after
        // 156 and with small swaps such as 167 and 168 coming before 165 and 166.
        shapeTypes.Add(StringTable.GetString(1247261009), 155);
        shapeTypes.Add(StringTable.GetString(1247260994), 156);
        shapeTypes.Add(StringTable.GetString(1247260990), 48);
        shapeTypes.Add(StringTable.GetString(1247260970), 49);
        shapeTypes.Add(StringTable.GetString(1247260966), 51);
        shapeTypes.Add(StringTable.GetString(1247260945), 52);
        shapeTypes.Add(StringTable.GetString(1247260940), 54);
        shapeTypes.Add(StringTable.GetString(1247260927), 157);
        shapeTypes.Add(StringTable.GetString(1247260909), 158);
        shapeTypes.Add(StringTable.GetString(1247260894), 159);
        shapeTypes.Add(StringTable.GetString(1247260877), 160);
        shapeTypes.Add(StringTable.GetString(1247260860), 161);
        shapeTypes.Add(StringTable.GetString(1247260842), 162);
        shapeTypes.Add(StringTable.GetString(1247260827), 163);
        shapeTypes.Add(StringTable.GetString(1247260821), 167);
        shapeTypes.Add(StringTable.GetString(1247260804), 168);
        shapeTypes.Add(StringTable.GetString(1247260788), 165);
        shapeTypes.Add(StringTable.GetString(1247260772), 166);
        shapeTypes.Add(StringTable.GetString(1247260745), 169);
        shapeTypes.Add(StringTable.GetString(1247260734), 164);
        shapeTypes.Add(StringTable.GetString(1247260719), 170);
        shapeTypes.Add(StringTable.GetString(1247161181), 171);
        shapeTypes.Add(StringTable.GetString(1247260683), 172);
        shapeTypes.Add(StringTable.GetString(1247161144), 173);
        shapeTypes.Add(StringTable.GetString(1247262717), 174);
        shapeTypes.Add(StringTable.GetString(1247262697), 176);
        shapeTypes.Add(StringTable.GetString(1247262692), 177);
        shapeTypes.Add(StringTable.GetString(1247262672), 178);
        shapeTypes.Add(StringTable.GetString(1247262668), 175);
        shapeTypes.Add(StringTable.GetString(1247262652), 179);
        shapeTypes.Add(StringTable.GetString(1247262638), 181);
        shapeTypes.Add(StringTable.GetString(1247262621), 180);
        shapeTypes.Add(StringTable.GetString(1247262605), 182);
        shapeTypes.Add(StringTable.GetString(1247262584), 183);
        shapeTypes.Add(StringTable.GetString(1247262575), 184);
        shapeTypes.Add(StringTable.GetString(1247262555), 185);
        shapeTypes.Add(StringTable.GetString(1247262539), 186);
        shapeTypes.Add(StringTable.GetString(1247262523), 187);
        // The last pairs cover 148 through 154, which completes the range even though 187 was
        // already added above them.
        shapeTypes.Add(StringTable.GetString(1247262518), 148);
        shapeTypes.Add(StringTable.GetString(1247262502), 150);
        shapeTypes.Add(StringTable.GetString(1247262474), 149);
        shapeTypes.Add(StringTable.GetString(1247262462), 151);
        shapeTypes.Add(StringTable.GetString(1247262434), 152);
        shapeTypes.Add(StringTable.GetString(1247262417), 154);
        shapeTypes.Add(StringTable.GetString(1247262404), 153);
    }

    /// <summary>
    /// Gets the ShapeType for the shapeTypeId.
    /// </summary>
    internal static ChartShapeType ParseChartShape(string id)
    {
        // The cast from int to the enum does not check that the value is declared, so a stored id
        // becomes that enum value and an unknown name becomes (ChartShapeType)0. Example: a name
        // stored with 39 returns (ChartShapeType)39.
        return (ChartShapeType)shapeTypes.GetIdOrDefault(id, 0);
    }

    /// <summary>
    /// Gets the shapeTypeId for the ShapeType <paramref name="shapeType"/>.
    /// </summary>
    internal static string FormatChartShape(ChartShapeType shapeType)
    {
        // Any value outside 1 to 187, including 0, has no stored id and yields the empty string; a
        // value inside the range returns the name added with it.
        return shapeTypes.GetNameOrDefault((int)shapeType, string.Empty);
    }
}

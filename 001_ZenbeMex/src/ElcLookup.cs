/// <summary>
/// Maps names, each fetched from StringTable by numeric id, to ColorValue members. The map is
/// filled once in the static constructor, and lookups go through LookupKind. It receives 190
/// entries covering every member from Named0 to Named139, so 50 entries are extra names for a value
/// that already has one. Several stretches repeat an earlier run of values under new ids: the
/// Named21 to Named37 run, the Named63 to Named75 run and the Named83 to Named89 run. LookupKind
/// turns a null result into ColorValue.Unknown.
/// </summary>
internal static class ElcLookup
{
    /// <summary>
    /// Filled only in the static constructor; LookupKind only reads it.
    /// </summary>
    private static readonly LazyMap<ColorValue> colorsByName;

    static ElcLookup()
    {
        colorsByName = new LazyMap<ColorValue>(false);
        // The first run maps ids in order to Named0 through Named25, one name per value.
        colorsByName.Add(StringTable.GetString(1247027365), ColorValue.Named0);
        colorsByName.Add(StringTable.GetString(1247027349), ColorValue.Named1);
        colorsByName.Add(StringTable.GetString(1247027322), ColorValue.Named2);
        colorsByName.Add(StringTable.GetString(1247027319), ColorValue.Named3);
        colorsByName.Add(StringTable.GetString(1247027302), ColorValue.Named4);
        colorsByName.Add(StringTable.GetString(1247027282), ColorValue.Named5);
        colorsByName.Add(StringTable.GetString(1247027278), ColorValue.Named6);
        colorsByName.Add(StringTable.GetString(1247027257), ColorValue.Named7);
        colorsByName.Add(StringTable.GetString(1247027253), ColorValue.Named8);
        colorsByName.Add(StringTable.GetString(1247027224), ColorValue.Named9);
        colorsByName.Add(StringTable.GetString(1247027221), ColorValue.Named10);
        colorsByName.Add(StringTable.GetString(1247027204), ColorValue.Named11);
        colorsByName.Add(StringTable.GetString(1247029232), ColorValue.Named12);
        colorsByName.Add(StringTable.GetString(1247029216), ColorValue.Named13);
        colorsByName.Add(StringTable.GetString(1247029200), ColorValue.Named14);
        colorsByName.Add(StringTable.GetString(1247029191), ColorValue.Named15);
        colorsByName.Add(StringTable.GetString(1247029175), ColorValue.Named16);
        colorsByName.Add(StringTable.GetString(1247029155), ColorValue.Named17);
        colorsByName.Add(StringTable.GetString(1247029142), ColorValue.Named18);
        colorsByName.Add(StringTable.GetString(1247029127), ColorValue.Named19);
        colorsByName.Add(StringTable.GetString(1247029105), ColorValue.Named20);
        colorsByName.Add(StringTable.GetString(1247029102), ColorValue.Named21);
        colorsByName.Add(StringTable.GetString(1247029087), ColorValue.Named22);
        colorsByName.Add(StringTable.GetString(1247029064), ColorValue.Named23);
        colorsByName.Add(StringTable.GetString(1247029052), ColorValue.Named24);
        colorsByName.Add(StringTable.GetString(1247029037), ColorValue.Named25);
        // A second id for Named24, so LookupKind returns Named24 for either of the two ids.
        colorsByName.Add(StringTable.GetString(1247029021), ColorValue.Named24);
        // New values continue in order from Named26 to Named35, and Named35 then gets a second id
        // on the following entry.
        colorsByName.Add(StringTable.GetString(1247029006), ColorValue.Named26);
        colorsByName.Add(StringTable.GetString(1247028990), ColorValue.Named27);
        colorsByName.Add(StringTable.GetString(1247028972), ColorValue.Named28);
        colorsByName.Add(StringTable.GetString(1247028951), ColorValue.Named29);
        colorsByName.Add(StringTable.GetString(1247028934), ColorValue.Named30);
        colorsByName.Add(StringTable.GetString(1247028917), ColorValue.Named31);
        colorsByName.Add(StringTable.GetString(1247028903), ColorValue.Named32);
        colorsByName.Add(StringTable.GetString(1247028886), ColorValue.Named33);
        colorsByName.Add(StringTable.GetString(1247028859), ColorValue.Named34);
        colorsByName.Add(StringTable.GetString(1247028847), ColorValue.Named35);
        colorsByName.Add(StringTable.GetString(1247028819), ColorValue.Named35);
        // Named36 to Named40 follow in order, with Named40 again given two ids, one right after
        // the other.
        colorsByName.Add(StringTable.GetString(1247028807), ColorValue.Named36);
        colorsByName.Add(StringTable.GetString(1247028779), ColorValue.Named37);
        colorsByName.Add(StringTable.GetString(1247028762), ColorValue.Named38);
        colorsByName.Add(StringTable.GetString(1247028747), ColorValue.Named39);
        colorsByName.Add(StringTable.GetString(1247028729), ColorValue.Named40);
        colorsByName.Add(StringTable.GetString(1247028715), ColorValue.Named40);
        // The next 19 entries repeat, in the same order and under different ids, the values from
        // the earlier Named21 entry through the Named37 entry. This includes the doubled Named24
        // and Named35, so each of those values ends up with four ids.
        colorsByName.Add(StringTable.GetString(1247028709), ColorValue.Named21);
        colorsByName.Add(StringTable.GetString(1247028688), ColorValue.Named22);
        colorsByName.Add(StringTable.GetString(1247028675), ColorValue.Named23);
        colorsByName.Add(StringTable.GetString(1247028657), ColorValue.Named24);
        colorsByName.Add(StringTable.GetString(1247028652), ColorValue.Named25);
        colorsByName.Add(StringTable.GetString(1247028638), ColorValue.Named24);
        colorsByName.Add(StringTable.GetString(1247028617), ColorValue.Named26);
        colorsByName.Add(StringTable.GetString(1247028603), ColorValue.Named27);
        colorsByName.Add(StringTable.GetString(1247028587), ColorValue.Named28);
        colorsByName.Add(StringTable.GetString(1247028568), ColorValue.Named29);
        colorsByName.Add(StringTable.GetString(1247028553), ColorValue.Named30);
        colorsByName.Add(StringTable.GetString(1247028538), ColorValue.Named31);
        colorsByName.Add(StringTable.GetString(1247028534), ColorValue.Named32);
        colorsByName.Add(StringTable.GetString(1247028519), ColorValue.Named33);
        colorsByName.Add(StringTable.GetString(1247028502), ColorValue.Named34);
        colorsByName.Add(StringTable.GetString(1247028484), ColorValue.Named35);
        colorsByName.Add(StringTable.GetString(1247028458), ColorValue.Named35);
        colorsByName.Add(StringTable.GetString(1247028440), ColorValue.Named36);
        colorsByName.Add(StringTable.GetString(1247028430), ColorValue.Named37);
        // New values resume here with Named41 through Named48, one id each.
        colorsByName.Add(StringTable.GetString(1247028415), ColorValue.Named41);
        colorsByName.Add(StringTable.GetString(1247028398), ColorValue.Named42);
        colorsByName.Add(StringTable.GetString(1247028382), ColorValue.Named43);
        colorsByName.Add(StringTable.GetString(1247028364), ColorValue.Named44);
        colorsByName.Add(StringTable.GetString(1247028338), ColorValue.Named45);
        colorsByName.Add(StringTable.GetString(1247028332), ColorValue.Named46);
        colorsByName.Add(StringTable.GetString(1247028316), ColorValue.Named47);
        colorsByName.Add(StringTable.GetString(1247028291), ColorValue.Named48);
        // Named52 is added at this point, ahead of Named49 to Named51, so the values are not in
        // numeric order here.
        colorsByName.Add(StringTable.GetString(1247028280), ColorValue.Named52);
        colorsByName.Add(StringTable.GetString(1247028264), ColorValue.Named49);
        colorsByName.Add(StringTable.GetString(1247028261), ColorValue.Named50);
        colorsByName.Add(StringTable.GetString(1247028241), ColorValue.Named51);
        // A second id for Named49, which already has one three entries earlier.
        colorsByName.Add(StringTable.GetString(1247028231), ColorValue.Named49);
        // Named53 through Named66 follow in order, one id each at this point; Named63 to Named66
        // receive more ids further down.
        colorsByName.Add(StringTable.GetString(1247026172), ColorValue.Named53);
        colorsByName.Add(StringTable.GetString(1247026157), ColorValue.Named54);
        colorsByName.Add(StringTable.GetString(1247026143), ColorValue.Named55);
        colorsByName.Add(StringTable.GetString(1247026127), ColorValue.Named56);
        colorsByName.Add(StringTable.GetString(1247026106), ColorValue.Named57);
        colorsByName.Add(StringTable.GetString(1247026102), ColorValue.Named58);
        colorsByName.Add(StringTable.GetString(1247026082), ColorValue.Named59);
        colorsByName.Add(StringTable.GetString(1247026067), ColorValue.Named60);
        colorsByName.Add(StringTable.GetString(1247026055), ColorValue.Named61);
        colorsByName.Add(StringTable.GetString(1247026039), ColorValue.Named62);
        colorsByName.Add(StringTable.GetString(1247026020), ColorValue.Named63);
        colorsByName.Add(StringTable.GetString(1247026004), ColorValue.Named64);
        colorsByName.Add(StringTable.GetString(1247025979), ColorValue.Named65);
        colorsByName.Add(StringTable.GetString(1247025963), ColorValue.Named66);
        // From here to Named78, Named67 and Named73 each get two ids. The extra Named67 id comes
        // after Named68, while the extra Named73 id directly follows the first.
        colorsByName.Add(StringTable.GetString(1247025936), ColorValue.Named67);
        colorsByName.Add(StringTable.GetString(1247025920), ColorValue.Named68);
        colorsByName.Add(StringTable.GetString(1247025911), ColorValue.Named67);
        colorsByName.Add(StringTable.GetString(1247025895), ColorValue.Named69);
        colorsByName.Add(StringTable.GetString(1247025879), ColorValue.Named70);
        colorsByName.Add(StringTable.GetString(1247025861), ColorValue.Named71);
        colorsByName.Add(StringTable.GetString(1247025833), ColorValue.Named72);
        colorsByName.Add(StringTable.GetString(1247025822), ColorValue.Named73);
        colorsByName.Add(StringTable.GetString(1247025793), ColorValue.Named73);
        colorsByName.Add(StringTable.GetString(1247025780), ColorValue.Named74);
        colorsByName.Add(StringTable.GetString(1247025759), ColorValue.Named75);
        colorsByName.Add(StringTable.GetString(1247025741), ColorValue.Named76);
        colorsByName.Add(StringTable.GetString(1247025722), ColorValue.Named77);
        colorsByName.Add(StringTable.GetString(1247025706), ColorValue.Named78);
        // The next 15 entries repeat the value sequence from Named63 through Named75 under new
        // ids, with Named67 and Named73 doubled again. Named76 to Named78 are not repeated, and
        // Named67 and Named73 end up with four ids each.
        colorsByName.Add(StringTable.GetString(1247025702), ColorValue.Named63);
        colorsByName.Add(StringTable.GetString(1247025681), ColorValue.Named64);
        colorsByName.Add(StringTable.GetString(1247025667), ColorValue.Named65);
        colorsByName.Add(StringTable.GetString(1247025662), ColorValue.Named66);
        colorsByName.Add(StringTable.GetString(1247025638), ColorValue.Named67);
        colorsByName.Add(StringTable.GetString(1247025617), ColorValue.Named68);
        colorsByName.Add(StringTable.GetString(1247025603), ColorValue.Named67);
        colorsByName.Add(StringTable.GetString(1247025598), ColorValue.Named69);
        colorsByName.Add(StringTable.GetString(1247025577), ColorValue.Named70);
        colorsByName.Add(StringTable.GetString(1247025562), ColorValue.Named71);
        colorsByName.Add(StringTable.GetString(1247025545), ColorValue.Named72);
        colorsByName.Add(StringTable.GetString(1247025529), ColorValue.Named73);
        colorsByName.Add(StringTable.GetString(1247025519), ColorValue.Named73);
        colorsByName.Add(StringTable.GetString(1247025501), ColorValue.Named74);
        colorsByName.Add(StringTable.GetString(1247025475), ColorValue.Named75);
        // Named79 to Named82 come next, and Named81 and Named82 each receive a second id in the
        // two entries right after them.
        colorsByName.Add(StringTable.GetString(1247025468), ColorValue.Named79);
        colorsByName.Add(StringTable.GetString(1247025454), ColorValue.Named80);
        colorsByName.Add(StringTable.GetString(1247025433), ColorValue.Named81);
        colorsByName.Add(StringTable.GetString(1247025421), ColorValue.Named82);
        colorsByName.Add(StringTable.GetString(1247025407), ColorValue.Named81);
        colorsByName.Add(StringTable.GetString(1247025376), ColorValue.Named82);
        // Named83 to Named89 are added in order, and the seven entries that follow give the same
        // seven values new ids, in the same order.
        colorsByName.Add(StringTable.GetString(1247025367), ColorValue.Named83);
        colorsByName.Add(StringTable.GetString(1247025348), ColorValue.Named84);
        colorsByName.Add(StringTable.GetString(1247025321), ColorValue.Named85);
        colorsByName.Add(StringTable.GetString(1247025308), ColorValue.Named86);
        colorsByName.Add(StringTable.GetString(1247025286), ColorValue.Named87);
        colorsByName.Add(StringTable.GetString(1247025262), ColorValue.Named88);
        colorsByName.Add(StringTable.GetString(1247025232), ColorValue.Named89);
        colorsByName.Add(StringTable.GetString(1247025210), ColorValue.Named83);
        colorsByName.Add(StringTable.GetString(1247025194), ColorValue.Named84);
        colorsByName.Add(StringTable.GetString(1247025178), ColorValue.Named85);
        colorsByName.Add(StringTable.GetString(1247025160), ColorValue.Named86);
        colorsByName.Add(StringTable.GetString(1247027197), ColorValue.Named87);
        colorsByName.Add(StringTable.GetString(1247027168), ColorValue.Named88);
        colorsByName.Add(StringTable.GetString(1247027157), ColorValue.Named89);
        // Named90 through Named125 follow, one id each, without repeats in this stretch.
        colorsByName.Add(StringTable.GetString(1247027130), ColorValue.Named90);
        colorsByName.Add(StringTable.GetString(1247027119), ColorValue.Named91);
        colorsByName.Add(StringTable.GetString(1247027103), ColorValue.Named92);
        colorsByName.Add(StringTable.GetString(1247027087), ColorValue.Named93);
        colorsByName.Add(StringTable.GetString(1247027064), ColorValue.Named94);
        colorsByName.Add(StringTable.GetString(1247027054), ColorValue.Named95);
        colorsByName.Add(StringTable.GetString(1247027035), ColorValue.Named96);
        colorsByName.Add(StringTable.GetString(1247027029), ColorValue.Named97);
        colorsByName.Add(StringTable.GetString(1247027009), ColorValue.Named98);
        colorsByName.Add(StringTable.GetString(1247026993), ColorValue.Named99);
        colorsByName.Add(StringTable.GetString(1247026988), ColorValue.Named100);
        colorsByName.Add(StringTable.GetString(1247026972), ColorValue.Named101);
        colorsByName.Add(StringTable.GetString(1247026959), ColorValue.Named102);
        colorsByName.Add(StringTable.GetString(1247026931), ColorValue.Named103);
        colorsByName.Add(StringTable.GetString(1247026915), ColorValue.Named104);
        colorsByName.Add(StringTable.GetString(1247026903), ColorValue.Named105);
        colorsByName.Add(StringTable.GetString(1247026875), ColorValue.Named106);
        colorsByName.Add(StringTable.GetString(1247026858), ColorValue.Named107);
        colorsByName.Add(StringTable.GetString(1247026842), ColorValue.Named108);
        colorsByName.Add(StringTable.GetString(1247026839), ColorValue.Named109);
        colorsByName.Add(StringTable.GetString(1247026828), ColorValue.Named110);
        colorsByName.Add(StringTable.GetString(1247026809), ColorValue.Named111);
        colorsByName.Add(StringTable.GetString(1247026792), ColorValue.Named112);
        colorsByName.Add(StringTable.GetString(1247026779), ColorValue.Named113);
        colorsByName.Add(StringTable.GetString(1247026769), ColorValue.Named114);
        colorsByName.Add(StringTable.GetString(1247026753), ColorValue.Named115);
        colorsByName.Add(StringTable.GetString(1247026737), ColorValue.Named116);
        colorsByName.Add(StringTable.GetString(1247026727), ColorValue.Named117);
        colorsByName.Add(StringTable.GetString(1247026706), ColorValue.Named118);
        colorsByName.Add(StringTable.GetString(1247026689), ColorValue.Named119);
        colorsByName.Add(StringTable.GetString(1247026674), ColorValue.Named120);
        colorsByName.Add(StringTable.GetString(1247026659), ColorValue.Named121);
        colorsByName.Add(StringTable.GetString(1247026654), ColorValue.Named122);
        colorsByName.Add(StringTable.GetString(1247026633), ColorValue.Named123);
        colorsByName.Add(StringTable.GetString(1247026619), ColorValue.Named124);
        colorsByName.Add(StringTable.GetString(1247026603), ColorValue.Named125);
        // A second id for Named125, added directly after its first.
        colorsByName.Add(StringTable.GetString(1247026587), ColorValue.Named125);
        // The last run, Named126 to Named139, one id each, ends the table.
        colorsByName.Add(StringTable.GetString(1247026571), ColorValue.Named126);
        colorsByName.Add(StringTable.GetString(1247026560), ColorValue.Named127);
        colorsByName.Add(StringTable.GetString(1247026550), ColorValue.Named128);
        colorsByName.Add(StringTable.GetString(1247026534), ColorValue.Named129);
        colorsByName.Add(StringTable.GetString(1247026524), ColorValue.Named130);
        colorsByName.Add(StringTable.GetString(1247026505), ColorValue.Named131);
        colorsByName.Add(StringTable.GetString(1247026491), ColorValue.Named132);
        colorsByName.Add(StringTable.GetString(1247026486), ColorValue.Named133);
        colorsByName.Add(StringTable.GetString(1247026470), ColorValue.Named134);
        colorsByName.Add(StringTable.GetString(1247026449), ColorValue.Named135);
        colorsByName.Add(StringTable.GetString(1247026445), ColorValue.Named136);
        colorsByName.Add(StringTable.GetString(1247026425), ColorValue.Named137);
        colorsByName.Add(StringTable.GetString(1247026408), ColorValue.Named138);
        colorsByName.Add(StringTable.GetString(1247026395), ColorValue.Named139);
    }

    /// <summary>
    /// Callers get ColorValue.Unknown in place of null when the map yields null for name. Any of a
    /// value's several ids returns that same member.
    /// </summary>
    public static ColorValue LookupKind(string name)
    {
        ColorValue color = colorsByName[name];
        if (color == null) return ColorValue.Unknown;
        return color;
    }
}

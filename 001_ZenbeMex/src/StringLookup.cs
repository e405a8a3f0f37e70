internal static partial class StringLookup
{
    static void PopulateStringTable()
    {
        // For an indexer assignment, C# evaluates the index before the right-hand side. Here
        // `Lookup(-2077113310)` runs first and supplies the key, then `Lookup(-2076829780)`
        // supplies the value, and only then does the `entries` setter run. Neither result is
        // checked for null or emptiness here, so how such a key or value is handled depends
        // entirely on the type of `entries`.
        entries[StringTable2.Lookup(-2077113310)] = StringTable2.Lookup(-2076829780);
        // Every key and every value in this method comes from `StringTable2.Lookup` with a
        // negative integer literal. No string is written inline, so the text stored under a key is
        // known only to `Lookup`. Changing a pair means changing one of these integers, not
        // editing text in this file.
        entries[StringTable2.Lookup(-2077113261)] = StringTable2.Lookup(-2076829748);
        entries[StringTable2.Lookup(-2077113273)] = StringTable2.Lookup(-2076829727);
        entries[StringTable2.Lookup(-2077113237)] = StringTable2.Lookup(-2076830202);
        entries[StringTable2.Lookup(-2077113185)] = StringTable2.Lookup(-2076830117);
        entries[StringTable2.Lookup(-2077113213)] = StringTable2.Lookup(-2076830088);
        entries[StringTable2.Lookup(-2077113161)] = StringTable2.Lookup(-2076830051);
        entries[StringTable2.Lookup(-2077113125)] = StringTable2.Lookup(-2076830030);
        entries[StringTable2.Lookup(-2077113137)] = StringTable2.Lookup(-2076829993);
        entries[StringTable2.Lookup(-2077113101)] = StringTable2.Lookup(-2076829964);
        entries[StringTable2.Lookup(-2076833515)] = StringTable2.Lookup(-2076833515);
        entries[StringTable2.Lookup(-2076833488)] = StringTable2.Lookup(-2076833488);
        entries[StringTable2.Lookup(-2076833453)] = StringTable2.Lookup(-2076833453);
        entries[StringTable2.Lookup(-2076833410)] = StringTable2.Lookup(-2076833410);
        entries[StringTable2.Lookup(-2076833383)] = StringTable2.Lookup(-2076833383);
        entries[StringTable2.Lookup(-2076833404)] = StringTable2.Lookup(-2076833404);
        entries[StringTable2.Lookup(-2076833369)] = StringTable2.Lookup(-2076833369);
        entries[StringTable2.Lookup(-2076833342)] = StringTable2.Lookup(-2076833342);
        entries[StringTable2.Lookup(-2076833299)] = StringTable2.Lookup(-2076833299);
        entries[StringTable2.Lookup(-2077113113)] = StringTable2.Lookup(-2076833733);
        entries[StringTable2.Lookup(-2077112565)] = StringTable2.Lookup(-2076833709);
        entries[StringTable2.Lookup(-2077112513)] = StringTable2.Lookup(-2076833685);
        entries[StringTable2.Lookup(-2077112541)] = StringTable2.Lookup(-2076833661);
        entries[StringTable2.Lookup(-2077112489)] = StringTable2.Lookup(-2076833573);
        entries[StringTable2.Lookup(-2077112453)] = StringTable2.Lookup(-2076833549);
        entries[StringTable2.Lookup(-2077112465)] = StringTable2.Lookup(-2076833013);
        entries[StringTable2.Lookup(-2077112429)] = StringTable2.Lookup(-2076832989);
        entries[StringTable2.Lookup(-2077112441)] = StringTable2.Lookup(-2076832901);
        entries[StringTable2.Lookup(-2077112405)] = StringTable2.Lookup(-2076832865);
        entries[StringTable2.Lookup(-2077112354)] = StringTable2.Lookup(-2076832848);
        entries[StringTable2.Lookup(-2077112381)] = StringTable2.Lookup(-2076832817);
        entries[StringTable2.Lookup(-2077112329)] = StringTable2.Lookup(-2076832788);
        // Statements run strictly top to bottom. If `Lookup` throws partway through, the method
        // stops at that line. The entries assigned by earlier lines stay in `entries`, and none of
        // the later ones are written.
        entries[StringTable2.Lookup(-2077112345)] = StringTable2.Lookup(-2076833271);
        entries[StringTable2.Lookup(-2077112816)] = StringTable2.Lookup(-2076833235);
        entries[StringTable2.Lookup(-2077112775)] = StringTable2.Lookup(-2076833209);
        entries[StringTable2.Lookup(-2077112786)] = StringTable2.Lookup(-2076833128);
        entries[StringTable2.Lookup(-2077112758)] = StringTable2.Lookup(-2076833109);
        entries[StringTable2.Lookup(-2077112708)] = StringTable2.Lookup(-2076833082);
        entries[StringTable2.Lookup(-2077112674)] = StringTable2.Lookup(-2076832496);
        entries[StringTable2.Lookup(-2077112704)] = StringTable2.Lookup(-2076832475);
        entries[StringTable2.Lookup(-2077112663)] = StringTable2.Lookup(-2076832397);
        entries[StringTable2.Lookup(-2077112610)] = StringTable2.Lookup(-2076832365);
        entries[StringTable2.Lookup(-2077112627)] = StringTable2.Lookup(-2076832344);
        entries[StringTable2.Lookup(-2077112585)] = StringTable2.Lookup(-2076832316);
        entries[StringTable2.Lookup(-2077112604)] = StringTable2.Lookup(-2076832738);
        entries[StringTable2.Lookup(-2077099718)] = StringTable2.Lookup(-2076832726);
        entries[StringTable2.Lookup(-2077099734)] = StringTable2.Lookup(-2076832701);
        // The key argument -2076832655 and the value argument -2076832659 differ by only 4. Even
        // so, this method treats them as two unrelated calls and assumes no link between them.
        entries[StringTable2.Lookup(-2076832655)] = StringTable2.Lookup(-2076832659);
        entries[StringTable2.Lookup(-2077099684)] = StringTable2.Lookup(-2076832635);
        entries[StringTable2.Lookup(-2077099653)] = StringTable2.Lookup(-2076832561);
        entries[StringTable2.Lookup(-2076832515)] = StringTable2.Lookup(-2076832529);
        entries[StringTable2.Lookup(-2076831974)] = StringTable2.Lookup(-2076831980);
        entries[StringTable2.Lookup(-2076831993)] = StringTable2.Lookup(-2076831951);
        entries[StringTable2.Lookup(-2076831956)] = StringTable2.Lookup(-2076831906);
        entries[StringTable2.Lookup(-2077099672)] = StringTable2.Lookup(-2076831894);
        entries[StringTable2.Lookup(-2077099627)] = StringTable2.Lookup(-2076831809);
        entries[StringTable2.Lookup(-2077099598)] = StringTable2.Lookup(-2076831796);
        entries[StringTable2.Lookup(-2077099553)] = StringTable2.Lookup(-2076832239);
        entries[StringTable2.Lookup(-2077099580)] = StringTable2.Lookup(-2076832161);
        entries[StringTable2.Lookup(-2077099537)] = StringTable2.Lookup(-2076832155);
        entries[StringTable2.Lookup(-2077100014)] = StringTable2.Lookup(-2076832093);
        entries[StringTable2.Lookup(-2077100027)] = StringTable2.Lookup(-2076832023);
        // Here the value argument -2076958678 sits well apart from its neighbours. Its placement
        // in this list has no effect on which entry it fills, because each line stands alone.
        entries[StringTable2.Lookup(-2076835555)] = StringTable2.Lookup(-2076958678);
        entries[StringTable2.Lookup(-2077099992)] = StringTable2.Lookup(-2076835528);
        entries[StringTable2.Lookup(-2077099937)] = StringTable2.Lookup(-2076835496);
        entries[StringTable2.Lookup(-2077099956)] = StringTable2.Lookup(-2076835474);
        entries[StringTable2.Lookup(-2077099924)] = StringTable2.Lookup(-2076835399);
        entries[StringTable2.Lookup(-2077099885)] = StringTable2.Lookup(-2076835369);
        entries[StringTable2.Lookup(-2077099843)] = StringTable2.Lookup(-2076835354);
        entries[StringTable2.Lookup(-2077099867)] = StringTable2.Lookup(-2076835786);
        entries[StringTable2.Lookup(-2077099837)] = StringTable2.Lookup(-2076835772);
        entries[StringTable2.Lookup(-2077099799)] = StringTable2.Lookup(-2076835702);
        entries[StringTable2.Lookup(-2077099241)] = StringTable2.Lookup(-2076835624);
        entries[StringTable2.Lookup(-2077099203)] = StringTable2.Lookup(-2076835598);
        entries[StringTable2.Lookup(-2077099225)] = StringTable2.Lookup(-2076835052);
        entries[StringTable2.Lookup(-2077099178)] = StringTable2.Lookup(-2076835029);
        entries[StringTable2.Lookup(-2077099199)] = StringTable2.Lookup(-2076834985);
        entries[StringTable2.Lookup(-2077099139)] = StringTable2.Lookup(-2076834918);
        entries[StringTable2.Lookup(-2077099117)] = StringTable2.Lookup(-2076834861);
        entries[StringTable2.Lookup(-2077099081)] = StringTable2.Lookup(-2076834841);
        entries[StringTable2.Lookup(-2077099056)] = StringTable2.Lookup(-2076835270);
        entries[StringTable2.Lookup(-2077099067)] = StringTable2.Lookup(-2076835234);
        entries[StringTable2.Lookup(-2077099030)] = StringTable2.Lookup(-2076835224);
        entries[StringTable2.Lookup(-2077099504)] = StringTable2.Lookup(-2076835149);
        entries[StringTable2.Lookup(-2077099458)] = StringTable2.Lookup(-2076835126);
        entries[StringTable2.Lookup(-2076835079)] = StringTable2.Lookup(-2076835079);
        entries[StringTable2.Lookup(-2077099474)] = StringTable2.Lookup(-2076834536);
        entries[StringTable2.Lookup(-2077099435)] = StringTable2.Lookup(-2076834500);
        entries[StringTable2.Lookup(-2077099454)] = StringTable2.Lookup(-2076834471);
        entries[StringTable2.Lookup(-2077099401)] = StringTable2.Lookup(-2076834445);
        entries[StringTable2.Lookup(-2077099368)] = StringTable2.Lookup(-2076834423);
        entries[StringTable2.Lookup(-2077099383)] = StringTable2.Lookup(-2076834387);
        entries[StringTable2.Lookup(-2077099341)] = StringTable2.Lookup(-2076834318);
        entries[StringTable2.Lookup(-2077099356)] = StringTable2.Lookup(-2076834815);
        entries[StringTable2.Lookup(-2077099313)] = StringTable2.Lookup(-2076834774);
        entries[StringTable2.Lookup(-2077099278)] = StringTable2.Lookup(-2076834740);
        entries[StringTable2.Lookup(-2077099289)] = StringTable2.Lookup(-2076834714);
        entries[StringTable2.Lookup(-2077098732)] = StringTable2.Lookup(-2076834630);
        entries[StringTable2.Lookup(-2076834598)] = StringTable2.Lookup(-2076834598);
        entries[StringTable2.Lookup(-2076834564)] = StringTable2.Lookup(-2076834564);
        entries[StringTable2.Lookup(-2077098693)] = StringTable2.Lookup(-2076834038);
        entries[StringTable2.Lookup(-2077098705)] = StringTable2.Lookup(-2076834016);
        entries[StringTable2.Lookup(-2077098666)] = StringTable2.Lookup(-2076833924);
        entries[StringTable2.Lookup(-2077098630)] = StringTable2.Lookup(-2076833911);
        // This pair also passes one integer, -2076833881, to both calls.
        entries[StringTable2.Lookup(-2076833881)] = StringTable2.Lookup(-2076833881);
        entries[StringTable2.Lookup(-2077098649)] = StringTable2.Lookup(-2076833794);
        entries[StringTable2.Lookup(-2077098615)] = StringTable2.Lookup(-2076834281);
        entries[StringTable2.Lookup(-2077098564)] = StringTable2.Lookup(-2076834260);
        entries[StringTable2.Lookup(-2076834210)] = StringTable2.Lookup(-2076834210);
        entries[StringTable2.Lookup(-2076834226)] = StringTable2.Lookup(-2076834226);
        entries[StringTable2.Lookup(-2077098590)] = StringTable2.Lookup(-2076834150);
        entries[StringTable2.Lookup(-2077098552)] = StringTable2.Lookup(-2076834133);
        entries[StringTable2.Lookup(-2077098512)] = StringTable2.Lookup(-2076834105);
        entries[StringTable2.Lookup(-2077098984)] = StringTable2.Lookup(-2076821229);
        entries[StringTable2.Lookup(-2077099008)] = StringTable2.Lookup(-2076821203);
        entries[StringTable2.Lookup(-2077098962)] = StringTable2.Lookup(-2076821122);
        entries[StringTable2.Lookup(-2077098924)] = StringTable2.Lookup(-2076821105);
        entries[StringTable2.Lookup(-2077098894)] = StringTable2.Lookup(-2076821032);
        entries[StringTable2.Lookup(-2077098856)] = StringTable2.Lookup(-2076821013);
        entries[StringTable2.Lookup(-2077098879)] = StringTable2.Lookup(-2076821499);
        entries[StringTable2.Lookup(-2077098838)] = StringTable2.Lookup(-2076821417);
        entries[StringTable2.Lookup(-2077098797)] = StringTable2.Lookup(-2076821408);
        entries[StringTable2.Lookup(-2077098757)] = StringTable2.Lookup(-2076821326);
        entries[StringTable2.Lookup(-2077098781)] = StringTable2.Lookup(-2076821300);
        entries[StringTable2.Lookup(-2077098229)] = StringTable2.Lookup(-2076820706);
        entries[StringTable2.Lookup(-2077098189)] = StringTable2.Lookup(-2076820696);
        entries[StringTable2.Lookup(-2077098149)] = StringTable2.Lookup(-2076820613);
        entries[StringTable2.Lookup(-2077098164)] = StringTable2.Lookup(-2076820591);
        entries[StringTable2.Lookup(-2077098123)] = StringTable2.Lookup(-2076820561);
        entries[StringTable2.Lookup(-2077098082)] = StringTable2.Lookup(-2076820539);
        entries[StringTable2.Lookup(-2077098105)] = StringTable2.Lookup(-2076820973);
        entries[StringTable2.Lookup(-2077098072)] = StringTable2.Lookup(-2076820951);
        entries[StringTable2.Lookup(-2077098031)] = StringTable2.Lookup(-2076820921);
        entries[StringTable2.Lookup(-2077097990)] = StringTable2.Lookup(-2076820835);
        entries[StringTable2.Lookup(-2077098013)] = StringTable2.Lookup(-2076820812);
        entries[StringTable2.Lookup(-2077098475)] = StringTable2.Lookup(-2076820797);
        entries[StringTable2.Lookup(-2077098433)] = StringTable2.Lookup(-2076820198);
        entries[StringTable2.Lookup(-2077098463)] = StringTable2.Lookup(-2076820175);
        entries[StringTable2.Lookup(-2077098421)] = StringTable2.Lookup(-2076820152);
        entries[StringTable2.Lookup(-2077098371)] = StringTable2.Lookup(-2076820121);
        entries[StringTable2.Lookup(-2077098393)] = StringTable2.Lookup(-2076820034);
        entries[StringTable2.Lookup(-2077098359)] = StringTable2.Lookup(-2076820011);
        entries[StringTable2.Lookup(-2077098317)] = StringTable2.Lookup(-2076819994);
        entries[StringTable2.Lookup(-2077098279)] = StringTable2.Lookup(-2076820439);
        // Order matters only if two lines produce equal keys. With a replacing indexer, such as a
        // `Dictionary`'s, the later assignment's value is the one left in `entries`. So if two
        // `Lookup` results match as keys, reordering those lines changes what a reader of
        // `entries` gets back.
        entries[StringTable2.Lookup(-2077098297)] = StringTable2.Lookup(-2076820356);
        entries[StringTable2.Lookup(-2077098259)] = StringTable2.Lookup(-2076820339);
        entries[StringTable2.Lookup(-2077101801)] = StringTable2.Lookup(-2076820258);
        entries[StringTable2.Lookup(-2077101767)] = StringTable2.Lookup(-2076820241);
        entries[StringTable2.Lookup(-2077101787)] = StringTable2.Lookup(-2076819649);
        entries[StringTable2.Lookup(-2077101747)] = StringTable2.Lookup(-2076819637);
        entries[StringTable2.Lookup(-2077101707)] = StringTable2.Lookup(-2076819614);
        entries[StringTable2.Lookup(-2077101671)] = StringTable2.Lookup(-2076819580);
        entries[StringTable2.Lookup(-2077101683)] = StringTable2.Lookup(-2076819490);
        entries[StringTable2.Lookup(-2077101647)] = StringTable2.Lookup(-2076819479);
        entries[StringTable2.Lookup(-2077101606)] = StringTable2.Lookup(-2076819967);
        entries[StringTable2.Lookup(-2077101619)] = StringTable2.Lookup(-2076819931);
        entries[StringTable2.Lookup(-2077101584)] = StringTable2.Lookup(-2076819844);
        entries[StringTable2.Lookup(-2077102054)] = StringTable2.Lookup(-2076819831);
        entries[StringTable2.Lookup(-2077102066)] = StringTable2.Lookup(-2076819793);
        entries[StringTable2.Lookup(-2077102027)] = StringTable2.Lookup(-2076819773);
        entries[StringTable2.Lookup(-2077101989)] = StringTable2.Lookup(-2076819744);
        entries[StringTable2.Lookup(-2077102001)] = StringTable2.Lookup(-2076823239);
        entries[StringTable2.Lookup(-2077101975)] = StringTable2.Lookup(-2076823212);
        entries[StringTable2.Lookup(-2077101941)] = StringTable2.Lookup(-2076823200);
        entries[StringTable2.Lookup(-2077101892)] = StringTable2.Lookup(-2076823105);
        entries[StringTable2.Lookup(-2077101915)] = StringTable2.Lookup(-2076823083);
        entries[StringTable2.Lookup(-2077101876)] = StringTable2.Lookup(-2076823069);
        entries[StringTable2.Lookup(-2077101845)] = StringTable2.Lookup(-2076823495);
        entries[StringTable2.Lookup(-2077101294)] = StringTable2.Lookup(-2076823460);
        entries[StringTable2.Lookup(-2077101305)] = StringTable2.Lookup(-2076823440);
        entries[StringTable2.Lookup(-2077101268)] = StringTable2.Lookup(-2076823410);
        entries[StringTable2.Lookup(-2077101232)] = StringTable2.Lookup(-2076823386);
        entries[StringTable2.Lookup(-2077101190)] = StringTable2.Lookup(-2076823305);
        entries[StringTable2.Lookup(-2077101154)] = StringTable2.Lookup(-2076822721);
        entries[StringTable2.Lookup(-2077101127)] = StringTable2.Lookup(-2076822713);
        entries[StringTable2.Lookup(-2077101094)] = StringTable2.Lookup(-2076822653);
        entries[StringTable2.Lookup(-2077101071)] = StringTable2.Lookup(-2076822591);
        entries[StringTable2.Lookup(-2077101560)] = StringTable2.Lookup(-2076823040);
        entries[StringTable2.Lookup(-2077101522)] = StringTable2.Lookup(-2076822959);
        entries[StringTable2.Lookup(-2077101486)] = StringTable2.Lookup(-2076822928);
        entries[StringTable2.Lookup(-2077101497)] = StringTable2.Lookup(-2076822889);
        entries[StringTable2.Lookup(-2077101453)] = StringTable2.Lookup(-2076822864);
        entries[StringTable2.Lookup(-2077101468)] = StringTable2.Lookup(-2076822799);
        entries[StringTable2.Lookup(-2077101382)] = StringTable2.Lookup(-2076822226);
        entries[StringTable2.Lookup(-2077101346)] = StringTable2.Lookup(-2076822117);
        entries[StringTable2.Lookup(-2077101326)] = StringTable2.Lookup(-2076822064);
        entries[StringTable2.Lookup(-2077100778)] = StringTable2.Lookup(-2076822518);
        entries[StringTable2.Lookup(-2077100752)] = StringTable2.Lookup(-2076822451);
        entries[StringTable2.Lookup(-2077100726)] = StringTable2.Lookup(-2076822342);
        entries[StringTable2.Lookup(-2077100693)] = StringTable2.Lookup(-2076822287);
        entries[StringTable2.Lookup(-2077100662)] = StringTable2.Lookup(-2076821717);
        entries[StringTable2.Lookup(-2077100626)] = StringTable2.Lookup(-2076821650);
        entries[StringTable2.Lookup(-2077100599)] = StringTable2.Lookup(-2076821598);
        entries[StringTable2.Lookup(-2077100566)] = StringTable2.Lookup(-2076821990);
        // No line reads `entries`. Each assignment depends only on its own two `Lookup` calls, so
        // any single line can be removed or moved without changing the arguments the other lines
        // pass.
        entries[StringTable2.Lookup(-2077101055)] = StringTable2.Lookup(-2076821932);
        entries[StringTable2.Lookup(-2077100968)] = StringTable2.Lookup(-2076821881);
        entries[StringTable2.Lookup(-2077100930)] = StringTable2.Lookup(-2076821763);
        entries[StringTable2.Lookup(-2077100900)] = StringTable2.Lookup(-2076825302);
        entries[StringTable2.Lookup(-2077100880)] = StringTable2.Lookup(-2076825241);
        entries[StringTable2.Lookup(-2077100844)] = StringTable2.Lookup(-2076825124);
        entries[StringTable2.Lookup(-2077100824)] = StringTable2.Lookup(-2076825578);
        entries[StringTable2.Lookup(-2077100278)] = StringTable2.Lookup(-2076825527);
        entries[StringTable2.Lookup(-2077100244)] = StringTable2.Lookup(-2076825466);
        entries[StringTable2.Lookup(-2077100211)] = StringTable2.Lookup(-2076825347);
        entries[StringTable2.Lookup(-2077100180)] = StringTable2.Lookup(-2076824777);
        entries[StringTable2.Lookup(-2077100160)] = StringTable2.Lookup(-2076824726);
        entries[StringTable2.Lookup(-2077100125)] = StringTable2.Lookup(-2076824658);
        entries[StringTable2.Lookup(-2077100084)] = StringTable2.Lookup(-2076824602);
        entries[StringTable2.Lookup(-2077100517)] = StringTable2.Lookup(-2076825008);
        entries[StringTable2.Lookup(-2077100494)] = StringTable2.Lookup(-2076824957);
        entries[StringTable2.Lookup(-2077100464)] = StringTable2.Lookup(-2076824839);
        entries[StringTable2.Lookup(-2077100426)] = StringTable2.Lookup(-2076824266);
        entries[StringTable2.Lookup(-2077100406)] = StringTable2.Lookup(-2076824221);
        entries[StringTable2.Lookup(-2077100370)] = StringTable2.Lookup(-2076824104);
        entries[StringTable2.Lookup(-2077100350)] = StringTable2.Lookup(-2076824558);
        entries[StringTable2.Lookup(-2077100308)] = StringTable2.Lookup(-2076824491);
        entries[StringTable2.Lookup(-2077103866)] = StringTable2.Lookup(-2076824446);
        entries[StringTable2.Lookup(-2077103833)] = StringTable2.Lookup(-2076824327);
        entries[StringTable2.Lookup(-2077103802)] = StringTable2.Lookup(-2076823757);
        entries[StringTable2.Lookup(-2077103718)] = StringTable2.Lookup(-2076823690);
        entries[StringTable2.Lookup(-2077103739)] = StringTable2.Lookup(-2076823638);
        entries[StringTable2.Lookup(-2077103706)] = StringTable2.Lookup(-2076823582);
        entries[StringTable2.Lookup(-2077103619)] = StringTable2.Lookup(-2076823972);
        entries[StringTable2.Lookup(-2077104108)] = StringTable2.Lookup(-2076823921);
        entries[StringTable2.Lookup(-2077104086)] = StringTable2.Lookup(-2076823867);
        entries[StringTable2.Lookup(-2077104056)] = StringTable2.Lookup(-2076827342);
        entries[StringTable2.Lookup(-2077104020)] = StringTable2.Lookup(-2076827281);
        entries[StringTable2.Lookup(-2077104000)] = StringTable2.Lookup(-2076827228);
        entries[StringTable2.Lookup(-2077103964)] = StringTable2.Lookup(-2076827618);
        entries[StringTable2.Lookup(-2077103930)] = StringTable2.Lookup(-2076827567);
        entries[StringTable2.Lookup(-2077103336)] = StringTable2.Lookup(-2076827506);
        entries[StringTable2.Lookup(-2077103303)] = StringTable2.Lookup(-2076827451);
        entries[StringTable2.Lookup(-2077103272)] = StringTable2.Lookup(-2076826817);
        entries[StringTable2.Lookup(-2077103236)] = StringTable2.Lookup(-2076826766);
        entries[StringTable2.Lookup(-2077103201)] = StringTable2.Lookup(-2076826698);
        entries[StringTable2.Lookup(-2077103176)] = StringTable2.Lookup(-2076826642);
        entries[StringTable2.Lookup(-2077103145)] = StringTable2.Lookup(-2076827048);
        entries[StringTable2.Lookup(-2077103122)] = StringTable2.Lookup(-2076826997);
        entries[StringTable2.Lookup(-2077103604)] = StringTable2.Lookup(-2076826943);
        entries[StringTable2.Lookup(-2077103582)] = StringTable2.Lookup(-2076826306);
        entries[StringTable2.Lookup(-2077103546)] = StringTable2.Lookup(-2076826261);
        entries[StringTable2.Lookup(-2077103462)] = StringTable2.Lookup(-2076826208);
        entries[StringTable2.Lookup(-2077103426)] = StringTable2.Lookup(-2076826598);
        entries[StringTable2.Lookup(-2077103400)] = StringTable2.Lookup(-2076826531);
        entries[StringTable2.Lookup(-2077103374)] = StringTable2.Lookup(-2076826486);
        entries[StringTable2.Lookup(-2077102829)] = StringTable2.Lookup(-2076826431);
        entries[StringTable2.Lookup(-2077102798)] = StringTable2.Lookup(-2076825797);
        entries[StringTable2.Lookup(-2077102762)] = StringTable2.Lookup(-2076825730);
        entries[StringTable2.Lookup(-2077102735)] = StringTable2.Lookup(-2076825678);
        entries[StringTable2.Lookup(-2077102702)] = StringTable2.Lookup(-2076825622);
        entries[StringTable2.Lookup(-2077102679)] = StringTable2.Lookup(-2076826076);
        entries[StringTable2.Lookup(-2077102656)] = StringTable2.Lookup(-2076825961);
        entries[StringTable2.Lookup(-2077102618)] = StringTable2.Lookup(-2076825907);
        // From this line the value arguments move into the -20771… range (starting at
        // -2077107910), the same broad range the keys use. Each value still comes from its own
        // `Lookup` call, independent of the key call on the same line.
        entries[StringTable2.Lookup(-2077103100)] = StringTable2.Lookup(-2077107910);
        entries[StringTable2.Lookup(-2077103016)] = StringTable2.Lookup(-2077107849);
        entries[StringTable2.Lookup(-2077102980)] = StringTable2.Lookup(-2077107796);
        entries[StringTable2.Lookup(-2077102960)] = StringTable2.Lookup(-2077107738);
        entries[StringTable2.Lookup(-2077102926)] = StringTable2.Lookup(-2077108135);
        entries[StringTable2.Lookup(-2077102892)] = StringTable2.Lookup(-2077108074);
        entries[StringTable2.Lookup(-2077102859)] = StringTable2.Lookup(-2077108019);
        entries[StringTable2.Lookup(-2077102316)] = StringTable2.Lookup(-2077107433);
        entries[StringTable2.Lookup(-2077102288)] = StringTable2.Lookup(-2077107417);
        entries[StringTable2.Lookup(-2077102253)] = StringTable2.Lookup(-2077107342);
        entries[StringTable2.Lookup(-2077102213)] = StringTable2.Lookup(-2077107326);
        entries[StringTable2.Lookup(-2077102238)] = StringTable2.Lookup(-2077107233);
        // The value argument -2076804165 stands apart from the -20771… value arguments on either
        // side of it. This has no effect on neighbouring lines, since each assignment evaluates
        // only its own two literals.
        entries[StringTable2.Lookup(-2077102190)] = StringTable2.Lookup(-2076804165);
        entries[StringTable2.Lookup(-2077102145)] = StringTable2.Lookup(-2077107229);
        entries[StringTable2.Lookup(-2077102125)] = StringTable2.Lookup(-2077107656);
        entries[StringTable2.Lookup(-2077102086)] = StringTable2.Lookup(-2077107637);
        entries[StringTable2.Lookup(-2077102111)] = StringTable2.Lookup(-2077107610);
        entries[StringTable2.Lookup(-2077102584)] = StringTable2.Lookup(-2077107535);
        entries[StringTable2.Lookup(-2077102537)] = StringTable2.Lookup(-2077107508);
        entries[StringTable2.Lookup(-2077102498)] = StringTable2.Lookup(-2077106920);
        entries[StringTable2.Lookup(-2077102478)] = StringTable2.Lookup(-2077106897);
        entries[StringTable2.Lookup(-2077102445)] = StringTable2.Lookup(-2077106822);
        entries[StringTable2.Lookup(-2077102407)] = StringTable2.Lookup(-2077106797);
        entries[StringTable2.Lookup(-2077102425)] = StringTable2.Lookup(-2077106764);
        entries[StringTable2.Lookup(-2077102387)] = StringTable2.Lookup(-2077106746);
        entries[StringTable2.Lookup(-2077102356)] = StringTable2.Lookup(-2077107185);
        entries[StringTable2.Lookup(-2077105918)] = StringTable2.Lookup(-2077107116);
        entries[StringTable2.Lookup(-2077105888)] = StringTable2.Lookup(-2077107052);
        entries[StringTable2.Lookup(-2077105775)] = StringTable2.Lookup(-2077106998);
        entries[StringTable2.Lookup(-2077105706)] = StringTable2.Lookup(-2077106410);
        entries[StringTable2.Lookup(-2077106165)] = StringTable2.Lookup(-2077106350);
        entries[StringTable2.Lookup(-2077106104)] = StringTable2.Lookup(-2077106281);
        entries[StringTable2.Lookup(-2077105987)] = StringTable2.Lookup(-2077106237);
        entries[StringTable2.Lookup(-2077105940)] = StringTable2.Lookup(-2077106637);
        entries[StringTable2.Lookup(-2077105325)] = StringTable2.Lookup(-2077106582);
        entries[StringTable2.Lookup(-2077105303)] = StringTable2.Lookup(-2077106520);
        entries[StringTable2.Lookup(-2077105234)] = StringTable2.Lookup(-2077106444);
        entries[StringTable2.Lookup(-2077105181)] = StringTable2.Lookup(-2077109968);
        entries[StringTable2.Lookup(-2077105632)] = StringTable2.Lookup(-2077109899);
        entries[StringTable2.Lookup(-2077105515)] = StringTable2.Lookup(-2077109855);
        entries[StringTable2.Lookup(-2077105468)] = StringTable2.Lookup(-2077110255);
        entries[StringTable2.Lookup(-2077104853)] = StringTable2.Lookup(-2077110194);
        entries[StringTable2.Lookup(-2077104796)] = StringTable2.Lookup(-2077110132);
        entries[StringTable2.Lookup(-2077104679)] = StringTable2.Lookup(-2077110072);
        entries[StringTable2.Lookup(-2077105122)] = StringTable2.Lookup(-2077109484);
        entries[StringTable2.Lookup(-2077105069)] = StringTable2.Lookup(-2077109431);
        entries[StringTable2.Lookup(-2077105024)] = StringTable2.Lookup(-2077109371);
        entries[StringTable2.Lookup(-2077104905)] = StringTable2.Lookup(-2077109259);
        entries[StringTable2.Lookup(-2077104346)] = StringTable2.Lookup(-2077109726);
        entries[StringTable2.Lookup(-2077104233)] = StringTable2.Lookup(-2077109664);
        entries[StringTable2.Lookup(-2077104172)] = StringTable2.Lookup(-2077109588);
        entries[StringTable2.Lookup(-2077104631)] = StringTable2.Lookup(-2077109528);
        entries[StringTable2.Lookup(-2077104562)] = StringTable2.Lookup(-2077108947);
        entries[StringTable2.Lookup(-2077104461)] = StringTable2.Lookup(-2077108839);
        entries[StringTable2.Lookup(-2077104414)] = StringTable2.Lookup(-2077108791);
        // The key arguments in this part of the list (from -2077124271 onward) are further from
        // zero than most earlier key arguments. This makes no difference to how the assignment
        // runs, because the setter sees only the two strings returned.
        entries[StringTable2.Lookup(-2077124271)] = StringTable2.Lookup(-2077109242);
        entries[StringTable2.Lookup(-2077124222)] = StringTable2.Lookup(-2077109180);
        entries[StringTable2.Lookup(-2077124153)] = StringTable2.Lookup(-2077109120);
        entries[StringTable2.Lookup(-2077124604)] = StringTable2.Lookup(-2077109044);
        entries[StringTable2.Lookup(-2077124487)] = StringTable2.Lookup(-2077108479);
        entries[StringTable2.Lookup(-2077124434)] = StringTable2.Lookup(-2077108355);
        entries[StringTable2.Lookup(-2077123811)] = StringTable2.Lookup(-2077108307);
        entries[StringTable2.Lookup(-2077123764)] = StringTable2.Lookup(-2077108710);
        entries[StringTable2.Lookup(-2077123651)] = StringTable2.Lookup(-2077108648);
        entries[StringTable2.Lookup(-2077123598)] = StringTable2.Lookup(-2077108636);
        entries[StringTable2.Lookup(-2077124041)] = StringTable2.Lookup(-2077108576);
        entries[StringTable2.Lookup(-2077123980)] = StringTable2.Lookup(-2077108507);
        entries[StringTable2.Lookup(-2077123879)] = StringTable2.Lookup(-2077111983);
        entries[StringTable2.Lookup(-2077123320)] = StringTable2.Lookup(-2077111935);
        entries[StringTable2.Lookup(-2077123201)] = StringTable2.Lookup(-2077111871);
        entries[StringTable2.Lookup(-2077123228)] = StringTable2.Lookup(-2077112291);
        entries[StringTable2.Lookup(-2077123186)] = StringTable2.Lookup(-2077112265);
        entries[StringTable2.Lookup(-2077123152)] = StringTable2.Lookup(-2077112247);
        entries[StringTable2.Lookup(-2077123110)] = StringTable2.Lookup(-2077112220);
        entries[StringTable2.Lookup(-2077123131)] = StringTable2.Lookup(-2077112146);
        entries[StringTable2.Lookup(-2077123104)] = StringTable2.Lookup(-2077112076);
        entries[StringTable2.Lookup(-2077123581)] = StringTable2.Lookup(-2077111499);
        entries[StringTable2.Lookup(-2077123516)] = StringTable2.Lookup(-2077111436);
        entries[StringTable2.Lookup(-2077123455)] = StringTable2.Lookup(-2077111375);
        entries[StringTable2.Lookup(-2077123378)] = StringTable2.Lookup(-2077111298);
        entries[StringTable2.Lookup(-2077122805)] = StringTable2.Lookup(-2077111748);
        entries[StringTable2.Lookup(-2077122752)] = StringTable2.Lookup(-2077111703);
        entries[StringTable2.Lookup(-2077122625)] = StringTable2.Lookup(-2077111590);
        entries[StringTable2.Lookup(-2077122570)] = StringTable2.Lookup(-2077111024);
        entries[StringTable2.Lookup(-2077123025)] = StringTable2.Lookup(-2077110953);
        entries[StringTable2.Lookup(-2077122956)] = StringTable2.Lookup(-2077110884);
        entries[StringTable2.Lookup(-2077122895)] = StringTable2.Lookup(-2077110823);
        entries[StringTable2.Lookup(-2077122818)] = StringTable2.Lookup(-2077111265);
        entries[StringTable2.Lookup(-2077126357)] = StringTable2.Lookup(-2077111212);
        entries[StringTable2.Lookup(-2077126302)] = StringTable2.Lookup(-2077111163);
        entries[StringTable2.Lookup(-2077126183)] = StringTable2.Lookup(-2077111053);
        entries[StringTable2.Lookup(-2077126638)] = StringTable2.Lookup(-2077110478);
        entries[StringTable2.Lookup(-2077126561)] = StringTable2.Lookup(-2077110401);
        // The key argument -2077126556 is 5 above the previous line's -2077126561, and its value
        // argument -2077110396 is 5 above the previous line's -2077110401. These are still four
        // separate `Lookup` calls producing two independent entries.
        entries[StringTable2.Lookup(-2077126556)] = StringTable2.Lookup(-2077110396);
        entries[StringTable2.Lookup(-2077126495)] = StringTable2.Lookup(-2077110278);
        entries[StringTable2.Lookup(-2077125858)] = StringTable2.Lookup(-2077110729);
        entries[StringTable2.Lookup(-2077125803)] = StringTable2.Lookup(-2077110688);
        entries[StringTable2.Lookup(-2077125748)] = StringTable2.Lookup(-2077110562);
        entries[StringTable2.Lookup(-2077125691)] = StringTable2.Lookup(-2077114083);
        entries[StringTable2.Lookup(-2077126142)] = StringTable2.Lookup(-2077114022);
        entries[StringTable2.Lookup(-2077126065)] = StringTable2.Lookup(-2077114009);
        entries[StringTable2.Lookup(-2077125996)] = StringTable2.Lookup(-2077113947);
        entries[StringTable2.Lookup(-2077125951)] = StringTable2.Lookup(-2077114350);
        entries[StringTable2.Lookup(-2077125320)] = StringTable2.Lookup(-2077114301);
        entries[StringTable2.Lookup(-2077125257)] = StringTable2.Lookup(-2077114183);
        entries[StringTable2.Lookup(-2077125208)] = StringTable2.Lookup(-2077114120);
        entries[StringTable2.Lookup(-2077125131)] = StringTable2.Lookup(-2077113595);
        entries[StringTable2.Lookup(-2077125582)] = StringTable2.Lookup(-2077113534);
        entries[StringTable2.Lookup(-2077125505)] = StringTable2.Lookup(-2077113472);
        entries[StringTable2.Lookup(-2077125452)] = StringTable2.Lookup(-2077113347);
        entries[StringTable2.Lookup(-2077125405)] = StringTable2.Lookup(-2077113810);
        entries[StringTable2.Lookup(-2077124774)] = StringTable2.Lookup(-2077113756);
        entries[StringTable2.Lookup(-2077124717)] = StringTable2.Lookup(-2077113637);
        entries[StringTable2.Lookup(-2077124648)] = StringTable2.Lookup(-2077113632);
        entries[StringTable2.Lookup(-2077124635)] = StringTable2.Lookup(-2077113043);
        entries[StringTable2.Lookup(-2077125086)] = StringTable2.Lookup(-2077112989);
        entries[StringTable2.Lookup(-2077124961)] = StringTable2.Lookup(-2077112872);
        // This is the last of the 371 assignments. When it completes, the method returns, and
        // `entries` holds everything these lines wrote on top of whatever it held before the call.
        entries[StringTable2.Lookup(-2077124906)] = StringTable2.Lookup(-2077113335);
    }
}

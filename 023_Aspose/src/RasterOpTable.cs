/*
 * Keeps a fixed two-way lookup between unsigned integer codes and FilterKind values, plus a test
 * for which kinds need a pattern. A static constructor fills one dictionary from code to kind and
 * a second from kind to code before any member of the class can run. TryGetOperation reads the
 * first dictionary and reports a miss through its return value, while GetCode reads the second and
 * lets a miss throw. UsesPattern answers from its own switch and never consults either dictionary.
 * The two lists are written out separately, so a round trip from code to kind and back depends on
 * the second list repeating the first list's pairs.
 */
using System.Collections.Generic;

internal static class RasterOpTable
    {
        /// <summary>
        /// Maps a code to its kind and is read only by TryGetOperation. It is assigned and filled
        /// once in the static constructor, and no member here writes to it afterwards, so every
        /// lookup sees the same 256 entries.
        /// </summary>
        private static Dictionary<uint, FilterKind> codeToOperation;
        /// <summary>
        /// Maps a kind back to its code and is read only by GetCode. It is filled by a separate
        /// list of Add calls rather than built by inverting codeToOperation, so the two can
        /// disagree if only one list is edited.
        /// </summary>
        private static Dictionary<FilterKind, uint> operationToCode;

        /// <summary>
        /// The language runs a static constructor once, before the first access to any static
        /// member, so both dictionaries are full before TryGetOperation, GetCode or UsesPattern can
        /// be called. If any Add call here throws, the type fails to initialise and every later use
        /// of the class throws TypeInitializationException instead.
        /// </summary>
        static RasterOpTable()
        {
            // Both dictionaries must exist before the Add calls below. A null field at this point
            // would make the first Add throw and fail the whole type initialisation.
            codeToOperation = new Dictionary<uint, FilterKind>();
            operationToCode = new Dictionary<FilterKind, uint>();
            // Forward table: 256 pairs, one per line from here to the WHITENESS entry.
            // Dictionary.Add throws ArgumentException on a repeated key, so two lines with the
            // same code stop initialisation. Two codes mapped to the same kind are accepted here,
            // but they make the matching reverse Add throw for the repeated kind.
            codeToOperation.Add(66u, FilterKind.BLACKNESS);
            codeToOperation.Add(66185u, FilterKind.DPSOON);
            codeToOperation.Add(134281u, FilterKind.DPSONA);
            codeToOperation.Add(196778u, FilterKind.PSON);
            codeToOperation.Add(265352u, FilterKind.SDPONA);
            codeToOperation.Add(327849u, FilterKind.DPON);
            codeToOperation.Add(395365u, FilterKind.PDSXNON);
            codeToOperation.Add(459461u, FilterKind.PDSAON);
            codeToOperation.Add(528136u, FilterKind.SDPNAA);
            codeToOperation.Add(590405u, FilterKind.PDSXON);
            codeToOperation.Add(656169u, FilterKind.DPNA);
            codeToOperation.Add(723754u, FilterKind.PSDNAON);
            codeToOperation.Add(787236u, FilterKind.SPNA);
            codeToOperation.Add(854821u, FilterKind.PDSNAON);
            codeToOperation.Add(919717u, FilterKind.PDSONON);
            codeToOperation.Add(983041u, FilterKind.PN);
            codeToOperation.Add(1051781u, FilterKind.PDSONA);
            codeToOperation.Add(1114278u, FilterKind.NOTSRCERASE);
            codeToOperation.Add(1181800u, FilterKind.SDPXNON);
            codeToOperation.Add(1245896u, FilterKind.SDPAON);
            codeToOperation.Add(1312873u, FilterKind.DPSXNON);
            codeToOperation.Add(1376969u, FilterKind.DPSAON);
            codeToOperation.Add(1465546u, FilterKind.PSDPSANAXX);
            codeToOperation.Add(1514836u, FilterKind.SSPXDSXAXN);
            codeToOperation.Add(1576281u, FilterKind.SPXPDXA);
            codeToOperation.Add(1645768u, FilterKind.SDPSANAXN);
            codeToOperation.Add(1705669u, FilterKind.PDSPAOX);
            codeToOperation.Add(1771368u, FilterKind.SDPSXAXN);
            codeToOperation.Add(1836746u, FilterKind.PSDPAOX);
            codeToOperation.Add(1902438u, FilterKind.DSPDXAXN);
            codeToOperation.Add(1966501u, FilterKind.PDSOX);
            codeToOperation.Add(2032517u, FilterKind.PDSOAN);
            codeToOperation.Add(2101001u, FilterKind.DPSNAA);
            codeToOperation.Add(2163272u, FilterKind.SDPXON);
            codeToOperation.Add(2229030u, FilterKind.DSNA);
            codeToOperation.Add(2296612u, FilterKind.SPDNAON);
            codeToOperation.Add(2362709u, FilterKind.SPXDSXA);
            codeToOperation.Add(2432197u, FilterKind.PDSPANAXN);
            codeToOperation.Add(2492104u, FilterKind.SDPSAOX);
            codeToOperation.Add(2562152u, FilterKind.SDPSXNOX);
            codeToOperation.Add(2622313u, FilterKind.DPSXA);
            codeToOperation.Add(2692810u, FilterKind.PSDPSAOXXN);
            codeToOperation.Add(2755785u, FilterKind.DPSANA);
            codeToOperation.Add(2825560u, FilterKind.SSPXPDXAXN);
            codeToOperation.Add(2885508u, FilterKind.SPDSOAX);
            codeToOperation.Add(2950666u, FilterKind.PSDNOX);
            codeToOperation.Add(3016266u, FilterKind.PSDPXOX);
            codeToOperation.Add(3083818u, FilterKind.PSDNOAN);
            codeToOperation.Add(3146538u, FilterKind.PSNA);
            codeToOperation.Add(3214120u, FilterKind.SDPNAON);
            codeToOperation.Add(3278472u, FilterKind.SDPSOOX);
            codeToOperation.Add(3342344u, FilterKind.NOTSRCCOPY);
            codeToOperation.Add(3409604u, FilterKind.SPDSAOX);
            codeToOperation.Add(3479652u, FilterKind.SPDSXNOX);
            codeToOperation.Add(3539368u, FilterKind.SDPOX);
            codeToOperation.Add(3605384u, FilterKind.SDPOAN);
            codeToOperation.Add(3671946u, FilterKind.PSDPOAX);
            codeToOperation.Add(3737092u, FilterKind.SPDNOX);
            codeToOperation.Add(3802692u, FilterKind.SPDSXOX);
            codeToOperation.Add(3870244u, FilterKind.SPDNOAN);
            codeToOperation.Add(3932234u, FilterKind.PSX);
            codeToOperation.Add(4004004u, FilterKind.SPDSONOX);
            codeToOperation.Add(4070180u, FilterKind.SPDSNAOX);
            codeToOperation.Add(4129002u, FilterKind.PSAN);
            codeToOperation.Add(4198154u, FilterKind.PSDNAA);
            codeToOperation.Add(4260425u, FilterKind.DPSXON);
            codeToOperation.Add(4328797u, FilterKind.SDXPDXA);
            codeToOperation.Add(4398276u, FilterKind.SPDSANAXN);
            codeToOperation.Add(4457256u, FilterKind.SRCERASE);
            codeToOperation.Add(4524841u, FilterKind.DPSNAON);
            codeToOperation.Add(4589254u, FilterKind.DSPDAOX);
            codeToOperation.Add(4654954u, FilterKind.PSDPXAXN);
            codeToOperation.Add(4719464u, FilterKind.SDPXA);
            codeToOperation.Add(4789957u, FilterKind.PDSPDAOXXN);
            codeToOperation.Add(4851593u, FilterKind.DPSDOAX);
            codeToOperation.Add(4916741u, FilterKind.PDSNOX);
            codeToOperation.Add(4984008u, FilterKind.SDPANA);
            codeToOperation.Add(5052756u, FilterKind.SSPXDSXOXN);
            codeToOperation.Add(5113413u, FilterKind.PDSPXOX);
            codeToOperation.Add(5180965u, FilterKind.PDSNOAN);
            codeToOperation.Add(5243685u, FilterKind.PDNA);
            codeToOperation.Add(5311270u, FilterKind.DSPNAON);
            codeToOperation.Add(5375689u, FilterKind.DPSDAOX);
            codeToOperation.Add(5441380u, FilterKind.SPDSXAXN);
            codeToOperation.Add(5507241u, FilterKind.DPSONON);
            codeToOperation.Add(5570569u, FilterKind.DSTINVERT);
            codeToOperation.Add(5636521u, FilterKind.DPSOX);
            codeToOperation.Add(5702537u, FilterKind.DPSOAN);
            codeToOperation.Add(5769093u, FilterKind.PDSPOAX);
            codeToOperation.Add(5834249u, FilterKind.DPSNOX);
            codeToOperation.Add(5898313u, FilterKind.PATINVERT);
            codeToOperation.Add(5970089u, FilterKind.DPSDONOX);
            codeToOperation.Add(6030921u, FilterKind.DPSDXOX);
            codeToOperation.Add(6098473u, FilterKind.DPSNOAN);
            codeToOperation.Add(6167337u, FilterKind.DPSDNAOX);
            codeToOperation.Add(6226153u, FilterKind.DPAN);
            codeToOperation.Add(6292325u, FilterKind.PDSXA);
            codeToOperation.Add(6362822u, FilterKind.DSPDSAOXXN);
            codeToOperation.Add(6424454u, FilterKind.DSPDOAX);
            codeToOperation.Add(6489608u, FilterKind.SDPNOX);
            codeToOperation.Add(6555528u, FilterKind.SDPSOAX);
            codeToOperation.Add(6620678u, FilterKind.DSPNOX);
            codeToOperation.Add(6684742u, FilterKind.SRCINVERT);
            codeToOperation.Add(6756520u, FilterKind.SDPSONOX);
            codeToOperation.Add(6838438u, FilterKind.DSPDSONOXXN);
            codeToOperation.Add(6881605u, FilterKind.PDSXXN);
            codeToOperation.Add(6947305u, FilterKind.DPSAX);
            codeToOperation.Add(7018378u, FilterKind.PSDPSOAXXN);
            codeToOperation.Add(7078376u, FilterKind.SDPAX);
            codeToOperation.Add(7149445u, FilterKind.PDSPDOAXXN);
            codeToOperation.Add(7216680u, FilterKind.SDPSNOAX);
            // The enum member is spelled PDSxnan, in mixed case. The reverse entry for the same
            // code has to name this exact member for GetCode to find it.
            codeToOperation.Add(7277669u, FilterKind.PDSxnan);
            codeToOperation.Add(7343301u, FilterKind.PDSANA);
            codeToOperation.Add(7413084u, FilterKind.SSDXPDXAXN);
            codeToOperation.Add(7472712u, FilterKind.SDPSXOX);
            codeToOperation.Add(7540264u, FilterKind.SDPNOAN);
            codeToOperation.Add(7603782u, FilterKind.DSPDXOX);
            codeToOperation.Add(7671334u, FilterKind.DSPNOAN);
            codeToOperation.Add(7740200u, FilterKind.SDPSNAOX);
            codeToOperation.Add(7799014u, FilterKind.DSAN);
            codeToOperation.Add(7864805u, FilterKind.PDSAX);
            codeToOperation.Add(7935878u, FilterKind.DSPDSOAXXN);
            codeToOperation.Add(8003113u, FilterKind.DPSDNOAX);
            codeToOperation.Add(8064104u, FilterKind.SDPXNAN);
            codeToOperation.Add(8134180u, FilterKind.SPDSNOAX);
            codeToOperation.Add(8195177u, FilterKind.DPSXNAN);
            codeToOperation.Add(8259925u, FilterKind.SPXDSXO);
            codeToOperation.Add(8324041u, FilterKind.DPSAAN);
            codeToOperation.Add(8389609u, FilterKind.DPSAA);
            codeToOperation.Add(8456565u, FilterKind.SPXDSXON);
            codeToOperation.Add(8522825u, FilterKind.DPSXNA);
            codeToOperation.Add(8592900u, FilterKind.SPDSNOAXN);
            codeToOperation.Add(8653896u, FilterKind.SDPXNA);
            codeToOperation.Add(8723973u, FilterKind.PDSPNOAXN);
            codeToOperation.Add(8787878u, FilterKind.DSPDSOAXX);
            codeToOperation.Add(8847813u, FilterKind.PDSAXN);
            codeToOperation.Add(8913094u, FilterKind.SRCAND);
            codeToOperation.Add(8985352u, FilterKind.SDPSNAOXN);
            codeToOperation.Add(9047558u, FilterKind.DSPNOA);
            codeToOperation.Add(9111142u, FilterKind.DSPDXOXN);
            codeToOperation.Add(9178632u, FilterKind.SDPNOA);
            codeToOperation.Add(9242216u, FilterKind.SDPSXOXN);
            codeToOperation.Add(9313660u, FilterKind.SSDXPDXAX);
            codeToOperation.Add(9374949u, FilterKind.PDSANAN);
            codeToOperation.Add(9440325u, FilterKind.PDSXNA);
            codeToOperation.Add(9510408u, FilterKind.SDPSNOAXN);
            codeToOperation.Add(9574313u, FilterKind.DPSDPOAXX);
            codeToOperation.Add(9634244u, FilterKind.SPDAXN);
            codeToOperation.Add(9705386u, FilterKind.PSDPSOAXX);
            codeToOperation.Add(9765321u, FilterKind.DPSAXN);
            codeToOperation.Add(9830761u, FilterKind.DPSXX);
            codeToOperation.Add(9918602u, FilterKind.PSDPSONOXX);
            codeToOperation.Add(9967752u, FilterKind.SDPSONOXN);
            codeToOperation.Add(10027110u, FilterKind.DSXN);
            codeToOperation.Add(10094345u, FilterKind.DPSNAX);
            codeToOperation.Add(10160040u, FilterKind.SDPSOAXN);
            codeToOperation.Add(10225412u, FilterKind.SPDNAX);
            codeToOperation.Add(10291110u, FilterKind.DSPDOAXN);
            codeToOperation.Add(10360550u, FilterKind.DSPDSAOXX);
            codeToOperation.Add(10421061u, FilterKind.PDSXAN);
            codeToOperation.Add(10485961u, FilterKind.DPA);
            codeToOperation.Add(10558213u, FilterKind.PDSPNAOXN);
            codeToOperation.Add(10620425u, FilterKind.DPSNOA);
            codeToOperation.Add(10684009u, FilterKind.DPSDXOXN);
            codeToOperation.Add(10754181u, FilterKind.PDSPONOXN);
            codeToOperation.Add(10813541u, FilterKind.PDXN);
            codeToOperation.Add(10880774u, FilterKind.DSPNAX);
            codeToOperation.Add(10946469u, FilterKind.PDSPOAXN);
            codeToOperation.Add(11010985u, FilterKind.DPSOA);
            codeToOperation.Add(11075977u, FilterKind.DPSOXN);
            // The member here is named D. Its code must also appear in the reverse list, and the
            // kind appears in the UsesPattern switch, so all three places change together.
            codeToOperation.Add(11141161u, FilterKind.D);
            codeToOperation.Add(11208841u, FilterKind.DPSONO);
            codeToOperation.Add(11274052u, FilterKind.SPDSXAX);
            codeToOperation.Add(11339497u, FilterKind.DPSDAOXN);
            codeToOperation.Add(11406086u, FilterKind.DSPNAO);
            codeToOperation.Add(11469353u, FilterKind.DPNO);
            codeToOperation.Add(11537925u, FilterKind.PDSNOA);
            codeToOperation.Add(11601509u, FilterKind.PDSPXOXN);
            codeToOperation.Add(11671924u, FilterKind.SSPXDSXOX);
            codeToOperation.Add(11734248u, FilterKind.SDPANAN);
            codeToOperation.Add(11798282u, FilterKind.PSDNAX);
            codeToOperation.Add(11863977u, FilterKind.DPSDOAXN);
            codeToOperation.Add(11933417u, FilterKind.DPSDPAOXX);
            codeToOperation.Add(11993928u, FilterKind.SDPXAN);
            codeToOperation.Add(12060490u, FilterKind.PSDPXAX);
            codeToOperation.Add(12125926u, FilterKind.DSPDAOXN);
            codeToOperation.Add(12192521u, FilterKind.DPSNAO);
            codeToOperation.Add(12255782u, FilterKind.MERGEPAINT);
            codeToOperation.Add(12328164u, FilterKind.SPDSANAX);
            codeToOperation.Add(12389757u, FilterKind.SDXPDXAN);
            codeToOperation.Add(12452457u, FilterKind.DPSXO);
            codeToOperation.Add(12519625u, FilterKind.DPSANO);
            codeToOperation.Add(12583114u, FilterKind.MERGECOPY);
            codeToOperation.Add(12655364u, FilterKind.SPDSNAOXN);
            codeToOperation.Add(12720260u, FilterKind.SPDSONOXN);
            codeToOperation.Add(12779626u, FilterKind.PSXN);
            codeToOperation.Add(12848644u, FilterKind.SPDNOA);
            codeToOperation.Add(12912228u, FilterKind.SPDSXOXN);
            codeToOperation.Add(12977928u, FilterKind.SDPNAX);
            codeToOperation.Add(13043626u, FilterKind.PSDPOAXN);
            codeToOperation.Add(13108136u, FilterKind.SDPOA);
            codeToOperation.Add(13173124u, FilterKind.SPDOXN);
            codeToOperation.Add(13240137u, FilterKind.DPSDXAX);
            codeToOperation.Add(13305572u, FilterKind.SPDSAOXN);
            // Worked pair: TryGetOperation with 13369376 sets the caller's variable to SRCCOPY and
            // returns true. GetCode(SRCCOPY) reads 13369376 from the reverse entry further down.
            codeToOperation.Add(13369376u, FilterKind.SRCCOPY);
            codeToOperation.Add(13437064u, FilterKind.SDPONO);
            codeToOperation.Add(13503240u, FilterKind.SDPNAO);
            codeToOperation.Add(13566500u, FilterKind.SPNO);
            codeToOperation.Add(13635082u, FilterKind.PSDNOA);
            codeToOperation.Add(13698666u, FilterKind.PSDPXOXN);
            codeToOperation.Add(13764357u, FilterKind.PDSNAX);
            codeToOperation.Add(13830052u, FilterKind.SPDSOAXN);
            codeToOperation.Add(13901176u, FilterKind.SSPXPDXAX);
            codeToOperation.Add(13962473u, FilterKind.DPSANAN);
            codeToOperation.Add(14030570u, FilterKind.PSDPSAOXX);
            codeToOperation.Add(14091081u, FilterKind.DPSXAN);
            codeToOperation.Add(14157637u, FilterKind.PDSPXAX);
            codeToOperation.Add(14223080u, FilterKind.SDPSAOXN);
            codeToOperation.Add(14294249u, FilterKind.DPSDANAX);
            codeToOperation.Add(14355829u, FilterKind.SPXDSXAN);
            codeToOperation.Add(14420740u, FilterKind.SPDNAO);
            codeToOperation.Add(14484008u, FilterKind.SDNO);
            codeToOperation.Add(14549608u, FilterKind.SDPXO);
            codeToOperation.Add(14616776u, FilterKind.SDPANO);
            codeToOperation.Add(14680997u, FilterKind.PDSOA);
            codeToOperation.Add(14745989u, FilterKind.PDSOXN);
            codeToOperation.Add(14812998u, FilterKind.DSPDXAX);
            codeToOperation.Add(14878442u, FilterKind.PSDPAOXN);
            codeToOperation.Add(14944072u, FilterKind.SDPSXAX);
            codeToOperation.Add(15009509u, FilterKind.PDSPAOXN);
            codeToOperation.Add(15080680u, FilterKind.SDPSANAX);
            codeToOperation.Add(15142265u, FilterKind.SPXPDXAN);
            codeToOperation.Add(15211892u, FilterKind.SSPXDSXAX);
            codeToOperation.Add(15293670u, FilterKind.DSPDSANAXXN);
            codeToOperation.Add(15336169u, FilterKind.DPSAO);
            codeToOperation.Add(15403081u, FilterKind.DPSXNO);
            codeToOperation.Add(15467240u, FilterKind.SDPAO);
            codeToOperation.Add(15534152u, FilterKind.SDPXNO);
            codeToOperation.Add(15597702u, FilterKind.SRCPAINT);
            codeToOperation.Add(15665672u, FilterKind.SDPNOO);
            codeToOperation.Add(15728673u, FilterKind.PATCOPY);
            codeToOperation.Add(15796357u, FilterKind.PDSONO);
            codeToOperation.Add(15862533u, FilterKind.PDSNAO);
            codeToOperation.Add(15925802u, FilterKind.PSNO);
            codeToOperation.Add(15993610u, FilterKind.PSDNAO);
            codeToOperation.Add(16056869u, FilterKind.PDNO);
            codeToOperation.Add(16122469u, FilterKind.PDSXO);
            codeToOperation.Add(16189637u, FilterKind.PDSANO);
            codeToOperation.Add(16253669u, FilterKind.PDSAO);
            codeToOperation.Add(16320581u, FilterKind.PDSXNO);
            codeToOperation.Add(16384137u, FilterKind.DPO);
            codeToOperation.Add(16452105u, FilterKind.PATPAINT);
            codeToOperation.Add(16515210u, FilterKind.PSO);
            codeToOperation.Add(16583178u, FilterKind.PSDNOO);
            codeToOperation.Add(16646825u, FilterKind.DPSOO);
            // Last forward entry, with the largest code in the list. Any code above it, or any
            // code between listed values, is simply absent, and TryGetOperation reports false for
            // it.
            codeToOperation.Add(16711778u, FilterKind.WHITENESS);
            // Reverse table: the same 256 pairs with key and value swapped. Each kind may appear
            // only once, because Add throws on a duplicate key. A kind left out here still
            // converts from code to kind, but GetCode throws for it.
            operationToCode.Add(FilterKind.BLACKNESS, 66u);
            operationToCode.Add(FilterKind.DPSOON, 66185u);
            operationToCode.Add(FilterKind.DPSONA, 134281u);
            operationToCode.Add(FilterKind.PSON, 196778u);
            operationToCode.Add(FilterKind.SDPONA, 265352u);
            operationToCode.Add(FilterKind.DPON, 327849u);
            operationToCode.Add(FilterKind.PDSXNON, 395365u);
            operationToCode.Add(FilterKind.PDSAON, 459461u);
            operationToCode.Add(FilterKind.SDPNAA, 528136u);
            operationToCode.Add(FilterKind.PDSXON, 590405u);
            operationToCode.Add(FilterKind.DPNA, 656169u);
            operationToCode.Add(FilterKind.PSDNAON, 723754u);
            operationToCode.Add(FilterKind.SPNA, 787236u);
            operationToCode.Add(FilterKind.PDSNAON, 854821u);
            operationToCode.Add(FilterKind.PDSONON, 919717u);
            operationToCode.Add(FilterKind.PN, 983041u);
            operationToCode.Add(FilterKind.PDSONA, 1051781u);
            operationToCode.Add(FilterKind.NOTSRCERASE, 1114278u);
            operationToCode.Add(FilterKind.SDPXNON, 1181800u);
            operationToCode.Add(FilterKind.SDPAON, 1245896u);
            operationToCode.Add(FilterKind.DPSXNON, 1312873u);
            operationToCode.Add(FilterKind.DPSAON, 1376969u);
            operationToCode.Add(FilterKind.PSDPSANAXX, 1465546u);
            operationToCode.Add(FilterKind.SSPXDSXAXN, 1514836u);
            operationToCode.Add(FilterKind.SPXPDXA, 1576281u);
            operationToCode.Add(FilterKind.SDPSANAXN, 1645768u);
            operationToCode.Add(FilterKind.PDSPAOX, 1705669u);
            operationToCode.Add(FilterKind.SDPSXAXN, 1771368u);
            operationToCode.Add(FilterKind.PSDPAOX, 1836746u);
            operationToCode.Add(FilterKind.DSPDXAXN, 1902438u);
            operationToCode.Add(FilterKind.PDSOX, 1966501u);
            operationToCode.Add(FilterKind.PDSOAN, 2032517u);
            operationToCode.Add(FilterKind.DPSNAA, 2101001u);
            operationToCode.Add(FilterKind.SDPXON, 2163272u);
            operationToCode.Add(FilterKind.DSNA, 2229030u);
            operationToCode.Add(FilterKind.SPDNAON, 2296612u);
            operationToCode.Add(FilterKind.SPXDSXA, 2362709u);
            operationToCode.Add(FilterKind.PDSPANAXN, 2432197u);
            operationToCode.Add(FilterKind.SDPSAOX, 2492104u);
            operationToCode.Add(FilterKind.SDPSXNOX, 2562152u);
            operationToCode.Add(FilterKind.DPSXA, 2622313u);
            operationToCode.Add(FilterKind.PSDPSAOXXN, 2692810u);
            operationToCode.Add(FilterKind.DPSANA, 2755785u);
            operationToCode.Add(FilterKind.SSPXPDXAXN, 2825560u);
            operationToCode.Add(FilterKind.SPDSOAX, 2885508u);
            operationToCode.Add(FilterKind.PSDNOX, 2950666u);
            operationToCode.Add(FilterKind.PSDPXOX, 3016266u);
            operationToCode.Add(FilterKind.PSDNOAN, 3083818u);
            operationToCode.Add(FilterKind.PSNA, 3146538u);
            operationToCode.Add(FilterKind.SDPNAON, 3214120u);
            operationToCode.Add(FilterKind.SDPSOOX, 3278472u);
            // These two lines appear in the opposite order from their forward counterparts. Add
            // order has no effect on dictionary lookups, so only the key and value on each line
            // matter.
            operationToCode.Add(FilterKind.SPDSAOX, 3409604u);
            operationToCode.Add(FilterKind.NOTSRCCOPY, 3342344u);
            operationToCode.Add(FilterKind.SPDSXNOX, 3479652u);
            operationToCode.Add(FilterKind.SDPOX, 3539368u);
            operationToCode.Add(FilterKind.SDPOAN, 3605384u);
            operationToCode.Add(FilterKind.PSDPOAX, 3671946u);
            operationToCode.Add(FilterKind.SPDNOX, 3737092u);
            operationToCode.Add(FilterKind.SPDSXOX, 3802692u);
            operationToCode.Add(FilterKind.SPDNOAN, 3870244u);
            operationToCode.Add(FilterKind.PSX, 3932234u);
            operationToCode.Add(FilterKind.SPDSONOX, 4004004u);
            operationToCode.Add(FilterKind.SPDSNAOX, 4070180u);
            operationToCode.Add(FilterKind.PSAN, 4129002u);
            operationToCode.Add(FilterKind.PSDNAA, 4198154u);
            operationToCode.Add(FilterKind.DPSXON, 4260425u);
            operationToCode.Add(FilterKind.SDXPDXA, 4328797u);
            operationToCode.Add(FilterKind.SPDSANAXN, 4398276u);
            operationToCode.Add(FilterKind.SRCERASE, 4457256u);
            operationToCode.Add(FilterKind.DPSNAON, 4524841u);
            operationToCode.Add(FilterKind.DSPDAOX, 4589254u);
            operationToCode.Add(FilterKind.PSDPXAXN, 4654954u);
            operationToCode.Add(FilterKind.SDPXA, 4719464u);
            operationToCode.Add(FilterKind.PDSPDAOXXN, 4789957u);
            operationToCode.Add(FilterKind.DPSDOAX, 4851593u);
            operationToCode.Add(FilterKind.PDSNOX, 4916741u);
            operationToCode.Add(FilterKind.SDPANA, 4984008u);
            operationToCode.Add(FilterKind.SSPXDSXOXN, 5052756u);
            operationToCode.Add(FilterKind.PDSPXOX, 5113413u);
            operationToCode.Add(FilterKind.PDSNOAN, 5180965u);
            operationToCode.Add(FilterKind.PDNA, 5243685u);
            operationToCode.Add(FilterKind.DSPNAON, 5311270u);
            operationToCode.Add(FilterKind.DPSDAOX, 5375689u);
            operationToCode.Add(FilterKind.SPDSXAXN, 5441380u);
            operationToCode.Add(FilterKind.DPSONON, 5507241u);
            operationToCode.Add(FilterKind.DSTINVERT, 5570569u);
            operationToCode.Add(FilterKind.DPSOX, 5636521u);
            operationToCode.Add(FilterKind.DPSOAN, 5702537u);
            operationToCode.Add(FilterKind.PDSPOAX, 5769093u);
            operationToCode.Add(FilterKind.DPSNOX, 5834249u);
            operationToCode.Add(FilterKind.PATINVERT, 5898313u);
            operationToCode.Add(FilterKind.DPSDONOX, 5970089u);
            operationToCode.Add(FilterKind.DPSDXOX, 6030921u);
            operationToCode.Add(FilterKind.DPSNOAN, 6098473u);
            operationToCode.Add(FilterKind.DPSDNAOX, 6167337u);
            operationToCode.Add(FilterKind.DPAN, 6226153u);
            operationToCode.Add(FilterKind.PDSXA, 6292325u);
            operationToCode.Add(FilterKind.DSPDSAOXXN, 6362822u);
            operationToCode.Add(FilterKind.DSPDOAX, 6424454u);
            operationToCode.Add(FilterKind.SDPNOX, 6489608u);
            operationToCode.Add(FilterKind.SDPSOAX, 6555528u);
            operationToCode.Add(FilterKind.DSPNOX, 6620678u);
            operationToCode.Add(FilterKind.SRCINVERT, 6684742u);
            operationToCode.Add(FilterKind.SDPSONOX, 6756520u);
            operationToCode.Add(FilterKind.DSPDSONOXXN, 6838438u);
            operationToCode.Add(FilterKind.PDSXXN, 6881605u);
            operationToCode.Add(FilterKind.DPSAX, 6947305u);
            operationToCode.Add(FilterKind.PSDPSOAXXN, 7018378u);
            operationToCode.Add(FilterKind.SDPAX, 7078376u);
            operationToCode.Add(FilterKind.PDSPDOAXXN, 7149445u);
            operationToCode.Add(FilterKind.SDPSNOAX, 7216680u);
            // Must name the same mixed-case member, PDSxnan, as the forward entry for 7277669.
            // Otherwise the round trip from code to kind and back breaks for this code.
            operationToCode.Add(FilterKind.PDSxnan, 7277669u);
            operationToCode.Add(FilterKind.PDSANA, 7343301u);
            operationToCode.Add(FilterKind.SSDXPDXAXN, 7413084u);
            operationToCode.Add(FilterKind.SDPSXOX, 7472712u);
            operationToCode.Add(FilterKind.SDPNOAN, 7540264u);
            operationToCode.Add(FilterKind.DSPDXOX, 7603782u);
            operationToCode.Add(FilterKind.DSPNOAN, 7671334u);
            operationToCode.Add(FilterKind.SDPSNAOX, 7740200u);
            operationToCode.Add(FilterKind.DSAN, 7799014u);
            operationToCode.Add(FilterKind.PDSAX, 7864805u);
            operationToCode.Add(FilterKind.DSPDSOAXXN, 7935878u);
            operationToCode.Add(FilterKind.DPSDNOAX, 8003113u);
            operationToCode.Add(FilterKind.SDPXNAN, 8064104u);
            operationToCode.Add(FilterKind.SPDSNOAX, 8134180u);
            operationToCode.Add(FilterKind.DPSXNAN, 8195177u);
            operationToCode.Add(FilterKind.SPXDSXO, 8259925u);
            operationToCode.Add(FilterKind.DPSAAN, 8324041u);
            operationToCode.Add(FilterKind.DPSAA, 8389609u);
            operationToCode.Add(FilterKind.SPXDSXON, 8456565u);
            operationToCode.Add(FilterKind.DPSXNA, 8522825u);
            operationToCode.Add(FilterKind.SPDSNOAXN, 8592900u);
            operationToCode.Add(FilterKind.SDPXNA, 8653896u);
            operationToCode.Add(FilterKind.PDSPNOAXN, 8723973u);
            operationToCode.Add(FilterKind.DSPDSOAXX, 8787878u);
            operationToCode.Add(FilterKind.PDSAXN, 8847813u);
            operationToCode.Add(FilterKind.SRCAND, 8913094u);
            operationToCode.Add(FilterKind.SDPSNAOXN, 8985352u);
            operationToCode.Add(FilterKind.DSPNOA, 9047558u);
            operationToCode.Add(FilterKind.DSPDXOXN, 9111142u);
            operationToCode.Add(FilterKind.SDPNOA, 9178632u);
            operationToCode.Add(FilterKind.SDPSXOXN, 9242216u);
            operationToCode.Add(FilterKind.SSDXPDXAX, 9313660u);
            operationToCode.Add(FilterKind.PDSANAN, 9374949u);
            operationToCode.Add(FilterKind.PDSXNA, 9440325u);
            operationToCode.Add(FilterKind.SDPSNOAXN, 9510408u);
            operationToCode.Add(FilterKind.DPSDPOAXX, 9574313u);
            operationToCode.Add(FilterKind.SPDAXN, 9634244u);
            operationToCode.Add(FilterKind.PSDPSOAXX, 9705386u);
            operationToCode.Add(FilterKind.DPSAXN, 9765321u);
            operationToCode.Add(FilterKind.DPSXX, 9830761u);
            operationToCode.Add(FilterKind.PSDPSONOXX, 9918602u);
            operationToCode.Add(FilterKind.SDPSONOXN, 9967752u);
            operationToCode.Add(FilterKind.DSXN, 10027110u);
            operationToCode.Add(FilterKind.DPSNAX, 10094345u);
            operationToCode.Add(FilterKind.SDPSOAXN, 10160040u);
            operationToCode.Add(FilterKind.SPDNAX, 10225412u);
            operationToCode.Add(FilterKind.DSPDOAXN, 10291110u);
            operationToCode.Add(FilterKind.DSPDSAOXX, 10360550u);
            operationToCode.Add(FilterKind.PDSXAN, 10421061u);
            operationToCode.Add(FilterKind.DPA, 10485961u);
            operationToCode.Add(FilterKind.PDSPNAOXN, 10558213u);
            operationToCode.Add(FilterKind.DPSNOA, 10620425u);
            operationToCode.Add(FilterKind.DPSDXOXN, 10684009u);
            operationToCode.Add(FilterKind.PDSPONOXN, 10754181u);
            operationToCode.Add(FilterKind.PDXN, 10813541u);
            operationToCode.Add(FilterKind.DSPNAX, 10880774u);
            operationToCode.Add(FilterKind.PDSPOAXN, 10946469u);
            operationToCode.Add(FilterKind.DPSOA, 11010985u);
            operationToCode.Add(FilterKind.DPSOXN, 11075977u);
            operationToCode.Add(FilterKind.D, 11141161u);
            operationToCode.Add(FilterKind.DPSONO, 11208841u);
            operationToCode.Add(FilterKind.SPDSXAX, 11274052u);
            operationToCode.Add(FilterKind.DPSDAOXN, 11339497u);
            operationToCode.Add(FilterKind.DSPNAO, 11406086u);
            operationToCode.Add(FilterKind.DPNO, 11469353u);
            operationToCode.Add(FilterKind.PDSNOA, 11537925u);
            operationToCode.Add(FilterKind.PDSPXOXN, 11601509u);
            operationToCode.Add(FilterKind.SSPXDSXOX, 11671924u);
            operationToCode.Add(FilterKind.SDPANAN, 11734248u);
            operationToCode.Add(FilterKind.PSDNAX, 11798282u);
            operationToCode.Add(FilterKind.DPSDOAXN, 11863977u);
            operationToCode.Add(FilterKind.DPSDPAOXX, 11933417u);
            operationToCode.Add(FilterKind.SDPXAN, 11993928u);
            operationToCode.Add(FilterKind.PSDPXAX, 12060490u);
            operationToCode.Add(FilterKind.DSPDAOXN, 12125926u);
            operationToCode.Add(FilterKind.DPSNAO, 12192521u);
            operationToCode.Add(FilterKind.MERGEPAINT, 12255782u);
            operationToCode.Add(FilterKind.SPDSANAX, 12328164u);
            operationToCode.Add(FilterKind.SDXPDXAN, 12389757u);
            operationToCode.Add(FilterKind.DPSXO, 12452457u);
            operationToCode.Add(FilterKind.DPSANO, 12519625u);
            operationToCode.Add(FilterKind.MERGECOPY, 12583114u);
            operationToCode.Add(FilterKind.SPDSNAOXN, 12655364u);
            operationToCode.Add(FilterKind.SPDSONOXN, 12720260u);
            operationToCode.Add(FilterKind.PSXN, 12779626u);
            operationToCode.Add(FilterKind.SPDNOA, 12848644u);
            operationToCode.Add(FilterKind.SPDSXOXN, 12912228u);
            operationToCode.Add(FilterKind.SDPNAX, 12977928u);
            operationToCode.Add(FilterKind.PSDPOAXN, 13043626u);
            operationToCode.Add(FilterKind.SDPOA, 13108136u);
            operationToCode.Add(FilterKind.SPDOXN, 13173124u);
            operationToCode.Add(FilterKind.DPSDXAX, 13240137u);
            operationToCode.Add(FilterKind.SPDSAOXN, 13305572u);
            // Mirrors the forward SRCCOPY line. Changing a code in one list but not in the other
            // makes GetCode return a value that TryGetOperation maps to a different kind, or to
            // none.
            operationToCode.Add(FilterKind.SRCCOPY, 13369376u);
            operationToCode.Add(FilterKind.SDPONO, 13437064u);
            operationToCode.Add(FilterKind.SDPNAO, 13503240u);
            operationToCode.Add(FilterKind.SPNO, 13566500u);
            operationToCode.Add(FilterKind.PSDNOA, 13635082u);
            operationToCode.Add(FilterKind.PSDPXOXN, 13698666u);
            operationToCode.Add(FilterKind.PDSNAX, 13764357u);
            operationToCode.Add(FilterKind.SPDSOAXN, 13830052u);
            operationToCode.Add(FilterKind.SSPXPDXAX, 13901176u);
            operationToCode.Add(FilterKind.DPSANAN, 13962473u);
            operationToCode.Add(FilterKind.PSDPSAOXX, 14030570u);
            operationToCode.Add(FilterKind.DPSXAN, 14091081u);
            operationToCode.Add(FilterKind.PDSPXAX, 14157637u);
            operationToCode.Add(FilterKind.SDPSAOXN, 14223080u);
            operationToCode.Add(FilterKind.DPSDANAX, 14294249u);
            operationToCode.Add(FilterKind.SPXDSXAN, 14355829u);
            operationToCode.Add(FilterKind.SPDNAO, 14420740u);
            operationToCode.Add(FilterKind.SDNO, 14484008u);
            operationToCode.Add(FilterKind.SDPXO, 14549608u);
            operationToCode.Add(FilterKind.SDPANO, 14616776u);
            operationToCode.Add(FilterKind.PDSOA, 14680997u);
            operationToCode.Add(FilterKind.PDSOXN, 14745989u);
            operationToCode.Add(FilterKind.DSPDXAX, 14812998u);
            operationToCode.Add(FilterKind.PSDPAOXN, 14878442u);
            operationToCode.Add(FilterKind.SDPSXAX, 14944072u);
            operationToCode.Add(FilterKind.PDSPAOXN, 15009509u);
            operationToCode.Add(FilterKind.SDPSANAX, 15080680u);
            operationToCode.Add(FilterKind.SPXPDXAN, 15142265u);
            operationToCode.Add(FilterKind.SSPXDSXAX, 15211892u);
            operationToCode.Add(FilterKind.DSPDSANAXXN, 15293670u);
            operationToCode.Add(FilterKind.DPSAO, 15336169u);
            operationToCode.Add(FilterKind.DPSXNO, 15403081u);
            operationToCode.Add(FilterKind.SDPAO, 15467240u);
            operationToCode.Add(FilterKind.SDPXNO, 15534152u);
            operationToCode.Add(FilterKind.SRCPAINT, 15597702u);
            operationToCode.Add(FilterKind.SDPNOO, 15665672u);
            operationToCode.Add(FilterKind.PATCOPY, 15728673u);
            operationToCode.Add(FilterKind.PDSONO, 15796357u);
            operationToCode.Add(FilterKind.PDSNAO, 15862533u);
            operationToCode.Add(FilterKind.PSNO, 15925802u);
            operationToCode.Add(FilterKind.PSDNAO, 15993610u);
            operationToCode.Add(FilterKind.PDNO, 16056869u);
            operationToCode.Add(FilterKind.PDSXO, 16122469u);
            operationToCode.Add(FilterKind.PDSANO, 16189637u);
            operationToCode.Add(FilterKind.PDSAO, 16253669u);
            operationToCode.Add(FilterKind.PDSXNO, 16320581u);
            operationToCode.Add(FilterKind.DPO, 16384137u);
            operationToCode.Add(FilterKind.PATPAINT, 16452105u);
            operationToCode.Add(FilterKind.PSO, 16515210u);
            operationToCode.Add(FilterKind.PSDNOO, 16583178u);
            operationToCode.Add(FilterKind.DPSOO, 16646825u);
            // Last reverse entry. After this point both dictionaries are complete and are never
            // modified again by this class.
            operationToCode.Add(FilterKind.WHITENESS, 16711778u);
        }

        /// <summary>
        /// Converts a code to its kind without throwing. The result comes back through a ref
        /// parameter placed before the code, so callers pass an initialised variable first and the
        /// code second. Example: with code 1, which is not listed, the method returns false and the
        /// caller's variable keeps whatever it held before the call.
        /// </summary>
        public static bool TryGetOperation(ref FilterKind operation, uint code)
        {
            // The key test comes before the indexer so that an unknown code yields false instead
            // of KeyNotFoundException. This costs two hash lookups for a known code.
            if (codeToOperation.ContainsKey(code))
            {
                // Only written on a hit. On a miss the variable keeps its earlier value, so
                // callers must check the return value rather than the variable.
                operation = codeToOperation[code];
                return true;
            }
            // Any uint not among the 256 listed codes ends here, including every value above the
            // largest entry.
            return false;
        }

        /// <summary>
        /// Converts a kind to its code by indexing the reverse dictionary directly. Any FilterKind
        /// without an entry in the reverse list makes the indexer throw KeyNotFoundException, so
        /// callers that may hold such a value need their own check.
        /// </summary>
        public static uint GetCode(FilterKind operation)
        {
            // No fallback value is returned: a missing kind throws rather than producing a code
            // that TryGetOperation could misread.
            return operationToCode[operation];
        }

        /// <summary>
        /// Reports whether a kind needs a pattern by checking a fixed list of exceptions, without
        /// looking up its code. A new kind added to the tables is reported as using a pattern
        /// unless it is also added to this switch.
        /// </summary>
        public static bool UsesPattern(FilterKind operation)
        {
            // Defaults to true, so any kind not named below, including one with no table entry at
            // all, counts as using a pattern.
            bool usesPattern = true;
            // Sixteen cases share one body that clears the flag. There is no default branch, so
            // every other value falls through with the flag still true. Example: SRCCOPY returns
            // false, while PATCOPY, which is not listed, returns true.
            switch (operation)
            {
                case FilterKind.BLACKNESS:
                case FilterKind.NOTSRCERASE:
                case FilterKind.DSNA:
                case FilterKind.NOTSRCCOPY:
                case FilterKind.SRCERASE:
                case FilterKind.DSTINVERT:
                case FilterKind.SRCINVERT:
                case FilterKind.DSAN:
                case FilterKind.SRCAND:
                case FilterKind.DSXN:
                case FilterKind.D:
                case FilterKind.MERGEPAINT:
                case FilterKind.SRCCOPY:
                case FilterKind.SDNO:
                case FilterKind.SRCPAINT:
                case FilterKind.WHITENESS:
                    // Every listed case lands here. Removing a label changes that kind's answer to
                    // true without any other effect on the class.
                    usesPattern = false;
                    break;
            }
            // Returns the flag after the switch rather than from inside each case, so both the
            // listed and the unlisted paths leave through this single return.
            return usesPattern;
        }
    }
